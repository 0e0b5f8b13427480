/*
 * Provides an abstract, priority-keyed dispatcher in which subclasses supply the queue storage,
 * the thread check and a post-process action. Every public Enqueue and RunAsync overload checks
 * its argument for null and passes the item to the ICoreTaskFactory. With it goes the shared
 * EnqueueRelay, whose interface methods forward to the abstract EnqueueInternal, using
 * DefaultPriority when no key was given. TryRunSync overloads run the work inline when CheckAccess
 * returns true and otherwise route it through the matching RunAsync overload. Signal selectors
 * come from the dispatcher signal factory: the default one is built once on first use, and
 * prioritized ones are cached per priority when caching is enabled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary> Provides services for managing the execution of prioritized delegates of a thread.
/// <br/>
/// General natural implementing class of public type <see cref="ICoreDispatcher{TPriority}"/>. </summary>
/// <typeparam name="TPriority"> Specifies the associated priority type. </typeparam>
public abstract class CoreDispatcher<TPriority> : ICoreDispatcher<TPriority> where TPriority : notnull
{
    /// <summary>
    /// Wrapped in Lazy so the abstract GetPostProcess is not called from this base constructor,
    /// before the subclass constructor has run; the first Enqueue or RunAsync call resolves it, and
    /// later calls reuse the same delegate.
    /// </summary>
    private readonly Lazy<Action> _postProcess;
    private readonly ICoreTaskFactory _taskFactory;
    private readonly ICoreDispatcherSignalFactory _dispatcherSignalFactory;
    /// <summary>
    /// Decides whether CreateSignal(TPriority) reuses selectors per priority; when false, the
    /// dictionary below stays null and each call builds a fresh selector.
    /// </summary>
    private readonly Boolean _cachePrioritizedDispatcherSignalFactoryActionSelector;
    /// <summary>
    /// One relay instance serves every Enqueue and RunAsync call and is the path shown here from
    /// the task factory to EnqueueInternal.
    /// </summary>
    private readonly EnqueueRelay _enqueueRelay;

    /// <summary>
    /// Built on the first CreateSignal() call and returned unchanged by every later call.
    /// </summary>
    private readonly Lazy<ICoreDispatcherSignalFactoryActionSelector> _defaultDispatcherSignalFactoryActionSelector;
    /// <summary>
    /// Null when caching is disabled; CreateSignal(TPriority) tests the flag before dereferencing
    /// it, which is what makes the null-forgiving operator there hold.
    /// </summary>
    private readonly ConcurrentDictionary<TPriority, ICoreDispatcherSignalFactoryActionSelector>? _dispatcherSignalFactoryActionSelectorByPriority;
    public ICoreDispatcherScheduler<TPriority> Scheduler { get; }
    ICoreDispatcherScheduler ICoreDispatcher.Scheduler => Scheduler;

    public abstract TPriority DefaultPriority { get; }
    object ICoreDefaultPriority.DefaultPriority => DefaultPriority;

    public abstract Boolean CanDispatch { get; }
    /// <summary>
    /// Derived from Count, so an override of Count also changes IsEmpty unless a subclass overrides
    /// both.
    /// </summary>
    public virtual Boolean IsEmpty => Count == 0;

    public abstract Int32 Count { get; }

    /// <summary>
    /// Hidden from the debugger because evaluating it would force the Lazy and invoke the
    /// subclass's GetPostProcess as a side effect.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action PostProcess => _postProcess.Value;

    /// <summary> Initializes a new instance of the <see cref="CoreDispatcher{TPriority}"/> class. </summary>
    /// <param name="taskFactory"> Specifies the <see cref="ICoreTaskFactory"/> to use. This type is required. </param>
    /// <param name="taskScheduler"> Specifies the <see cref="ICoreTaskSchedulerBase"/> to use. This type is required. </param>
    /// <param name="tokenFactory"> Specifies the <see cref="ICoreOwnerTokenFactory"/> to use. This type is required. </param>
    /// <param name="dispatcherSignalFactory"> Specifies the <see cref="ICoreDispatcherSignalFactory"/> to use. This type is required. </param>
    /// <param name="state"> This parameter is ignored. </param>
    /// <param name="priorityComparer"> Specifies the <see cref="IEqualityComparer{TPriority}"/> to use for caching. </param>
    /// <param name="cachePrioritizedDispatcherSignalFactoryActionSelector"> Specifies whether to cache prioritized <see cref="ICoreDispatcherSignalFactoryActionSelector"/>s. Makes caches available using <see cref="CreateSignal(TPriority)"/>, if set <see langword="true"/>. </param>
    /// <exception cref="ArgumentNullException"> Thrown if <paramref name="taskFactory"/> is <see langword="null"/>. </exception>
    /// <exception cref="ArgumentNullException"> Thrown if <paramref name="taskScheduler"/> is <see langword="null"/>. </exception>
    /// <exception cref="ArgumentNullException"> Thrown if <paramref name="tokenFactory"/> is <see langword="null"/>. </exception>
    /// <exception cref="ArgumentNullException"> Thrown if <paramref name="dispatcherSignalFactory"/> is <see langword="null"/>. </exception>
    protected CoreDispatcher(
        ICoreTaskFactory taskFactory,
        ICoreTaskSchedulerBase taskScheduler,
        ICoreOwnerTokenFactory tokenFactory,
        ICoreDispatcherSignalFactory dispatcherSignalFactory,
        NCObject? state = default(NCObject?),
        IEqualityComparer<TPriority>? priorityComparer = default(IEqualityComparer<TPriority>?),
        Boolean cachePrioritizedDispatcherSignalFactoryActionSelector = true)
    {
        // taskScheduler and tokenFactory are checked here but not stored in fields; they are only
        // handed to the scheduler at the end of the constructor, and state is not read at all.
        _ = taskFactory ?? throw new ArgumentNullException(nameof(taskFactory));
        _ = taskScheduler ?? throw new ArgumentNullException(nameof(taskScheduler));
        _ = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        _ = dispatcherSignalFactory ?? throw new ArgumentNullException(nameof(dispatcherSignalFactory));

        _taskFactory = taskFactory;
        _dispatcherSignalFactory = dispatcherSignalFactory;
        _cachePrioritizedDispatcherSignalFactoryActionSelector = cachePrioritizedDispatcherSignalFactoryActionSelector;

        // Only the delegate to GetPostProcess is captured here; the subclass method is not called
        // until PostProcess is first read.
        _postProcess = new Lazy<Action>(GetPostProcess);
        // The relay receives this while construction is still in progress; it only reads the owner
        // when an item is forwarded.
        _enqueueRelay = new EnqueueRelay(this);

        _defaultDispatcherSignalFactoryActionSelector = new Lazy<ICoreDispatcherSignalFactoryActionSelector>(GetDefaultDispatcherSignalFactoryActionSelector);
        // A null priorityComparer falls back to EqualityComparer<TPriority>.Default; when caching
        // is off, the comparer is not used anywhere.
        _dispatcherSignalFactoryActionSelectorByPriority = cachePrioritizedDispatcherSignalFactoryActionSelector
            ? new ConcurrentDictionary<TPriority, ICoreDispatcherSignalFactoryActionSelector>(priorityComparer ?? EqualityComparer<TPriority>.Default)
            : default;

        // Created last, after every field is set, so the scheduler sees a fully initialized base
        // even though the subclass constructor has not run yet.
        Scheduler = new CoreDispatcherScheduler<TPriority>(this, taskScheduler, tokenFactory);
    }

    /// <summary>
    /// Decides the inline branch of every TryRunSync overload and the outcome of VerifyAccess.
    /// </summary>
    public abstract Boolean CheckAccess();
    protected abstract Action GetPostProcess();
    /// <summary>
    /// Receives DefaultPriority for keyless calls and the caller's key otherwise, as resolved by
    /// EnqueueRelay.
    /// </summary>
    protected abstract void EnqueueInternal(TPriority priority, ICoreTask task);
    protected abstract void EnqueueInternal(TPriority priority, IEnumerable<ICoreTask> tasks);

    public ICoreDispatcherSignalFactoryActionSelector CreateSignal()
    {
        return _defaultDispatcherSignalFactoryActionSelector.Value;
    }

    public ICoreDispatcherSignalFactoryActionSelector CreateSignal(TPriority priority)
    {
        // With caching, GetOrAdd returns one stored selector per priority, so two calls with an
        // equal priority get the same instance; under a race, the value factory may run more than
        // once but only one result is kept. Without caching, each call builds a new selector.
        return _cachePrioritizedDispatcherSignalFactoryActionSelector
            ? _dispatcherSignalFactoryActionSelectorByPriority!.GetOrAdd(priority, GetDispatcherSignalFactoryActionSelector)
            : GetDispatcherSignalFactoryActionSelector(priority);
    }

    /// <summary>
    /// These selectors are not cached here; each call asks the signal factory again and binds the
    /// result to this dispatcher.
    /// </summary>
    public ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>() where TInstance : class
        => _dispatcherSignalFactory.CreateDispatcherSignalFactory<TInstance>().On(this);

    public ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>(TPriority priority) where TInstance : class
        => _dispatcherSignalFactory.CreateDispatcherSignalFactory<TInstance>().On(this, priority);

    /// <summary>
    /// Only the selector delegate is checked for null; the priority overloads rely on the notnull
    /// constraint, which is not enforced at run time.
    /// </summary>
    public ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>(Func<TInstance, TPriority> prioritySelector) where TInstance : class
        => prioritySelector is not null
            ? _dispatcherSignalFactory.CreateDispatcherSignalFactory<TInstance>().On(this, prioritySelector)
            : throw new ArgumentNullException(nameof(prioritySelector));

    /// <summary>
    /// Used as the Lazy factory for the default selector, so it runs at most once per dispatcher.
    /// </summary>
    private ICoreDispatcherSignalFactoryActionSelector GetDefaultDispatcherSignalFactoryActionSelector() => _dispatcherSignalFactory.CreateDispatcherSignal.On(this);
    /// <summary>
    /// Matches the GetOrAdd value-factory signature, so it can be passed as a method group and also
    /// called directly when caching is off.
    /// </summary>
    private ICoreDispatcherSignalFactoryActionSelector GetDispatcherSignalFactoryActionSelector(TPriority priority) => _dispatcherSignalFactory.CreateDispatcherSignal.On(this, priority);

    /// <summary>
    /// Virtual, so a subclass can replace the check; by default it throws
    /// CoreCrossThreadCallException whenever CheckAccess returns false.
    /// </summary>
    public virtual void VerifyAccess()
    {
        if (!CheckAccess()) throw new CoreCrossThreadCallException();
    }

    #region Basic Techniques

    /// <summary>
    /// Each Enqueue overload checks for null, then passes the item, the relay, no state, no extra
    /// action and the post-process delegate to the task factory. Reading PostProcess here resolves
    /// the Lazy on the first call.
    /// </summary>
    public void Enqueue(ICoreTask item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    /// <summary>
    /// The key goes to the task factory, and the relay's keyed path hands it to EnqueueInternal
    /// unchanged.
    /// </summary>
    public void Enqueue(TPriority key, ICoreTask item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(key, item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    /// <summary>
    /// Only the collection itself is checked for null; its elements are passed through without
    /// inspection.
    /// </summary>
    public void Enqueue(IEnumerable<ICoreTask> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, IEnumerable<ICoreTask> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(key, items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    #endregion

    #region Action Techniques

    /// <summary>
    /// Action, Func&lt;Task&gt; and Func&lt;ValueTask&gt; overloads differ from the ICoreTask ones
    /// only in the delegate type handed to the task factory.
    /// </summary>
    public void Enqueue(Action item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, Action item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(key, item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(IEnumerable<Action> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, IEnumerable<Action> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(key, items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    #endregion

    #region Task Techniques

    public void Enqueue(Func<Task> item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, Func<Task> item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(key, item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(IEnumerable<Func<Task>> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, IEnumerable<Func<Task>> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(key, items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    #endregion

    #region ValueTask Techniques

    public void Enqueue(Func<ValueTask> item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, Func<ValueTask> item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));
        _taskFactory.Enqueue(key, item, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(IEnumerable<Func<ValueTask>> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public void Enqueue(TPriority key, IEnumerable<Func<ValueTask>> items)
    {
        if (items is null) throw new ArgumentNullException(nameof(items));
        _taskFactory.Enqueue(key, items, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    #endregion

    #region Dispatch Techniques

    /// <summary>
    /// Unlike Enqueue, each RunAsync overload returns the Task produced by EnqueueAsync; the same
    /// relay and post-process delegate are passed.
    /// </summary>
    public Task RunAsync(ICoreTask task)
    {
        if (task is null) throw new ArgumentNullException(nameof(task));
        return _taskFactory.EnqueueAsync(task, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(TPriority key, ICoreTask task)
    {
        if (task is null) throw new ArgumentNullException(nameof(task));
        return _taskFactory.EnqueueAsync(key, task, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(Action action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(TPriority key, Action action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(Func<ValueTask> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(TPriority key, Func<ValueTask> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(Func<Task> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task RunAsync(TPriority key, Func<Task> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    /// <summary>
    /// The result-returning overloads yield Task&lt;TResult&gt; regardless of whether the delegate
    /// returns a plain value, a Task or a ValueTask.
    /// </summary>
    public Task<TResult> RunAsync<TResult>(Func<TResult> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task<TResult> RunAsync<TResult>(TPriority key, Func<TResult> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task<TResult> RunAsync<TResult>(Func<Task<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task<TResult> RunAsync<TResult>(TPriority key, Func<Task<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task<TResult> RunAsync<TResult>(Func<ValueTask<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    public Task<TResult> RunAsync<TResult>(TPriority key, Func<ValueTask<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, default(NCObject?), default(Action?), PostProcess);
    }

    #endregion

    #region Force Techniques

    /// <summary>
    /// Because this method is async, the ArgumentNullException and any exception from task.Run are
    /// stored in the returned Task rather than thrown to the caller directly.
    /// </summary>
    public async Task TryRunSync(ICoreTask task)
    {
        if (task is null) throw new ArgumentNullException(nameof(task));
        // On the owning thread, the task runs inline and nothing is queued, so PostProcess is not
        // passed to the task factory on this path.
        if (CheckAccess()) task.Run();
        else await RunAsync(task).ConfigureAwait(false);
    }

    public async Task TryRunSync(Action action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        if (CheckAccess()) action.Invoke();
        else await RunAsync(action).ConfigureAwait(false);
    }

    /// <summary>
    /// Not async, so a null argument and any exception thrown synchronously by the delegate reach
    /// the caller directly; on the inline path, the returned Task is the delegate's own.
    /// </summary>
    public Task TryRunSync(Func<Task> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke() : RunAsync(action);
    }

    public Task TryRunSync(Func<ValueTask> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        // AsTask turns the delegate's ValueTask into a Task so both branches return the same type.
        return CheckAccess() ? action.Invoke().AsTask() : RunAsync(action);
    }

    public async Task<TResult> TryRunSync<TResult>(Func<TResult> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        // ConfigureAwait(false) lets the continuation after the queued run resume without the
        // captured synchronization context.
        return CheckAccess() ? action.Invoke() : await RunAsync(action).ConfigureAwait(false);
    }

    public Task<TResult> TryRunSync<TResult>(Func<Task<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke() : RunAsync(action);
    }

    public Task<TResult> TryRunSync<TResult>(Func<ValueTask<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke().AsTask() : RunAsync(action);
    }

    /// <summary>
    /// The key only matters on the queued branch; when CheckAccess is true, the work runs inline
    /// and the priority is ignored.
    /// </summary>
    public async Task TryRunSync(TPriority key, ICoreTask task)
    {
        if (task is null) throw new ArgumentNullException(nameof(task));
        if (CheckAccess()) task.Run();
        else await RunAsync(key, task).ConfigureAwait(false);
    }

    public async Task TryRunSync(TPriority key, Action action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        if (CheckAccess()) action.Invoke();
        else await RunAsync(key, action).ConfigureAwait(false);
    }

    public Task TryRunSync(TPriority key, Func<Task> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke() : RunAsync(key, action);
    }

    public Task TryRunSync(TPriority key, Func<ValueTask> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke().AsTask() : RunAsync(key, action);
    }

    /// <summary>
    /// Same shape as the keyless Func&lt;TResult&gt; overload: inline result when on the owning
    /// thread, otherwise awaited from RunAsync with the key.
    /// </summary>
    public async Task<TResult> TryRunSync<TResult>(TPriority key, Func<TResult> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke() : await RunAsync(key, action).ConfigureAwait(false);
    }

    public Task<TResult> TryRunSync<TResult>(TPriority key, Func<Task<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke() : RunAsync(key, action);
    }

    public Task<TResult> TryRunSync<TResult>(TPriority key, Func<ValueTask<TResult>> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        return CheckAccess() ? action.Invoke().AsTask() : RunAsync(key, action);
    }

    #endregion

    #region Helper Types

    /// <summary>
    /// Implements all four enqueue interfaces explicitly, so its methods are reachable only through
    /// those interfaces, and being private and nested keeps EnqueueInternal out of reach of outside
    /// callers.
    /// </summary>
    private sealed class EnqueueRelay : ICoreEnqueueOne<ICoreTask>, ICoreEnqueueOne<TPriority, ICoreTask>, ICoreEnqueue<ICoreTask>, ICoreEnqueue<TPriority, ICoreTask>
    {
        private readonly CoreDispatcher<TPriority> _owner;
        internal EnqueueRelay(CoreDispatcher<TPriority> owner) => _owner = owner;

        /// <summary>
        /// DefaultPriority is read when the relay forwards the item, not when the public Enqueue
        /// call was made.
        /// </summary>
        void ICoreEnqueueOne<ICoreTask>.Enqueue(ICoreTask item) => _owner.EnqueueInternal(_owner.DefaultPriority, item);
        void ICoreEnqueueOne<TPriority, ICoreTask>.Enqueue(TPriority key, ICoreTask item) => _owner.EnqueueInternal(key, item);
        /// <summary>
        /// The collection is forwarded as is; whether it is enumerated once or stored is up to the
        /// subclass's EnqueueInternal.
        /// </summary>
        void ICoreEnqueue<ICoreTask>.Enqueue(IEnumerable<ICoreTask> items) => _owner.EnqueueInternal(_owner.DefaultPriority, items);
        void ICoreEnqueue<TPriority, ICoreTask>.Enqueue(TPriority key, IEnumerable<ICoreTask> items) => _owner.EnqueueInternal(key, items);
    }

    #endregion
}
