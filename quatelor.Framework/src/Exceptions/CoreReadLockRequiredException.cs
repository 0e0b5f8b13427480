/*
 * Synchronization-lock exception with a fixed resource message stating that a read lock is
 * required, with or without an inner exception.
 */
using System;
using System.Threading;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreReadLockRequiredException : SynchronizationLockException
    {
        public CoreReadLockRequiredException()
            : base(CoreErrorMessages.LockRequiredRead)
        {
        }


        public CoreReadLockRequiredException(Exception innerException)
            : base(CoreErrorMessages.LockRequiredRead,
                innerException)
        {
        }
    }
}
