using System;
using System.Threading.Tasks;

using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents the ICoreDispatcher contract.
    /// </summary>
    public interface ICoreDispatcher<TPriority>
        : ICoreDispatcher,
          ICoreCount,
          ICoreIsEmpty,
          ICoreDefaultPriority,
          ICoreEnqueueTask,
          ICoreEnqueueTaskOne,
          ICoreEnqueueOne<ICoreTask>,
          ICoreEnqueueOne<Action>,
          ICoreEnqueueOne<Func<Task>>,
          ICoreEnqueueOne<Func<ValueTask>>,
          ICoreEnqueue<ICoreTask>,
          ICoreEnqueue<Action>,
          ICoreEnqueue<Func<Task>>,
          ICoreEnqueue<Func<ValueTask>>,
          ICoreRunAsyncTask,
          ICoreTryRunSyncTask,
          ICoreDispatcherSignalDispatcherInitiator,
          ICoreDefaultPriority<TPriority>,
          ICoreEnqueueTask<TPriority>,
          ICoreEnqueueTaskOne<TPriority>,
          ICoreEnqueueOne<TPriority, ICoreTask>,
          ICoreEnqueueOne<TPriority, Action>,
          ICoreEnqueueOne<TPriority, Func<Task>>,
          ICoreEnqueueOne<TPriority, Func<ValueTask>>,
          ICoreEnqueue<TPriority, ICoreTask>,
          ICoreEnqueue<TPriority, Action>,
          ICoreEnqueue<TPriority, Func<Task>>,
          ICoreEnqueue<TPriority, Func<ValueTask>>,
          ICoreRunAsyncTask<TPriority>,
          ICoreTryRunSyncTask<TPriority>,
          ICoreDispatcherSignalDispatcherInitiator<TPriority>
    {
        /// <summary>
        /// Gets the Scheduler.
        /// </summary>
        ICoreDispatcherScheduler<TPriority> Scheduler { get; }
    }
}
