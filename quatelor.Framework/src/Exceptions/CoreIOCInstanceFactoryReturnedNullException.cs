/*
 * Exception with a fixed resource message for an instance factory that returned null, with or
 * without an inner exception. It derives directly from Exception.
 */
using System;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreIOCInstanceFactoryReturnedNullException : Exception
    {
        public CoreIOCInstanceFactoryReturnedNullException()
            : base(CoreIOCErrorMessages.InstanceFactoryReturnedNull)
        {
        }


        public CoreIOCInstanceFactoryReturnedNullException(Exception innerException)
            : base(CoreIOCErrorMessages.InstanceFactoryReturnedNull,
                   innerException)
        {
        }
    }
}
