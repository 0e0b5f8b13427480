using System;
using System.Threading.Tasks;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents the ICoreDispatcherScheduler contract.
    /// </summary>
    public interface ICoreDispatcherScheduler
        : ICoreCount,
          ICoreIsEmpty
    {
        /// <summary>
        /// Gets the Dispatcher.
        /// </summary>
        ICoreDispatcher Dispatcher { get; }

        /// <summary>
        /// Gets the MinimumInterval.
        /// </summary>
        TimeSpan MinimumInterval { get; }

        /// <summary>
        /// Gets the DefaultInterval.
        /// </summary>
        TimeSpan DefaultInterval { get; }

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false) where TTask : class, ICoreTask;

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, Boolean> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false) where TTask : class, ICoreTask;

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(ICoreTask task, Func<Boolean> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(ICoreTask task, NCObject? p1 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Action taskCallback, Func<Boolean> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Action taskCallback, NCObject? p1 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<Task> taskCallback, Func<Boolean> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<Task> taskCallback, NCObject? p1 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<Boolean> conditionCallback, NCObject? p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);

        /// <summary>
        /// Registers a schedulder callback queued in the invoking dispatcher thread.
        /// </summary>
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, NCObject? p1 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, Boolean waitOnDispose = false);
    }
}
