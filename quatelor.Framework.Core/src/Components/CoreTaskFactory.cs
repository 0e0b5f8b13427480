/*
 * Turns actions, delegates and existing tasks into ICoreTask or ICoreAsyncTask objects and hands
 * them to caller-supplied queues, optionally wrapping each one so that preProcess and postProcess
 * hooks run around it. The Create methods build relays with new, or return the input when there is
 * nothing to wrap. The Enqueue and EnqueueAsync methods draw recycled relays from instance pools.
 * Non-generic relays come from six pools built in the constructor. Result-typed relays come from
 * pools created lazily, one per result type, through accessors cached in four concurrent
 * dictionaries. EnqueueAsync also returns the relay's Task, so the caller can await work that the
 * queue runs later.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using quatelor.Framework.Common;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Keeps no per-call state: every public method reads only its arguments plus the readonly pools
/// and accessor caches set up at construction.
/// </summary>
public sealed class CoreTaskFactory : ICoreTaskFactory
{
	/// <summary>
	/// Builds every fixed pool eagerly and leaves the result-typed caches empty. A null factory is
	/// rejected before any pool is requested from it.
	/// </summary>
	public CoreTaskFactory(ICoreInstancePoolFactory instancePoolFactory)
	{
		if (instancePoolFactory is null)
			throw new ArgumentNullException(nameof(instancePoolFactory));

		_instancePoolFactory = instancePoolFactory;

		// CreateReusableTaskA reads the very pool field assigned here, so each new instance
		// receives the pool it belongs to, provided the pool calls its creator only after this
		// assignment has completed.
		_reusableRelayTaskAPool = instancePoolFactory.CreateInstancePool(CreateReusableTaskA);

		_reusableRelayTaskBPool = instancePoolFactory.CreateInstancePool(CreateReusableTaskB);

		// The four async pools cover the non-generic shapes ICoreTask (A), Action (B), Func<Task>
		// (C) and Func<ValueTask> (D), matching the GetAsyncReusableTask overloads that draw from
		// them.
		_asyncReusableRelayTaskPoolA = instancePoolFactory.CreateInstancePool(CreateAsyncReusableTaskA);

		_asyncReusableRelayTaskPoolB = instancePoolFactory.CreateInstancePool(CreateAsyncReusableTaskB);

		_asyncReusableRelayTaskPoolC = instancePoolFactory.CreateInstancePool(CreateAsyncReusableTaskC);

		_asyncReusableRelayTaskPoolD = instancePoolFactory.CreateInstancePool(CreateAsyncReusableTaskD);

		// These caches map a result type such as typeof(int) to a boxed accessor whose pool serves
		// that TResult. They start empty and fill on first use in the
		// GetAsyncReusableTask<TResult> overloads.
		_asyncReusableRelayTaskEAccessorByTypeOfResult = new ConcurrentDictionary<Type, object>();

		_asyncReusableRelayTaskFAccessorByTypeOfResult = new ConcurrentDictionary<Type, object>();

		_asyncReusableRelayTaskGAccessorByTypeOfResult = new ConcurrentDictionary<Type, object>();

		_asyncReusableRelayTaskHAccessorByTypeOfResult = new ConcurrentDictionary<Type, object>();
	}

	#region Create Tasks

	#region Create Async Task

	/// <summary>
	/// Wraps the task in a CoreAsyncRelayTaskA built with new even when both hooks are null, so the
	/// caller always gets an ICoreAsyncTask. No pool is involved.
	/// </summary>
	public ICoreAsyncTask CreateAsyncTask(ICoreTask task, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		return new CoreAsyncRelayTaskA(task, preProcess, postProcess);
	}

	/// <summary>
	/// The Action, Func&lt;Task&gt; and Func&lt;ValueTask&gt; overloads follow the same pattern,
	/// choosing relay B, C or D to match the delegate's shape.
	/// </summary>
	public ICoreAsyncTask CreateAsyncTask(Action action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskB(action, preProcess, postProcess);
	}

	public ICoreAsyncTask CreateAsyncTask(Func<Task> action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskC(action, preProcess, postProcess);
	}

	public ICoreAsyncTask CreateAsyncTask(Func<ValueTask> action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskD(action, preProcess, postProcess);
	}

	/// <summary>
	/// The result-bearing overloads pick E for Func&lt;TResult&gt;, F for
	/// Func&lt;Task&lt;TResult&gt;&gt; and G for Func&lt;ValueTask&lt;TResult&gt;&gt;. The pooled
	/// getters further down use F, G and H for those same shapes.
	/// </summary>
	public ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<TResult> action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskE<TResult>(action, preProcess, postProcess);
	}

	public ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<Task<TResult>> action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskF<TResult>(action, preProcess, postProcess);
	}

	public ICoreAsyncTask<TResult> CreateAsyncTask<TResult>(Func<ValueTask<TResult>> action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreAsyncRelayTaskG<TResult>(action, preProcess, postProcess);
	}

	/// <summary>
	/// This is an iterator (yield return), so the null check and every wrap are deferred. A null
	/// tasks argument throws only when enumeration starts, not at the call, and each enumeration
	/// builds new relay objects.
	/// </summary>
	public IEnumerable<ICoreAsyncTask> CreateAsyncTasks(
		IEnumerable<ICoreTask> tasks, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		foreach (var item in tasks)
		{
			// Null elements are skipped rather than rejected, so [t1, null, t2] yields two relays,
			// wrapping t1 and t2.
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskA(item, preProcess, postProcess);
		}
	}

	/// <summary>
	/// Deferred in the same way as the ICoreTask overload. The remaining CreateAsyncTasks overloads
	/// differ only in delegate shape and relay class.
	/// </summary>
	public IEnumerable<ICoreAsyncTask> CreateAsyncTasks(
		IEnumerable<Action> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskB(item, preProcess, postProcess);
		}
	}

	public IEnumerable<ICoreAsyncTask> CreateAsyncTasks(
		IEnumerable<Func<Task>> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskC(item, preProcess, postProcess);
		}
	}

	public IEnumerable<ICoreAsyncTask> CreateAsyncTasks(
		IEnumerable<Func<ValueTask>> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskD(item, preProcess, postProcess);
		}
	}

	public IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(
		IEnumerable<Func<TResult>> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskE<TResult>(item, preProcess, postProcess);
		}
	}

	public IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(
		IEnumerable<Func<Task<TResult>>> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskF<TResult>(item, preProcess, postProcess);
		}
	}

	public IEnumerable<ICoreAsyncTask<TResult>> CreateAsyncTasks<TResult>(
		IEnumerable<Func<ValueTask<TResult>>> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		foreach (var item in actions)
		{
			if (item is null) continue;

			yield return new CoreAsyncRelayTaskG<TResult>(item, preProcess, postProcess);
		}
	}

	#endregion

	#region Create Task

	/// <summary>
	/// Unlike CreateAsyncTask, this can return the caller's own instance: with no hooks there is
	/// nothing to add, so no wrapper is allocated.
	/// </summary>
	public ICoreTask CreateTask(ICoreTask task, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (preProcess is null && postProcess is null)
			return task;

		return new CoreRelayTaskA(task, preProcess, postProcess);
	}

	/// <summary>
	/// Always wraps, since an Action is not itself an ICoreTask. Both hooks may be null here.
	/// </summary>
	public ICoreTask CreateTask(Action action, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		return new CoreRelayTaskB(action, preProcess, postProcess);
	}

	/// <summary>
	/// Not an iterator, so a null tasks argument throws immediately. Filtering and wrapping stay
	/// lazy and rerun on every enumeration of the returned sequence, giving fresh wrappers each
	/// time.
	/// </summary>
	public IEnumerable<ICoreTask> CreateTasks(
		IEnumerable<ICoreTask> tasks, NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		tasks = tasks.Where(x => x is not null);

		// Wrapping is added only when at least one hook is set; otherwise the filtered originals
		// are returned. For example, [t1, null] with no hooks yields just t1 itself.
		if (preProcess is not null || postProcess is not null)
			tasks = tasks.Select(x => new CoreRelayTaskA(x, preProcess, postProcess));

		return tasks;
	}

	/// <summary>
	/// The throw expression keeps the null check eager. Each enumeration allocates a new
	/// CoreRelayTaskB for every non-null action.
	/// </summary>
	public IEnumerable<ICoreTask> CreateTasks(
		IEnumerable<Action> actions, NCObject _ = null, Action preProcess = null, Action postProcess = null) =>
		actions is null
			? throw new ArgumentNullException(nameof(actions))
			: actions
				.Where(x => x is not null)
				.Select(x => new CoreRelayTaskB(x, preProcess, postProcess));

	#endregion

	#endregion

	#region Private Implementation

	#region Relay Task

	/// <summary>
	/// Each new reusable relay is given the pool it comes from, read from the field at the moment
	/// the pool calls this creator.
	/// </summary>
	private CoreReusableRelayTaskA CreateReusableTaskA() =>
		new CoreReusableRelayTaskA(_reusableRelayTaskAPool);

	private CoreReusableRelayTaskB CreateReusableTaskB() =>
		new CoreReusableRelayTaskB(_reusableRelayTaskBPool);

	/// <summary>
	/// Init runs on every instance taken, whether the pool just created it or is handing back a
	/// recycled one. This method is the one place where a pooled sync A relay receives its task and
	/// hooks.
	/// </summary>
	private CoreReusableRelayTaskA GetReusableTask(
		ICoreTask task, Action preProcess, Action postProcess)
	{
		var reusableTask = _reusableRelayTaskAPool.GetInstance();
		reusableTask.Init(task, preProcess, postProcess);

		return reusableTask;
	}

	/// <summary>
	/// The Action counterpart, drawing from the B pool.
	/// </summary>
	private CoreReusableRelayTaskB GetReusableTask(
		Action action, Action preProcess, Action postProcess)
	{
		var reusableTask = _reusableRelayTaskBPool.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	#endregion

	#region Async Relay Task

	/// <summary>
	/// Creators for the four fixed async pools, each passing its own pool into the new relay.
	/// </summary>
	private CoreAsyncReusableRelayTaskA CreateAsyncReusableTaskA() =>
		new CoreAsyncReusableRelayTaskA(_asyncReusableRelayTaskPoolA);

	private CoreAsyncReusableRelayTaskB CreateAsyncReusableTaskB() =>
		new CoreAsyncReusableRelayTaskB(_asyncReusableRelayTaskPoolB);

	private CoreAsyncReusableRelayTaskC CreateAsyncReusableTaskC() =>
		new CoreAsyncReusableRelayTaskC(_asyncReusableRelayTaskPoolC);

	private CoreAsyncReusableRelayTaskD CreateAsyncReusableTaskD() =>
		new CoreAsyncReusableRelayTaskD(_asyncReusableRelayTaskPoolD);

	/// <summary>
	/// Builds an accessor through reflection, because inside GetOrAdd the result type is known only
	/// as a Type value. For example, typeof(string) produces
	/// AsyncReusableRelayTaskEAccessor&lt;string&gt;. It is constructed with the instance pool
	/// factory as its single argument, which must match the accessor's constructor.
	/// </summary>
	private object CreateAsyncReusableTaskEAccessor(Type typeOfResult) => CoreActivatorExtensions.CreateInstance(
		typeof(AsyncReusableRelayTaskEAccessor<>).MakeGenericType(typeOfResult), new object[] { _instancePoolFactory });

	private object CreateAsyncReusableTaskFAccessor(Type typeOfResult) => CoreActivatorExtensions.CreateInstance(
		typeof(AsyncReusableRelayTaskFAccessor<>).MakeGenericType(typeOfResult), new object[] { _instancePoolFactory });

	private object CreateAsyncReusableTaskGAccessor(Type typeOfResult) => CoreActivatorExtensions.CreateInstance(
		typeof(AsyncReusableRelayTaskGAccessor<>).MakeGenericType(typeOfResult), new object[] { _instancePoolFactory });

	private object CreateAsyncReusableTaskHAccessor(Type typeOfResult) => CoreActivatorExtensions.CreateInstance(
		typeof(AsyncReusableRelayTaskHAccessor<>).MakeGenericType(typeOfResult), new object[] { _instancePoolFactory });

	/// <summary>
	/// The four non-generic async getters mirror GetReusableTask. Overload resolution on the
	/// argument type picks the matching pool.
	/// </summary>
	private CoreAsyncReusableRelayTaskA GetAsyncReusableTask(
		ICoreTask task, Action preProcess, Action postProcess)
	{
		var reusableTask = _asyncReusableRelayTaskPoolA.GetInstance();
		reusableTask.Init(task, preProcess, postProcess);

		return reusableTask;
	}

	private CoreAsyncReusableRelayTaskB GetAsyncReusableTask(
		Action action, Action preProcess, Action postProcess)
	{
		var reusableTask = _asyncReusableRelayTaskPoolB.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	private CoreAsyncReusableRelayTaskC GetAsyncReusableTask(
		Func<Task> action, Action preProcess, Action postProcess)
	{
		var reusableTask = _asyncReusableRelayTaskPoolC.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	private CoreAsyncReusableRelayTaskD GetAsyncReusableTask(
		Func<ValueTask> action, Action preProcess, Action postProcess)
	{
		var reusableTask = _asyncReusableRelayTaskPoolD.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	/// <summary>
	/// Looks up or creates the E accessor for TResult, then draws a relay from that accessor's pool
	/// and initialises it.
	/// </summary>
	private CoreAsyncReusableRelayTaskE<TResult> GetAsyncReusableTask<TResult>(
		ICoreAsyncTask<TResult> action, Action preProcess, Action postProcess)
	{
		Type typeOfResult = typeof(TResult);

		// GetOrAdd may run its factory more than once when two threads ask for a new result type
		// at the same moment, but only one accessor is stored and returned to both. Each TResult
		// therefore ends up with one shared pool. The cast holds because the key typeof(TResult)
		// is only ever paired with an accessor built for that same TResult.
		var accessor = (AsyncReusableRelayTaskEAccessor<TResult>)_asyncReusableRelayTaskEAccessorByTypeOfResult
			.GetOrAdd(typeOfResult, CreateAsyncReusableTaskEAccessor);

		// Each distinct TResult has its own pool, so relays for int and for string never share
		// instances.
		var reusableTask = accessor.InstancePool.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	/// <summary>
	/// Uses the F cache for Func&lt;TResult&gt;. The next two overloads use G and H for
	/// Func&lt;Task&lt;TResult&gt;&gt; and Func&lt;ValueTask&lt;TResult&gt;&gt; and are otherwise
	/// identical.
	/// </summary>
	private CoreAsyncReusableRelayTaskF<TResult> GetAsyncReusableTask<TResult>(
		Func<TResult> action, Action preProcess, Action postProcess)
	{
		Type typeOfResult = typeof(TResult);

		var accessor = (AsyncReusableRelayTaskFAccessor<TResult>)_asyncReusableRelayTaskFAccessorByTypeOfResult
			.GetOrAdd(typeOfResult, CreateAsyncReusableTaskFAccessor);

		var reusableTask = accessor.InstancePool.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	private CoreAsyncReusableRelayTaskG<TResult> GetAsyncReusableTask<TResult>(
		Func<Task<TResult>> action, Action preProcess, Action postProcess)
	{
		Type typeOfResult = typeof(TResult);

		var accessor = (AsyncReusableRelayTaskGAccessor<TResult>)_asyncReusableRelayTaskGAccessorByTypeOfResult
			.GetOrAdd(typeOfResult, CreateAsyncReusableTaskGAccessor);

		var reusableTask = accessor.InstancePool.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	private CoreAsyncReusableRelayTaskH<TResult> GetAsyncReusableTask<TResult>(
		Func<ValueTask<TResult>> action, Action preProcess, Action postProcess)
	{
		Type typeOfResult = typeof(TResult);

		var accessor = (AsyncReusableRelayTaskHAccessor<TResult>)_asyncReusableRelayTaskHAccessorByTypeOfResult
			.GetOrAdd(typeOfResult, CreateAsyncReusableTaskHAccessor);

		var reusableTask = accessor.InstancePool.GetInstance();
		reusableTask.Init(action, preProcess, postProcess);

		return reusableTask;
	}

	/// <summary>
	/// Base for the per-result-type accessors. It owns one pool whose creator is the subclass's
	/// CreateTask, so each subclass fixes the pooled type while the pool setup lives here once.
	/// </summary>
	private abstract class GenericTaskAccessor<TTask>
		where TTask : class
	{
		/// <summary>
		/// CreateTask is passed as a delegate bound to this object, and virtual dispatch reaches
		/// the subclass override even though the subclass constructor has not run yet. The
		/// overrides read only InstancePool, which this assignment sets.
		/// </summary>
		protected GenericTaskAccessor(ICoreInstancePoolFactory instancePoolFactory) =>
			InstancePool = instancePoolFactory.CreateInstancePool<TTask>(CreateTask);

		protected abstract TTask CreateTask();

		/// <summary>
		/// Set once in the constructor and never replaced, so every relay created through this
		/// accessor points back to the same pool.
		/// </summary>
		internal ICoreInstancePool<TTask> InstancePool { get; }
	}

	/// <summary>
	/// Holds the pool of E relays for one result type. Its constructor is reached only through
	/// reflection, from CreateAsyncReusableTaskEAccessor.
	/// </summary>
	private sealed class AsyncReusableRelayTaskEAccessor<TResult>
		: GenericTaskAccessor<CoreAsyncReusableRelayTaskE<TResult>>
	{
		internal AsyncReusableRelayTaskEAccessor(ICoreInstancePoolFactory instancePoolFactory)
			: base(instancePoolFactory)
		{
		}

		/// <summary>
		/// Hands the accessor's own pool to each new relay, the same wiring the fixed pools use in
		/// the outer class.
		/// </summary>
		protected override CoreAsyncReusableRelayTaskE<TResult> CreateTask() =>
			new CoreAsyncReusableRelayTaskE<TResult>(InstancePool);
	}

	/// <summary>
	/// The F, G and H accessors repeat the E pattern for their own relay types.
	/// </summary>
	private sealed class AsyncReusableRelayTaskFAccessor<TResult>
		: GenericTaskAccessor<CoreAsyncReusableRelayTaskF<TResult>>
	{
		internal AsyncReusableRelayTaskFAccessor(ICoreInstancePoolFactory instancePoolFactory)
			: base(instancePoolFactory)
		{
		}

		protected override CoreAsyncReusableRelayTaskF<TResult> CreateTask() =>
			new CoreAsyncReusableRelayTaskF<TResult>(InstancePool);
	}

	private sealed class AsyncReusableRelayTaskGAccessor<TResult>
		: GenericTaskAccessor<CoreAsyncReusableRelayTaskG<TResult>>
	{
		internal AsyncReusableRelayTaskGAccessor(ICoreInstancePoolFactory instancePoolFactory)
			: base(instancePoolFactory)
		{
		}

		protected override CoreAsyncReusableRelayTaskG<TResult> CreateTask() =>
			new CoreAsyncReusableRelayTaskG<TResult>(InstancePool);
	}

	private sealed class AsyncReusableRelayTaskHAccessor<TResult>
		: GenericTaskAccessor<CoreAsyncReusableRelayTaskH<TResult>>
	{
		internal AsyncReusableRelayTaskHAccessor(ICoreInstancePoolFactory instancePoolFactory)
			: base(instancePoolFactory)
		{
		}

		protected override CoreAsyncReusableRelayTaskH<TResult> CreateTask() =>
			new CoreAsyncReusableRelayTaskH<TResult>(InstancePool);
	}

	#endregion

	#endregion

	#region Enqueue

	#region Enqueue (Sync)

	/// <summary>
	/// Drops nulls and, only if a hook is set, replaces each task with a pooled sync A relay. The
	/// whole sequence then goes to the queue in one call.
	/// </summary>
	public void Enqueue(
		IEnumerable<ICoreTask> tasks,
		ICoreEnqueue<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		tasks = tasks.Where(x => x is not null);

		if (preProcess is not null || postProcess is not null)
			tasks = tasks.Select(x => GetReusableTask(x, preProcess, postProcess));

		// The sequence is still lazy here, so pool instances are taken while the queue enumerates
		// it. Enumerating it a second time would take a second set of pooled relays.
		queue.Enqueue(tasks);
	}

	/// <summary>
	/// With no hooks the caller's task goes into the queue as it is; otherwise a pooled relay wraps
	/// it.
	/// </summary>
	public void Enqueue(
		ICoreTask task,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		if (preProcess is not null || postProcess is not null)
			task = GetReusableTask(task, preProcess, postProcess);

		queue.Enqueue(task);
	}

	/// <summary>
	/// Each Action is always wrapped, hooks or not, because the queue holds ICoreTask items.
	/// </summary>
	public void Enqueue(
		IEnumerable<Action> actions,
		ICoreEnqueue<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(actions
			.Where(x => x is not null)
			.Select(x => GetReusableTask(x, preProcess, postProcess)));
	}

	public void Enqueue(
		Action action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(GetReusableTask(action, preProcess, postProcess));
	}

	#endregion

	#region Enqueue (Async Void - As a task)

	/// <summary>
	/// Async delegates go through the async pools (C here, D for Func&lt;ValueTask&gt;) even though
	/// the queue takes plain ICoreTask items. The relay's Task is not returned, so the caller has
	/// no handle on completion.
	/// </summary>
	public void Enqueue(
		IEnumerable<Func<Task>> actions,
		ICoreEnqueue<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(actions
			.Where(x => x is not null)
			.Select(x => GetAsyncReusableTask(x, preProcess, postProcess)));
	}

	/// <summary>
	/// Single-delegate form: always wraps its one non-null Func&lt;Task&gt;.
	/// </summary>
	public void Enqueue(
		Func<Task> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(GetAsyncReusableTask(action, preProcess, postProcess));
	}

	public void Enqueue(
		IEnumerable<Func<ValueTask>> actions,
		ICoreEnqueue<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(actions
			.Where(x => x is not null)
			.Select(x => GetAsyncReusableTask(x, preProcess, postProcess)));
	}

	public void Enqueue(
		Func<ValueTask> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(GetAsyncReusableTask(action, preProcess, postProcess));
	}

	#endregion

	#region Enqueue (Async Value)

	#region Normal

	/// <summary>
	/// The keyed variants repeat the unkeyed logic and pass key through unchanged. Key is not
	/// checked for null here, so handling it is left to the queue.
	/// </summary>
	public void Enqueue<TKey>(
		TKey key, IEnumerable<ICoreTask> tasks,
		ICoreEnqueue<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		tasks = tasks.Where(x => x is not null);

		if (preProcess is not null || postProcess is not null)
			tasks = tasks.Select(x => GetReusableTask(x, preProcess, postProcess));

		queue.Enqueue(key, tasks);
	}

	public void Enqueue<TKey>(
		TKey key, ICoreTask task,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		if (preProcess is not null || postProcess is not null)
			task = GetReusableTask(task, preProcess, postProcess);

		queue.Enqueue(key, task);
	}

	public void Enqueue<TKey>(
		TKey key, IEnumerable<Action> actions,
		ICoreEnqueue<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, actions
			.Where(x => x is not null)
			.Select(x => GetReusableTask(x, preProcess, postProcess)));
	}

	public void Enqueue<TKey>(TKey key, Action action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, GetReusableTask(action, preProcess, postProcess));
	}

	#endregion

	#region Async Void - As a task

	/// <summary>
	/// Keyed async-void forms: like their unkeyed counterparts, they always wrap through the async
	/// C or D pools and return nothing to await.
	/// </summary>
	public void Enqueue<TKey>(
		TKey key, IEnumerable<Func<Task>> actions,
		ICoreEnqueue<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, actions
			.Where(x => x is not null)
			.Select(x => GetAsyncReusableTask(x, preProcess, postProcess)));
	}

	public void Enqueue<TKey>(TKey key, Func<Task> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, GetAsyncReusableTask(action, preProcess, postProcess));
	}

	public void Enqueue<TKey>(
		TKey key, IEnumerable<Func<ValueTask>> actions,
		ICoreEnqueue<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (actions is null)
			throw new ArgumentNullException(nameof(actions));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, actions
			.Where(x => x is not null)
			.Select(x => GetAsyncReusableTask(x, preProcess, postProcess)));
	}

	public void Enqueue<TKey>(TKey key, Func<ValueTask> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		queue.Enqueue(key, GetAsyncReusableTask(action, preProcess, postProcess));
	}

	#endregion

	#endregion

	#region Enqueue (Async Task)

	/// <summary>
	/// Always wraps, even with no hooks, because the caller needs the relay's Task to await. The
	/// pooled async A relay carries the ICoreTask.
	/// </summary>
	public Task EnqueueAsync(
		ICoreTask task,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(task, preProcess, postProcess);
		// The Task is read before the relay is handed to the queue. Once enqueued, the relay
		// belongs to the queue's consumer, so the returned handle does not depend on reading the
		// relay after it has been given away.
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	/// <summary>
	/// The remaining EnqueueAsync overloads share this three-step order: get a pooled relay,
	/// capture its Task, then enqueue. The pool is chosen by the argument's delegate shape.
	/// </summary>
	public Task EnqueueAsync(
		Action action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	public Task EnqueueAsync(
		Func<Task> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	public Task EnqueueAsync(
		Func<ValueTask> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	/// <summary>
	/// Draws from the per-result-type E pool, so the first call for a new TResult also creates that
	/// type's accessor and pool.
	/// </summary>
	public Task<TResult> EnqueueAsync<TResult>(
		ICoreAsyncTask<TResult> task,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(task, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	/// <summary>
	/// Func&lt;TResult&gt; maps to the F pool; the next two overloads use G and H.
	/// </summary>
	public Task<TResult> EnqueueAsync<TResult>(
		Func<TResult> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	public Task<TResult> EnqueueAsync<TResult>(
		Func<Task<TResult>> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	public Task<TResult> EnqueueAsync<TResult>(
		Func<ValueTask<TResult>> action,
		ICoreEnqueueOne<ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(asyncTask);

		return destTask;
	}

	/// <summary>
	/// The keyed EnqueueAsync forms differ only in passing key to the queue alongside the relay.
	/// </summary>
	public Task EnqueueAsync<TKey>(
		TKey key, ICoreTask task,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(task, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task EnqueueAsync<TKey>(
		TKey key, Action action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task EnqueueAsync<TKey>(
		TKey key, Func<Task> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task EnqueueAsync<TKey>(
		TKey key, Func<ValueTask> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	/// <summary>
	/// TResult is inferred from the task and TKey from key, independently of each other, so one
	/// keyed queue can carry relays of many result types.
	/// </summary>
	public Task<TResult> EnqueueAsync<TKey, TResult>(
		TKey key, ICoreAsyncTask<TResult> task,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(task, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task<TResult> EnqueueAsync<TKey, TResult>(
		TKey key, Func<TResult> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task<TResult> EnqueueAsync<TKey, TResult>(
		TKey key, Func<Task<TResult>> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	public Task<TResult> EnqueueAsync<TKey, TResult>(
		TKey key, Func<ValueTask<TResult>> action,
		ICoreEnqueueOne<TKey, ICoreTask> queue,
		NCObject _ = null, Action preProcess = null, Action postProcess = null)
	{
		if (action is null)
			throw new ArgumentNullException(nameof(action));

		if (queue is null)
			throw new ArgumentNullException(nameof(queue));

		var asyncTask = GetAsyncReusableTask(action, preProcess, postProcess);
		var destTask = asyncTask.Task;
		queue.Enqueue(key, asyncTask);

		return destTask;
	}

	#endregion

	#endregion

	#region Fields

	/// <summary>
	/// Kept so the result-typed accessors, created after construction, can build their pools from
	/// the same factory.
	/// </summary>
	private readonly ICoreInstancePoolFactory _instancePoolFactory;
	/// <summary>
	/// Sync relay pools, drawn from only by the Enqueue overloads when they wrap.
	/// </summary>
	private readonly ICoreInstancePool<CoreReusableRelayTaskA> _reusableRelayTaskAPool;
	private readonly ICoreInstancePool<CoreReusableRelayTaskB> _reusableRelayTaskBPool;
	/// <summary>
	/// Non-generic async relay pools, used by the async-void Enqueue overloads and by EnqueueAsync.
	/// </summary>
	private readonly ICoreInstancePool<CoreAsyncReusableRelayTaskA> _asyncReusableRelayTaskPoolA;
	private readonly ICoreInstancePool<CoreAsyncReusableRelayTaskB> _asyncReusableRelayTaskPoolB;
	private readonly ICoreInstancePool<CoreAsyncReusableRelayTaskC> _asyncReusableRelayTaskPoolC;
	private readonly ICoreInstancePool<CoreAsyncReusableRelayTaskD> _asyncReusableRelayTaskPoolD;
	/// <summary>
	/// Values are stored as object and cast back in the generic getters, since one dictionary
	/// cannot name AsyncReusableRelayTaskEAccessor&lt;TResult&gt; for every TResult at once.
	/// </summary>
	private readonly ConcurrentDictionary<Type, object> _asyncReusableRelayTaskEAccessorByTypeOfResult;
	private readonly ConcurrentDictionary<Type, object> _asyncReusableRelayTaskFAccessorByTypeOfResult;
	private readonly ConcurrentDictionary<Type, object> _asyncReusableRelayTaskGAccessorByTypeOfResult;
	private readonly ConcurrentDictionary<Type, object> _asyncReusableRelayTaskHAccessorByTypeOfResult;

	#endregion
}
