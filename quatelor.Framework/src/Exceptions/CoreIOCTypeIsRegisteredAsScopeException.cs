/*
 * Obsolete subclass of the scoped exception that adds nothing. Each of its four constructors
 * passes its arguments straight to the matching base constructor, so the messages, the null check
 * on type and the Type and InstanceName properties all come from the scoped exception.
 */
using System;


namespace quatelor.Framework.Exceptions
{
    [Obsolete("Will be removed in a future release. Use CoreIOCTypeIsRegisteredAsScopedException instead.")]
    public class CoreIOCTypeIsRegisteredAsScopeException : CoreIOCTypeIsRegisteredAsScopedException
    {
        public CoreIOCTypeIsRegisteredAsScopeException(Type type)
            : base(type)
        {
        }


        public CoreIOCTypeIsRegisteredAsScopeException(Type type,
                                                       Exception innerException)
            : base(type,
                   innerException)
        {
        }


        /// <summary>
        /// A null instanceName gives the same message as the type-only constructor, because the
        /// base chooses its format by whether the name is null.
        /// </summary>
        public CoreIOCTypeIsRegisteredAsScopeException(Type type,
                                                       String instanceName)
            : base(type,
                   instanceName)
        {
        }


        public CoreIOCTypeIsRegisteredAsScopeException(Type type,
                                                       String instanceName,
                                                       Exception innerException)
            : base(type,
                   instanceName,
                   innerException)
        {
        }
    }
}
