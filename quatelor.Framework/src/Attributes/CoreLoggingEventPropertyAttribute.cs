/*
 * Attaches one key/value pair to a method or property and may be applied several times. The
 * constructor rejects a null key or value, so both properties are never null.
 */
using System;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class CoreLoggingEventPropertyAttribute : Attribute
    {
        public String Key { get; }
        public String Value { get; }


        public CoreLoggingEventPropertyAttribute(String key,
                                                 String value)
        {

            if (key is null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (value is null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            this.Key = key;
            this.Value = value;
        }
    }
}
