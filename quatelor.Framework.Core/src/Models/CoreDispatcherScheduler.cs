/*
 * Binds task-scheduler registrations to one dispatcher. Every Register overload null-checks its
 * delegates and forwards the task or callback to the task scheduler. It also passes Dispatcher,
 * the chosen or default priority and a fixed no-parallel-execution flag, then wraps the token that
 * comes back. The wrapping raises a live-registration count and gives the caller a relay token
 * whose callback lowers the count and disposes the scheduler's own token. Overloads without a
 * priority read Dispatcher.DefaultPriority at call time, and the others pass the caller's value
 * unchanged. Count and IsEmpty report registrations whose relay callback has not yet run.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using System;
using System.Threading;

namespace quatelor.Framework.Models;

public sealed class CoreDispatcherScheduler<TPriority>(
	ICoreDispatcher<TPriority> dispatcher,
	ICoreTaskSchedulerBase taskScheduler,
	ICoreOwnerTokenFactory tokenFactory)
	: ICoreDispatcherScheduler<TPriority>
{
	/// <summary>
	/// Passed to every task-scheduler registration below, so no overload of this class lets a
	/// caller turn it off.
	/// </summary>
	private const bool PreventParallelExecution = true;

	/// <summary>
	/// Null arguments throw at construction, so the members below use these without further checks.
	/// </summary>
	public ICoreDispatcher<TPriority> Dispatcher { get; } = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

	private readonly ICoreTaskSchedulerBase _taskScheduler = taskScheduler ?? throw new ArgumentNullException(nameof(taskScheduler));
	private readonly ICoreOwnerTokenFactory _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));

	/// <summary>
	/// Registrations handed out and not yet released. It changes only via Interlocked, so
	/// concurrent registrations and releases do not lose updates.
	/// </summary>
	private int _count = 0;

	/// <summary>
	/// The explicit implementation makes the non-generic interface return the same dispatcher
	/// instance as the typed property.
	/// </summary>
	ICoreDispatcher ICoreDispatcherScheduler.Dispatcher => Dispatcher;

	public TimeSpan MinimumInterval => _taskScheduler.MinimumInterval;
	public TimeSpan DefaultInterval => _taskScheduler.DefaultInterval;
	public int Count => _count;
	public bool IsEmpty => _count == 0;

	/// <summary>
	/// Runs only after the task scheduler has returned a token, so a registration that throws is
	/// never counted. The inner token is told to skip dispose-on-finalize, then the count goes up,
	/// and a relay token is built whose callback passes that inner token to DecrementCounter.
	/// Example: two Register calls make Count 2, and releasing one relay token brings it back to 1
	/// and disposes that registration's token.
	/// </summary>
	private ICoreOwnerToken IncrementCounter(ICoreOwnerToken registrationToken)
	{
		registrationToken.SkipDisposeOnFinalize();

		Interlocked.Increment(ref _count);
		return _tokenFactory
			.RelayToken
				.Call(() => DecrementCounter(registrationToken))
			.Create();
	}
	/// <summary>
	/// Decrements before disposing, so Count has already dropped even if the wrapped token's
	/// Dispose throws.
	/// </summary>
	private void DecrementCounter(ICoreOwnerToken token)
	{
		Interlocked.Decrement(ref _count);
		token.Dispose();
	}

	/// <summary>
	/// Generic form: the condition receives the typed task, and its TimeSpan? result goes to the
	/// task scheduler unchanged. The task is checked before the condition, so when both are null
	/// the exception names task. Neither check touches the counter.
	/// </summary>
	public ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
		where TTask : class, ICoreTask
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Same shape with a bool condition. TTask must be a class implementing ICoreTask, so the
	/// condition gets the task with its own type rather than the interface.
	/// </summary>
	public ICoreOwnerToken Register<TTask>(TTask task, Func<TTask, bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
		where TTask : class, ICoreTask
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Non-generic task with a parameterless TimeSpan? condition. The condition gets no argument,
	/// so it must reach any state it needs through its own closure.
	/// </summary>
	public ICoreOwnerToken Register(ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Parameterless bool condition. namedOnly, interval, initialDelay, rescheduleCounter and
	/// waitOnDispose are not checked here; they go to the task scheduler as given, null defaults
	/// included.
	/// </summary>
	public ICoreOwnerToken Register(ICoreTask task, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// No condition: this calls the task scheduler overload without a condition argument, and only
	/// the task is null-checked.
	/// </summary>
	public ICoreOwnerToken Register(ICoreTask task, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, task, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// Action callback with a TimeSpan? condition. The delegate itself is registered; no ICoreTask
	/// is built in this class.
	/// </summary>
	public ICoreOwnerToken Register(Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Action callback with a bool condition. The callback is validated before the condition, and
	/// either failure throws before anything is registered or counted.
	/// </summary>
	public ICoreOwnerToken Register(Action taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Action callback without a condition. The returned relay token is the caller's only handle
	/// here for lowering Count and disposing the registration.
	/// </summary>
	public ICoreOwnerToken Register(Action taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// Task-returning callback with a TimeSpan? condition. The delegate is passed through
	/// unchanged, so how its Task is run and awaited is left to the task scheduler.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Task-returning callback with a bool condition, validated and counted the same way as the
	/// Action forms.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.Task> taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Task-returning callback without a condition. waitOnDispose defaults to false and is
	/// forwarded unchanged.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.Task> taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// ValueTask-returning callback with a TimeSpan? condition, forwarded like the Task forms.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// ValueTask-returning callback with a bool condition. The callback is checked first, then the
	/// condition.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.ValueTask> taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// ValueTask-returning callback without a condition, registered at the dispatcher's default
	/// priority.
	/// </summary>
	public ICoreOwnerToken Register(Func<System.Threading.Tasks.ValueTask> taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(Dispatcher.DefaultPriority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// The explicit-priority forms start here. Priority is passed through as given, with no
	/// conversion or check, and everything else matches the default-priority overload of the same
	/// shape. This one takes a typed task and a bool condition.
	/// </summary>
	public ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
		where TTask : class, ICoreTask
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Typed task with a TimeSpan? condition at the caller's priority. The task is null-checked
	/// before the condition.
	/// </summary>
	public ICoreOwnerToken Register<TTask>(TPriority priority, TTask task, Func<TTask, TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
		where TTask : class, ICoreTask
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Non-generic task with a TimeSpan? condition at the caller's priority. The condition takes no
	/// argument.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Non-generic task with a bool condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, ICoreTask task, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, task, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Non-generic task, no condition, caller's priority. Only the task is null-checked.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, ICoreTask task, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		return IncrementCounter(_taskScheduler.Register(priority, task, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// Action callback with a TimeSpan? condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Action callback with a bool condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Action taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Action callback without a condition at the caller's priority. A throwing task-scheduler
	/// registration leaves Count untouched.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Action taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// Task-returning callback with a TimeSpan? condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.Task> taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Task-returning callback with a bool condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.Task> taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// Task-returning callback without a condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.Task> taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}

	/// <summary>
	/// ValueTask-returning callback with a TimeSpan? condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.ValueTask> taskCallback, Func<TimeSpan?> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// ValueTask-returning callback with a bool condition at the caller's priority.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.ValueTask> taskCallback, Func<bool> conditionCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));
		if (conditionCallback is null)
			throw new ArgumentNullException(nameof(conditionCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, conditionCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
	/// <summary>
	/// ValueTask-returning callback without a condition at the caller's priority. Like every
	/// overload, it counts the registration and returns a relay token.
	/// </summary>
	public ICoreOwnerToken Register(TPriority priority, Func<System.Threading.Tasks.ValueTask> taskCallback, NCObject namedOnly = null, TimeSpan? interval = null, TimeSpan? initialDelay = null, int? rescheduleCounter = null, bool waitOnDispose = false)
	{
		if (taskCallback is null)
			throw new ArgumentNullException(nameof(taskCallback));

		return IncrementCounter(_taskScheduler.Register(priority, taskCallback, Dispatcher, namedOnly, interval, initialDelay, PreventParallelExecution, rescheduleCounter, waitOnDispose));
	}
}
