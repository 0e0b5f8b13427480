using quatelor.Framework.Components;
using quatelor.Framework.Enums;

#pragma warning disable IDE0060 // Remove unused parameter

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents a thread dispatcher that executes delegates in an exclusive thread.
    /// </summary>
    public sealed class CoreThreadDispatcher : CoreThreadDispatcher<eCorePriority5>, ICoreThreadDispatcher
    {
        /// <param name="taskFactory">The factory to create timed tasks.</param>
        /// <param name="taskScheduler">The task scheduler to be used.</param>
        /// <param name="tokenFactory">The factory to create owner tokens.</param>
        /// <param name="dispatcherSignalFactory">The factory to create dispatcher signals.</param>
        /// <param name="lockFactory">The factory to create synchronization locks.</param>
        /// <param name="collectionFactory">The factory to create collections.</param>
        /// <param name="runner">The dispatcher runner to be used.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="initialCapacityPerPriority">The initial capacity of tasks that does not belong to a certain priority.</param>
        public CoreThreadDispatcher(
            ICoreTaskFactory taskFactory, 
            ICoreTaskScheduler taskScheduler, 
            ICoreOwnerTokenFactory tokenFactory, 
            ICoreDispatcherSignalFactory dispatcherSignalFactory, 
            ICoreLockFactory lockFactory, 
            ICoreCollectionFactory collectionFactory,
            CoreThreadDispatcherRunner runner,
            NCObject? name = default,
            int? initialCapacityPerPriority = default)
            : base(
                  taskFactory, 
                  taskScheduler, 
                  tokenFactory, 
                  dispatcherSignalFactory,
                  lockFactory,
                  collectionFactory, 
                  runner,
                  name,
                  initialCapacityPerPriority)
        {
        }
    }
}
