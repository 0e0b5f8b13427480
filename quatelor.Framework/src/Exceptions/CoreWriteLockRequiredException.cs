/*
 * Synchronization-lock exception with a fixed resource message stating that a write lock is
 * required, with or without an inner exception.
 */
using System;
using System.Threading;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreWriteLockRequiredException : SynchronizationLockException
    {
        public CoreWriteLockRequiredException()
            : base(CoreErrorMessages.LockRequiredWrite)
        {
        }


        public CoreWriteLockRequiredException(Exception innerException)
            : base(CoreErrorMessages.LockRequiredWrite,
                   innerException)
        {
        }
    }
}
