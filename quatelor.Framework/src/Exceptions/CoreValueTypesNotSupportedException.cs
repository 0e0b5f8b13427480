/*
 * Exception raised for a value type where only reference types are supported. The message is built
 * from a format resource and the type's display string, and the type is kept in Type. The generic
 * Create helpers pass typeof(TInstance).
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreValueTypesNotSupportedException : Exception
    {
        /// <summary>
        /// Runs inside the base constructor call, so a null type throws ArgumentNullException
        /// before Type is stored. Formatting uses the current culture.
        /// </summary>
        private static string FormatMessage(Type type)
        {

            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }


            return String.Format(CultureInfo.CurrentCulture,
                                 CoreErrorMessages.ValueTypesNotSupported_Format,
                                 type.ToPrettierString());
        }


        /// <summary>
        /// For example, Create&lt;Int32&gt;() reports Int32 as the unsupported type.
        /// </summary>
        public static CoreValueTypesNotSupportedException Create<TInstance>()
        {

            return new CoreValueTypesNotSupportedException(typeof(TInstance));
        }


        public static CoreValueTypesNotSupportedException Create<TInstance>(Exception innerException)
        {

            return new CoreValueTypesNotSupportedException(typeof(TInstance),
                                                           innerException);
        }


        public Type Type { get; }


        public CoreValueTypesNotSupportedException(Type type)
            : base(FormatMessage(type))
        {

            Type = type;
        }


        public CoreValueTypesNotSupportedException(Type type,
                                                   Exception innerException)
            : base(FormatMessage(type),
                   innerException)
        {

            Type = type;
        }
    }
}
