/*
 * Defines an attribute that can be put on any kind of program element and carries the culture
 * built from the name given to its constructor. Its text form is that culture's text form.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace quatelor.Framework.Attributes
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CoreCultureInfoAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly Type AttributeType = typeof(CoreCultureInfoAttribute);


        public CultureInfo Culture { get; }


        public CoreCultureInfoAttribute(String name)
        {
            // new CultureInfo throws CultureNotFoundException for a name it does not recognise, so
            // a bad name fails when the attribute is read.
            this.Culture = new CultureInfo(name);
        }


        public override String ToString()
        {
            return Culture.ToString();
        }
    }
}
