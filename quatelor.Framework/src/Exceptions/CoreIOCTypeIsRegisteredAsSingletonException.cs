/*
 * Exception for a type registered as a singleton, optionally naming the instance. Four
 * constructors cover the type with or without an instance name and an inner exception, and the
 * generic Create helpers pass typeof(TInstance). The message is formatted inside the base
 * constructor call, before the body stores Type and InstanceName from the same arguments.
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreIOCTypeIsRegisteredAsSingletonException : Exception
    {
        /// <summary>
        /// Picks the format by whether instanceName is non-null. It uses either the two-placeholder
        /// format with the type's display string and the name, or the one-placeholder format with
        /// the type alone, in the current culture.
        /// </summary>
        private static string FormatMessage(Type type,
                                            String instanceName)
        {

            // is object is a non-null test, so an empty string also takes this branch.
            if (instanceName is object)
            {

                return String.Format(CultureInfo.CurrentCulture,
                                     CoreIOCErrorMessages.TypeIsRegisteredAsSingleton2_Format,
                                     type.ToPrettierString(),
                                     instanceName);
            }


            return String.Format(CultureInfo.CurrentCulture,
                                 CoreIOCErrorMessages.TypeIsRegisteredAsSingleton1_Format,
                                 type.ToPrettierString());
        }


        /// <summary>
        /// Each Create overload passes typeof(TInstance) to the constructor with the same remaining
        /// arguments.
        /// </summary>
        public static CoreIOCTypeIsRegisteredAsSingletonException Create<TInstance>()
        {

            return new CoreIOCTypeIsRegisteredAsSingletonException(typeof(TInstance));
        }


        public static CoreIOCTypeIsRegisteredAsSingletonException Create<TInstance>(Exception innerException)
        {

            return new CoreIOCTypeIsRegisteredAsSingletonException(typeof(TInstance),
                                                                   innerException);
        }


        /// <summary>
        /// For example, Create&lt;Foo&gt;("main") builds the two-placeholder message naming Foo and
        /// main.
        /// </summary>
        public static CoreIOCTypeIsRegisteredAsSingletonException Create<TInstance>(String instanceName)
        {

            return new CoreIOCTypeIsRegisteredAsSingletonException(typeof(TInstance),
                                                                   instanceName);
        }


        public static CoreIOCTypeIsRegisteredAsSingletonException Create<TInstance>(String instanceName,
                                                                                    Exception innerException)
        {

            return new CoreIOCTypeIsRegisteredAsSingletonException(typeof(TInstance),
                                                                   instanceName,
                                                                   innerException);
        }


        /// <summary>
        /// The type passed in, stored after the message was formatted from it.
        /// </summary>
        public Type Type { get; }


        /// <summary>
        /// Null when no name was supplied.
        /// </summary>
        public String InstanceName { get; }


        /// <summary>
        /// The null name selects the message that names only the type.
        /// </summary>
        public CoreIOCTypeIsRegisteredAsSingletonException(Type type)
            : base(FormatMessage(type,
                                 null))
        {

            Type = type;
            InstanceName = null;
        }


        public CoreIOCTypeIsRegisteredAsSingletonException(Type type,
                                                           Exception innerException)
            : base(FormatMessage(type,
                                 null),
                   innerException)
        {

            Type = type;
            InstanceName = null;
        }


        public CoreIOCTypeIsRegisteredAsSingletonException(Type type,
                                                           String instanceName)
            : base(FormatMessage(type,
                                 instanceName))
        {

            Type = type;
            InstanceName = instanceName;
        }


        public CoreIOCTypeIsRegisteredAsSingletonException(Type type,
                                                           String instanceName,
                                                           Exception innerException)
            : base(FormatMessage(type,
                                 instanceName),
                   innerException)
        {

            Type = type;
            InstanceName = instanceName;
        }
    }
}
