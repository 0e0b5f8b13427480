/*
 * Synchronization-lock exception with a fixed resource message stating that an upgradeable read
 * lock is required, with or without an inner exception.
 */
using System;
using System.Threading;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreUpgradeableReadLockRequiredException : SynchronizationLockException
    {
        public CoreUpgradeableReadLockRequiredException()
            : base(CoreErrorMessages.LockRequiredReadUpgradeable)
        {
        }


        public CoreUpgradeableReadLockRequiredException(Exception innerException)
            : base(CoreErrorMessages.LockRequiredReadUpgradeable,
                innerException)
        {
        }
    }
}
