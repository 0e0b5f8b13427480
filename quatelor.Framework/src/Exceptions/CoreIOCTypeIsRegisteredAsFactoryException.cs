/*
 * Obsolete subclass of the transient exception that adds nothing. Each of its four constructors
 * passes its arguments straight to the matching base constructor, so the messages, the null check
 * on type and the Type and InstanceName properties all come from the transient exception.
 */
using System;


namespace quatelor.Framework.Exceptions
{
    [Obsolete("Will be removed in a future release. Use CoreIOCTypeIsRegisteredAsTransientException instead.")]
    public class CoreIOCTypeIsRegisteredAsFactoryException : CoreIOCTypeIsRegisteredAsTransientException
    {
        public CoreIOCTypeIsRegisteredAsFactoryException(Type type)
            : base(type)
        {
        }


        public CoreIOCTypeIsRegisteredAsFactoryException(Type type,
                                                         Exception innerException)
            : base(type,
                   innerException)
        {
        }


        /// <summary>
        /// Because of the inheritance, a catch block for the transient exception also catches this
        /// type.
        /// </summary>
        public CoreIOCTypeIsRegisteredAsFactoryException(Type type,
                                                         String instanceName)
            : base(type,
                   instanceName)
        {
        }


        public CoreIOCTypeIsRegisteredAsFactoryException(Type type,
                                                         String instanceName,
                                                         Exception innerException)
            : base(type,
                   instanceName,
                   innerException)
        {
        }
    }
}
