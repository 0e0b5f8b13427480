/*
 * Fixes the priority type for the whole scheduler, so these overloads take TPriority as their
 * first argument without a method-level type parameter. Every overload here takes an optional pool
 * that defaults to null, unlike the inherited priority overloads, which require one. Through
 * ICoreCount and ICoreIsEmpty, the same object also reports its count and whether it is empty.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Threading.Tasks;
    using quatelor.Framework.Enums;
    using quatelor.Framework.MemberTemplates;

	public interface ICoreTaskSchedulerBase<TPriority> : ICoreTaskSchedulerBase, ICoreCount, ICoreIsEmpty
    {
        /// <summary>
        /// Typed form: the condition receives the task as TTask. Only TTask is inferred at the
        /// call, since TPriority is already fixed by the interface.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
            where TTask : class, ICoreTask;

        ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, bool> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<eCorePriority5, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false)
            where TTask : class, ICoreTask;

        /// <summary>
        /// The positional order differs from the inherited Register&lt;TPriority&gt;. There the
        /// pool is the fourth argument; here it comes after initialDelay. Passing it by name, as
        /// threadPool: pool, keeps a call's meaning clear across both sets.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<bool> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        /// <summary>
        /// Without a condition, a priority and a task are enough for a call. The inherited priority
        /// overload of the same shape also needs a pool.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, ICoreTask task, NCObject p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        /// <summary>
        /// Action form; an async lambda passed here binds to the Func&lt;Task&gt; overload instead.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<bool> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Action taskCallback, NCObject p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        /// <summary>
        /// Func&lt;Task&gt; form; a non-async lambda that returns a ValueTask binds to the
        /// Func&lt;ValueTask&gt; overloads instead.
        /// </summary>
        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, Func<bool> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Func<Task> taskCallback, NCObject p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, Func<bool> conditionCallback, NCObject p3 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);

        ICoreOwnerToken Register(TPriority priority, Func<ValueTask> taskCallback, NCObject p2 = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<TPriority, ICoreTask> threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
    }
}
