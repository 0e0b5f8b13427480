/*
 * Abstract thread pool that adds no behaviour of its own; it only passes its factories, optional
 * source, default priority (Medium unless given) and per-priority capacity to CoreTaskQueueBase
 * and exposes the type as ICoreThreadPool.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models {

    public abstract class CoreThreadPool :
        CoreTaskQueueBase,
        ICoreThreadPool {

        #region Constructors

        protected CoreThreadPool(
            ICoreTaskFactory taskFactory, ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
            ICoreLockFactory lockFactory, ICoreCollectionFactory collectionFactory,
            NCObject? source = null, eCorePriority5 defaultPriority = eCorePriority5.Medium,
            int? initialCapacityPerPriority = null)
            : base(taskFactory, isThreadPoolThreadTracker,
                   lockFactory, collectionFactory,
                   source, defaultPriority, initialCapacityPerPriority) {
        }

        #endregion Constructors
    }
}
