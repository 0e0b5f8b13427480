using System;
using System.Threading.Tasks;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents the ICoreDispatcherScheduler contract.
    /// </summary>
    public interface ICoreDispatcherScheduler<TPriority>
        : ICoreDispatcherScheduler,
          ICoreCount,
          ICoreIsEmpty
    {
        /// <summary>
        /// Gets the Dispatcher.
        /// </summary>
        new ICoreDispatcher<TPriority> Dispatcher { get; }

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false) where TTask : class, ICoreTask;

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, Boolean> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false) where TTask : class, ICoreTask;

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<Boolean> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, ICoreTask task, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<Boolean> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Action taskCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, Func<Boolean> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, Func<Boolean> conditionCallback, NCObject? p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);
    }
}
