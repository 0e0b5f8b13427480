/*
 * Thread factory that hands its name prefix, thread-pool tracker, task factory and identity to
 * CoreThreadFactoryBase, with no behaviour of its own.
 */
namespace quatelor.Framework.Components
{
    public sealed class CoreDedicatedThreadFactory : CoreThreadFactoryBase, ICoreDedicatedThreadFactory
    {
        public CoreDedicatedThreadFactory(string threadNamePrefix, ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker, ICoreTaskFactory taskFactory, NCObject? ownerForSynchronization = null, object? threadFactoryIdentity = null) : base(threadNamePrefix, isThreadPoolThreadTracker, taskFactory, threadFactoryIdentity) { }
    }
}
