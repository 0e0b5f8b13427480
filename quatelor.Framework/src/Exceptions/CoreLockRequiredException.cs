/*
 * Synchronization-lock exception with a fixed resource message stating that a lock is required,
 * with or without an inner exception.
 */
using System;
using System.Threading;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreLockRequiredException : SynchronizationLockException
    {
        public CoreLockRequiredException()
            : base(CoreErrorMessages.LockRequired)
        {
        }


        public CoreLockRequiredException(Exception innerException)
            : base(CoreErrorMessages.LockRequired,
                innerException)
        {
        }
    }
}
