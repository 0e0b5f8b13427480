/*
 * Exception for a type registered as scoped, optionally naming the instance. Four constructors
 * cover the type with or without an instance name and an inner exception, and the generic Create
 * helpers pass typeof(TInstance). The message is chosen and formatted before the object exists,
 * and Type and InstanceName keep the values it was built from.
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreIOCTypeIsRegisteredAsScopedException : Exception
    {
        /// <summary>
        /// Picks one of two format resources. With a non-null instanceName, the two-placeholder
        /// format gets the type's display string and the name; otherwise the one-placeholder format
        /// gets only the type. An empty instance name still counts as given, and formatting uses
        /// the current culture.
        /// </summary>
        private static string FormatMessage(Type type,
                                            String instanceName)
        {

            // Checked here because this runs in the base call, ahead of the constructor body, so a
            // null type throws ArgumentNullException before Type is set.
            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (instanceName is object)
            {

                return String.Format(CultureInfo.CurrentCulture,
                                     CoreIOCErrorMessages.TypeIsRegisteredAsScoped2_Format,
                                     type.ToPrettierString(),
                                     instanceName);
            }


            return String.Format(CultureInfo.CurrentCulture,
                                 CoreIOCErrorMessages.TypeIsRegisteredAsScoped1_Format,
                                 type.ToPrettierString());
        }


        public static CoreIOCTypeIsRegisteredAsScopedException Create<TInstance>()
        {

            return new CoreIOCTypeIsRegisteredAsScopedException(typeof(TInstance));
        }


        public static CoreIOCTypeIsRegisteredAsScopedException Create<TInstance>(Exception innerException)
        {

            return new CoreIOCTypeIsRegisteredAsScopedException(typeof(TInstance),
                                                                innerException);
        }


        public static CoreIOCTypeIsRegisteredAsScopedException Create<TInstance>(String instanceName)
        {

            return new CoreIOCTypeIsRegisteredAsScopedException(typeof(TInstance),
                                                                instanceName);
        }


        public static CoreIOCTypeIsRegisteredAsScopedException Create<TInstance>(String instanceName,
                                                                                 Exception innerException)
        {

            return new CoreIOCTypeIsRegisteredAsScopedException(typeof(TInstance),
                                                                instanceName,
                                                                innerException);
        }


        public Type Type { get; }


        /// <summary>
        /// Null when no name was given, or when null was passed to a constructor that takes a name.
        /// </summary>
        public String InstanceName { get; }


        /// <summary>
        /// Passes null as the name, so the one-placeholder message is used.
        /// </summary>
        public CoreIOCTypeIsRegisteredAsScopedException(Type type)
            : base(FormatMessage(type,
                                 null))
        {

            Type = type;
            InstanceName = null;
        }


        public CoreIOCTypeIsRegisteredAsScopedException(Type type,
                                                        Exception innerException)
            : base(FormatMessage(type,
                                 null),
                   innerException)
        {

            Type = type;
            InstanceName = null;
        }


        /// <summary>
        /// For example, instanceName primary selects the two-placeholder format, with the type
        /// string first and primary second.
        /// </summary>
        public CoreIOCTypeIsRegisteredAsScopedException(Type type,
                                                        String instanceName)
            : base(FormatMessage(type,
                                 instanceName))
        {

            Type = type;
            InstanceName = instanceName;
        }


        public CoreIOCTypeIsRegisteredAsScopedException(Type type,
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
