/*
 * Base for UI dispatchers: it fixes the default priority to Background, reports that it can always
 * dispatch, and passes its factories and scheduler on to CoreDispatcher.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models {

    public abstract class CoreUIDispatcher :
        CoreDispatcher<eCoreDispatcherPriority>,
        ICoreUIDispatcher {

        /// <summary>
        /// Sealed, so derived UI dispatchers cannot change the default priority.
        /// </summary>
        public sealed override eCoreDispatcherPriority DefaultPriority => eCoreDispatcherPriority.Background;
        public override bool CanDispatch => true;

        protected CoreUIDispatcher(ICoreTaskFactory taskFactory, ICoreTaskSchedulerBase taskScheduler,
            ICoreOwnerTokenFactory tokenFactory, ICoreDispatcherSignalFactory dispatcherSignalFactory)
            : base(taskFactory, taskScheduler,
                   tokenFactory, dispatcherSignalFactory,
                   null, null, true) {
        }
    }
}
