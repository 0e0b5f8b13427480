/*
 * Declares how repeating work is registered with the scheduler. Each of the 28 overloads takes one
 * unit of work and returns an ICoreOwnerToken for that registration. Some overloads also take a
 * condition callback, and all take the same timing and execution options. The work comes in five
 * forms: a typed TTask, a plain ICoreTask, an Action, a Func<Task> or a Func<ValueTask>. Each form
 * has a plain variant and a TPriority variant. The priority variants require an
 * ICoreEnqueueOne<TPriority, ICoreTask> pool as a positional argument, while the plain variants
 * take an optional pool that defaults to null.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Threading.Tasks;
    using quatelor.Framework.MemberTemplates;

    /// <summary>
    /// Runs registered tasks again and again at their interval, on the given thread pool or the
    /// scheduler's own; disposing the returned token ends a registration.
    /// </summary>
    public interface ICoreTaskSchedulerBase
    {
        /// <summary>
        /// Shorter intervals are raised to this value.
        /// </summary>
        TimeSpan MinimumInterval { get; }
        /// <summary>
        /// Used when a registration gives no interval.
        /// </summary>
        TimeSpan DefaultInterval { get; }

        /// <summary>
        /// Typed form: the condition callback receives the task itself as TTask, so it can read the
        /// task's own members without a cast. TTask must be a reference type that implements
        /// ICoreTask. There is no typed overload without a condition, so a condition-free task goes
        /// through the ICoreTask overloads below. This callback takes one parameter and the
        /// ICoreTask callbacks take none, so a lambda written as t =&gt; ... binds here and one
        /// written as () =&gt; ... binds to the untyped overloads.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask;
        /// <summary>
        /// Priority variant of the typed form. TPriority appears in both the priority and the pool
        /// type, so inference needs them to agree: a priority of some enum type E requires an
        /// ICoreEnqueueOne&lt;E, ICoreTask&gt;. The pool comes right after the callback and has no
        /// default, so every priority overload in this interface must be given a pool.
        /// </summary>
        ICoreOwnerToken Register<TPriority, TTask>(TPriority priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask;
        /// <summary>
        /// Same as the typed form, but the callback returns bool instead of TimeSpan?. The lambda's
        /// return type picks the overload: t =&gt; true binds here, and t =&gt;
        /// TimeSpan.FromSeconds(1) binds to the TimeSpan? overload.
        /// </summary>
        ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, bool> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask;
        ICoreOwnerToken Register<TPriority, TTask>(TPriority priority, TTask task, Func<TTask, bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false) where TTask : class, ICoreTask;
        /// <summary>
        /// Untyped ICoreTask form with a parameterless TimeSpan? condition. A callback written as
        /// () =&gt; null can bind only here, because bool can't hold null.
        /// </summary>
        ICoreOwnerToken Register(ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(ICoreTask task, Func<bool> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        /// <summary>
        /// No condition, and every other option has a default, so Register(task) is a complete
        /// call. Such a call runs with preventParallelExecution true, waitOnDispose false, and
        /// rescheduleCounter, interval, initialDelay and threadPool null.
        /// </summary>
        ICoreOwnerToken Register(ICoreTask task, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        /// <summary>
        /// Unlike its plain counterpart, this one can't be called with the task alone, because the
        /// pool has no default.
        /// </summary>
        ICoreOwnerToken Register<TPriority>(TPriority priority, ICoreTask task, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        /// <summary>
        /// Action form: the work is a bare delegate instead of an ICoreTask. An async lambda passed
        /// as the work binds to the Func&lt;Task&gt; overload rather than here. C# prefers a
        /// delegate that has a return type over a void one when the lambda has an inferred return
        /// type.
        /// </summary>
        ICoreOwnerToken Register(Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Action taskCallback, Func<bool> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Action taskCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Action taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        /// <summary>
        /// Func&lt;Task&gt; form. An async lambda has the inferred return type Task, which makes
        /// this overload a better match than the Func&lt;ValueTask&gt; one. To reach the ValueTask
        /// forms, pass a non-async lambda that returns a ValueTask.
        /// </summary>
        ICoreOwnerToken Register(Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Func<Task> taskCallback, Func<bool> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Func<Task> taskCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<Task> taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        /// <summary>
        /// Func&lt;ValueTask&gt; form; its condition and option parameters match the
        /// Func&lt;Task&gt; overloads one for one.
        /// </summary>
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, Func<bool> conditionCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, Func<bool> conditionCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register(Func<ValueTask> taskCallback, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, ICoreEnqueueOne<ICoreTask>? threadPool = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
        ICoreOwnerToken Register<TPriority>(TPriority priority, Func<ValueTask> taskCallback, ICoreEnqueueOne<TPriority, ICoreTask> threadPool, NCObject? p = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, bool preventParallelExecution = true, int? rescheduleCounter = null, bool waitOnDispose = false);
    }
}
