/*
 * An abstract base for a prioritized task queue that hands every Enqueue and RunAsync call to a
 * task factory, along with the private EnqueueRelay and DecrementNumberOfRunningTasks as a
 * callback. The relay is the only code here that adds to the pending queue; it does so under _lock
 * and then calls the subclass's Signal with the number of tasks added. A subclass drains work
 * through TryGetNextTask, which moves one task from pending into the running count;
 * DecrementNumberOfRunningTasks lowers that count again. Each of these steps calls UpdateIsActive,
 * which switches between two wait handles so WaitForIdle and WaitForActivity can block on the
 * queue's state. EnterIsThreadPoolThread and ExitIsThreadPoolThread mark this queue's identity in
 * a shared tracker, and TryRunSync uses that mark to run work inline rather than queueing it.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace quatelor.Framework.Models;

public abstract class CoreTaskQueueBase : ICoreTaskQueue
{
    /// <summary>
    /// Pending tasks grouped by priority; every change to it happens while _lock is held.
    /// </summary>
    private readonly ICorePrioritizedQueue<eCorePriority5, ICoreTask> _pendingTasks;
    private readonly ICoreIsThreadPoolThreadTracker _isThreadPoolThreadTracker;
    /// <summary>
    /// A private object used only as this instance's key in _isThreadPoolThreadTracker, so several
    /// queues can share one tracker without confusing each other's marks.
    /// </summary>
    private readonly object _taskQueueIdentity;
    /// <summary>
    /// Receives every Enqueue and RunAsync request together with _enqueueRelay and
    /// DecrementNumberOfRunningTasks.
    /// </summary>
    private readonly ICoreTaskFactory _taskFactory;
    /// <summary>
    /// Guards _pendingTasks, _numberOfRunningTasks and the IsActive transition, so counts and wait
    /// handles change together.
    /// </summary>
    private readonly CoreExclusiveLockSlim _lock;
    /// <summary>
    /// One relay is created per queue and passed to the factory on every call.
    /// </summary>
    private readonly EnqueueRelay _enqueueRelay;
    /// <summary>
    /// Set while anything is pending or running; OnIsActiveChanged keeps it opposite to
    /// _idleStateWaitHandle.
    /// </summary>
    private readonly CoreWaitHandle _activeStateWaitHandle;
    /// <summary>
    /// Created with true where the active handle gets false, matching a new queue that has nothing
    /// pending or running.
    /// </summary>
    private readonly CoreWaitHandle _idleStateWaitHandle;
    /// <summary>
    /// Tasks taken by TryGetNextTask and not yet reported back through
    /// DecrementNumberOfRunningTasks; the two are its only writers after construction.
    /// </summary>
    private int _numberOfRunningTasks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isActive;
    /// <summary>
    /// Lazy, so the context is built on first read of SynchronizationContext and then reused.
    /// </summary>
    private readonly Lazy<CoreTaskQueueSynchronizationContext<CoreTaskQueueBase>> _synchronizationContext;

    private static void Wait(CoreWaitHandle waitHandle)
    {
        waitHandle.Wait();
    }

    private static bool Wait(CoreWaitHandle waitHandle, TimeSpan timeout)
    {
        return waitHandle.Wait(timeout);
    }

    private static async Task WaitAsync(CoreWaitHandle waitHandle)
    {
        await waitHandle.WaitAsync().ConfigureAwait(false);
    }

    private static async Task WaitAsync(CoreWaitHandle waitHandle, CancellationToken cancellationToken)
    {
        await waitHandle.WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    private static async Task<bool> WaitAsync(CoreWaitHandle waitHandle, TimeSpan timeout)
    {
        return await waitHandle.WaitAsync(timeout).ConfigureAwait(false);
    }

    private static async Task<bool> WaitAsync(CoreWaitHandle waitHandle, TimeSpan timeout, CancellationToken cancellationToken)
    {
        return await waitHandle.WaitAsync(timeout, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Pending capacity plus running tasks, read under one lock; for example, a pending capacity of
    /// 16 with 3 tasks running gives 19.
    /// </summary>
    public int Capacity
    {
        get
        {
            _lock.EnterLock();
            try
            {
                return _pendingTasks.Capacity + _numberOfRunningTasks;
            }

            finally
            {
                _lock.ExitLock();
            }
        }
    }

    /// <summary>
    /// Counts running tasks as well as pending ones; 2 pending and 3 running gives 5.
    /// </summary>
    public int Count
    {
        get
        {
            _lock.EnterLock();
            try
            {
                return _pendingTasks.Count + _numberOfRunningTasks;
            }

            finally
            {
                _lock.ExitLock();
            }
        }
    }

    /// <summary>
    /// True only when nothing is pending and nothing is running, the same test UpdateIsActive
    /// negates.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            _lock.EnterLock();
            try
            {
                return _pendingTasks.IsEmpty && _numberOfRunningTasks == 0;
            }

            finally
            {
                _lock.ExitLock();
            }
        }
    }

    /// <summary>
    /// Looks only at the pending queue, so running tasks never make the queue full.
    /// </summary>
    public bool IsFull
    {
        get
        {
            _lock.EnterLock();
            try
            {
                return _pendingTasks.IsFull;
            }

            finally
            {
                _lock.ExitLock();
            }
        }
    }

    /// <summary>
    /// Comes from the lambda the constructor handed to the prioritized queue.
    /// </summary>
    public eCorePriority5 DefaultPriority
    {
        get
        {
            return _pendingTasks.DefaultPriority;
        }
    }

    object ICoreDefaultPriority.DefaultPriority
    {
        get
        {
            return DefaultPriority;
        }
    }

    /// <summary>
    /// The first read creates a context bound to this queue; later reads return the same instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SynchronizationContext SynchronizationContext
    {
        get
        {
            return _synchronizationContext.Value;
        }
    }

    /// <summary>
    /// Write-only; the early return means the handles are touched only on a real change, not on
    /// every UpdateIsActive call.
    /// </summary>
    private bool IsActive
    {
        set
        {
            if (_isActive == value)
            {
                return;
            }

            _isActive = value;
            OnIsActiveChanged(value);
        }
    }

    /// <summary>
    /// All four factories are required; defaultPriority and initialCapacityPerPriority are passed
    /// through to the pending queue.
    /// </summary>
    protected CoreTaskQueueBase(
        ICoreTaskFactory taskFactory,
        ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
        ICoreLockFactory lockFactory,
        ICoreCollectionFactory collectionFactory,
        NCObject? separator = null,
        eCorePriority5 defaultPriority = eCorePriority5.Medium,
        int? initialCapacityPerPriority = null)
    {
        if (taskFactory == null)
        {
            throw new ArgumentNullException(nameof(taskFactory));
        }

        if (isThreadPoolThreadTracker == null)
        {
            throw new ArgumentNullException(nameof(isThreadPoolThreadTracker));
        }

        if (lockFactory == null)
        {
            throw new ArgumentNullException(nameof(lockFactory));
        }

        if (collectionFactory == null)
        {
            throw new ArgumentNullException(nameof(collectionFactory));
        }

        // The method group is wrapped in a Lazy here, so no context object exists until something
        // asks for it.
        _synchronizationContext = new(CreateSynchronizationContext);
        _lock = lockFactory.CreateExclusiveLock();
        // Both handles come from the same lock factory; only the second argument differs between
        // them.
        _activeStateWaitHandle = lockFactory.CreateWaitHandle(null, false, eCoreTriState.False, eCoreTriState.UseDefault);
        _idleStateWaitHandle = lockFactory.CreateWaitHandle(null, true, eCoreTriState.False, eCoreTriState.UseDefault);
        _taskQueueIdentity = new();
        _enqueueRelay = new(this);
        _taskFactory = taskFactory;
        _isThreadPoolThreadTracker = isThreadPoolThreadTracker;
        // The default-priority lambda captures the constructor argument, so the queue's
        // DefaultPriority stays fixed for its lifetime.
        _pendingTasks = collectionFactory.CreatePrioritizedQueue<eCorePriority5, ICoreTask>(null, eCoreTriState.False, initialCapacityPerPriority, () => defaultPriority);
        _numberOfRunningTasks = 0;
    }

    /// <summary>
    /// Always runs under _lock, because every caller of the IsActive setter holds it. Each branch
    /// resets the handle for the old state before setting the new one, so both handles are never
    /// set together.
    /// </summary>
    private void OnIsActiveChanged(bool newValue)
    {
        if (newValue)
        {
            _idleStateWaitHandle.Reset();
            _activeStateWaitHandle.Set();
        }

        else
        {
            _activeStateWaitHandle.Reset();
            _idleStateWaitHandle.Set();
        }
    }

    /// <summary>
    /// Called after _lock is released, and only when at least one task was actually added, with
    /// that count.
    /// </summary>
    protected abstract void Signal(int numberOfEnqueuedTasks);

    /// <summary>
    /// Asks the shared tracker whether this queue's identity is currently entered, as marked by
    /// EnterIsThreadPoolThread.
    /// </summary>
    public bool IsThreadPoolThread()
    {
        return _isThreadPoolThreadTracker.Contains(_taskQueueIdentity);
    }

    /// <summary>
    /// Forwards to the pending queue under the lock and returns whatever count it reports.
    /// </summary>
    public int IncrementGeneration(long bubbleUpAge)
    {
        _lock.EnterLock();
        try
        {
            return _pendingTasks.IncrementGeneration(bubbleUpAge);
        }

        finally
        {
            _lock.ExitLock();
        }
    }

    public int IncrementGeneration()
    {
        _lock.EnterLock();
        try
        {
            return _pendingTasks.IncrementGeneration();
        }

        finally
        {
            _lock.ExitLock();
        }
    }

    /// <summary>
    /// Pending tasks that implement ICoreReusable are recycled before the queue drops them. Running
    /// tasks are untouched, so the queue stays active and not idle if any are still running.
    /// </summary>
    public void Clear()
    {
        _lock.EnterLock();
        try
        {
            _pendingTasks.ForEach(x => (x as ICoreReusable)?.Recycle());

            _pendingTasks.Clear();
            UpdateIsActive();
        }

        finally
        {
            _lock.ExitLock();
        }
    }

    /// <summary>
    /// Nothing is added to _pendingTasks here; the factory gets the items, the relay through which
    /// tasks come back, and the callback that lowers the running count.
    /// </summary>
    public void Enqueue(IEnumerable<ICoreTask> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(ICoreTask item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(IEnumerable<Action> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(Action item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(IEnumerable<Func<Task>> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(Func<Task> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(IEnumerable<Func<ValueTask>> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(Func<ValueTask> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    /// <summary>
    /// Same as the unkeyed overloads, but the priority key is passed on to the factory.
    /// </summary>
    public void Enqueue(eCorePriority5 key, IEnumerable<ICoreTask> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, ICoreTask item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, IEnumerable<Action> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, Action item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, IEnumerable<Func<Task>> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, Func<Task> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, IEnumerable<Func<ValueTask>> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public void Enqueue(eCorePriority5 key, Func<ValueTask> item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        _taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    /// <summary>
    /// Returns the task produced by the factory's EnqueueAsync; this class does not track it.
    /// </summary>
    public Task RunAsync(ICoreTask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }

        return _taskFactory.EnqueueAsync(task, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(Action action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(Func<Task> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(Func<ValueTask> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(Func<TResult> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(Func<Task<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(Func<ValueTask<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(eCorePriority5 key, ICoreTask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }

        return _taskFactory.EnqueueAsync(key, task, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(eCorePriority5 key, Action action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(eCorePriority5 key, Func<Task> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task RunAsync(eCorePriority5 key, Func<ValueTask> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(eCorePriority5 key, Func<TResult> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(eCorePriority5 key, Func<Task<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    public Task<TResult> RunAsync<TResult>(eCorePriority5 key, Func<ValueTask<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
    }

    /// <summary>
    /// On a thread marked for this queue, the task runs inline, skipping the pending queue and the
    /// running count. Because this method is async, an exception from task.Run lands in the
    /// returned Task.
    /// </summary>
    public async Task TryRunSync(ICoreTask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }

        if (IsThreadPoolThread())
        {
            task.Run();
        }

        else
        {
            await RunAsync(task).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Same branching as the ICoreTask overload; an exception from the inline action is captured in
    /// the returned Task.
    /// </summary>
    public async Task TryRunSync(Action action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        if (IsThreadPoolThread())
        {
            action.Invoke();
        }

        else
        {
            await RunAsync(action).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Not async, so an exception thrown synchronously by action on the inline path reaches the
    /// caller directly rather than inside a Task.
    /// </summary>
    public Task TryRunSync(Func<Task> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke() : RunAsync(action);
    }

    /// <summary>
    /// AsTask turns the delegate's ValueTask into a Task so both branches return the same type.
    /// </summary>
    public Task TryRunSync(Func<ValueTask> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke().AsTask() : RunAsync(action);
    }

    /// <summary>
    /// Async, so on the inline path the result is wrapped in a completed Task and any exception is
    /// stored in it.
    /// </summary>
    public async Task<TResult> TryRunSync<TResult>(Func<TResult> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke() : await RunAsync(action).ConfigureAwait(false);
    }

    public Task<TResult> TryRunSync<TResult>(Func<Task<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke() : RunAsync(action);
    }

    public Task<TResult> TryRunSync<TResult>(Func<ValueTask<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke().AsTask() : RunAsync(action);
    }

    /// <summary>
    /// On the inline path the key is ignored, because no queueing happens.
    /// </summary>
    public async Task TryRunSync(eCorePriority5 key, ICoreTask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }

        if (IsThreadPoolThread())
        {
            task.Run();
        }

        else
        {
            await RunAsync(key, task).ConfigureAwait(false);
        }
    }

    public async Task TryRunSync(eCorePriority5 key, Action action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        if (IsThreadPoolThread())
        {
            action.Invoke();
        }

        else
        {
            await RunAsync(key, action).ConfigureAwait(false);
        }
    }

    public Task TryRunSync(eCorePriority5 key, Func<Task> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        // The key matters only on the RunAsync branch.
        return IsThreadPoolThread() ? action.Invoke() : RunAsync(key, action);
    }

    public Task TryRunSync(eCorePriority5 key, Func<ValueTask> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke().AsTask() : RunAsync(key, action);
    }

    public async Task<TResult> TryRunSync<TResult>(eCorePriority5 key, Func<TResult> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke() : await RunAsync(key, action).ConfigureAwait(false);
    }

    public Task<TResult> TryRunSync<TResult>(eCorePriority5 key, Func<Task<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke() : RunAsync(key, action);
    }

    public Task<TResult> TryRunSync<TResult>(eCorePriority5 key, Func<ValueTask<TResult>> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        return IsThreadPoolThread() ? action.Invoke().AsTask() : RunAsync(key, action);
    }

    /// <summary>
    /// Blocks until the idle handle is set, which happens when the last pending and running work is
    /// gone; returns at once if the queue is already idle.
    /// </summary>
    public void WaitForIdle()
    {
        Wait(_idleStateWaitHandle);
    }

    /// <summary>
    /// Returns the handle's wait result for the given timeout.
    /// </summary>
    public bool WaitForIdle(TimeSpan timeout)
    {
        return Wait(_idleStateWaitHandle, timeout);
    }

    public Task WaitForIdleAsync()
    {
        return WaitAsync(_idleStateWaitHandle);
    }

    public Task WaitForIdleAsync(CancellationToken cancellationToken)
    {
        return WaitAsync(_idleStateWaitHandle, cancellationToken);
    }

    public Task<bool> WaitForIdleAsync(TimeSpan timeout)
    {
        return WaitAsync(_idleStateWaitHandle, timeout);
    }

    public Task<bool> WaitForIdleAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        return WaitAsync(_idleStateWaitHandle, timeout, cancellationToken);
    }

    /// <summary>
    /// Blocks until UpdateIsActive sees something pending or running.
    /// </summary>
    public void WaitForActivity()
    {
        Wait(_activeStateWaitHandle);
    }

    public bool WaitForActivity(TimeSpan timeout)
    {
        return Wait(_activeStateWaitHandle, timeout);
    }

    public Task WaitForActivityAsync()
    {
        return WaitAsync(_activeStateWaitHandle);
    }

    public Task WaitForActivityAsync(CancellationToken cancellationToken)
    {
        return WaitAsync(_activeStateWaitHandle, cancellationToken);
    }

    public Task<bool> WaitForActivityAsync(TimeSpan timeout)
    {
        return WaitAsync(_activeStateWaitHandle, timeout);
    }

    public Task<bool> WaitForActivityAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        return WaitAsync(_activeStateWaitHandle, timeout, cancellationToken);
    }

    /// <summary>
    /// Subclasses call this on a worker thread before running tasks, and ExitIsThreadPoolThread
    /// afterwards; between the two, TryRunSync on that thread runs work inline.
    /// </summary>
    protected void EnterIsThreadPoolThread()
    {
        _isThreadPoolThreadTracker.Enter(_taskQueueIdentity);
    }

    protected void ExitIsThreadPoolThread()
    {
        _isThreadPoolThreadTracker.Exit(_taskQueueIdentity);
    }

    /// <summary>
    /// Dequeue and increment share one lock, so Count and IsEmpty never see a task that is neither
    /// pending nor running. For example, 1 pending and 0 running becomes 0 and 1; IsActive stays
    /// true and neither handle changes.
    /// </summary>
    protected bool TryGetNextTask([MaybeNullWhen(false)] out ICoreTask task)
    {
        _lock.EnterLock();
        try
        {
            if (!_pendingTasks.Dequeue(out task))
            {
                return false;
            }

            IncrementNumberOfRunningTasks();
            UpdateIsActive();
            return true;
        }

        finally
        {
            _lock.ExitLock();
        }
    }

    /// <summary>
    /// Takes no lock of its own, so the caller must already hold _lock.
    /// </summary>
    private void IncrementNumberOfRunningTasks()
    {
        _numberOfRunningTasks++;
    }

    /// <summary>
    /// Handed to the factory with every request. With 0 pending and 1 running, this leaves 0
    /// running; UpdateIsActive then sets IsActive to false, which sets the idle handle.
    /// </summary>
    private void DecrementNumberOfRunningTasks()
    {
        _lock.EnterLock();
        try
        {
            _numberOfRunningTasks--;
            UpdateIsActive();
        }

        finally
        {
            _lock.ExitLock();
        }
    }

    private CoreTaskQueueSynchronizationContext<CoreTaskQueueBase> CreateSynchronizationContext()
    {
        return new(this);
    }

    /// <summary>
    /// Callers must hold _lock. Active means at least one task pending or running, the opposite of
    /// IsEmpty.
    /// </summary>
    private void UpdateIsActive()
    {
        IsActive = !_pendingTasks.IsEmpty || _numberOfRunningTasks != 0;
    }

    /// <summary>
    /// Given to the factory so tasks it produces enter this queue's pending list; it reaches the
    /// owner's private state directly.
    /// </summary>
    private sealed class EnqueueRelay : ICoreEnqueueOne<ICoreTask>, ICoreEnqueue<ICoreTask>, ICoreEnqueueOne<eCorePriority5, ICoreTask>, ICoreEnqueue<eCorePriority5, ICoreTask>
    {
        private readonly CoreTaskQueueBase _owner;

        internal EnqueueRelay(CoreTaskQueueBase owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Compares Count before and after the call to learn how many tasks the queue really
        /// accepted. If none were accepted, the return inside try still releases the lock and
        /// Signal is skipped. Signal runs after the lock is released, so a subclass's Signal never
        /// runs while holding _lock.
        /// </summary>
        public void Enqueue(ICoreTask item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            _owner._lock.EnterLock();
            int numberOfEnqueuedTasks;
            try
            {
                var oldCount = _owner._pendingTasks.Count;
                _owner._pendingTasks.Enqueue(item);
                numberOfEnqueuedTasks = _owner._pendingTasks.Count - oldCount;
                _owner.UpdateIsActive();
                if (numberOfEnqueuedTasks <= 0)
                {
                    return;
                }
            }

            finally
            {
                _owner._lock.ExitLock();
            }

            _owner.Signal(numberOfEnqueuedTasks);
        }

        /// <summary>
        /// A batch produces one Signal call for everything accepted; for example, oldCount 4 and a
        /// new count of 7 gives Signal(3).
        /// </summary>
        public void Enqueue(IEnumerable<ICoreTask> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            _owner._lock.EnterLock();
            int numberOfEnqueuedTasks;
            try
            {
                var oldCount = _owner._pendingTasks.Count;
                _owner._pendingTasks.Enqueue(items);
                numberOfEnqueuedTasks = _owner._pendingTasks.Count - oldCount;
                _owner.UpdateIsActive();
                if (numberOfEnqueuedTasks <= 0)
                {
                    return;
                }
            }

            finally
            {
                _owner._lock.ExitLock();
            }

            _owner.Signal(numberOfEnqueuedTasks);
        }

        /// <summary>
        /// Keyed form of the single-item path; the priority decides where in the queue the item is
        /// placed, and the count and Signal logic are the same.
        /// </summary>
        public void Enqueue(eCorePriority5 key, ICoreTask item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            _owner._lock.EnterLock();
            int numberOfEnqueuedTasks;
            try
            {
                var oldCount = _owner._pendingTasks.Count;
                _owner._pendingTasks.Enqueue(key, item);
                numberOfEnqueuedTasks = _owner._pendingTasks.Count - oldCount;
                _owner.UpdateIsActive();
                if (numberOfEnqueuedTasks <= 0)
                {
                    return;
                }
            }

            finally
            {
                _owner._lock.ExitLock();
            }

            _owner.Signal(numberOfEnqueuedTasks);
        }

        /// <summary>
        /// Keyed batch; all items go under the same priority key and one Signal call covers the
        /// whole difference.
        /// </summary>
        public void Enqueue(eCorePriority5 key, IEnumerable<ICoreTask> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            _owner._lock.EnterLock();
            int numberOfEnqueuedTasks;
            try
            {
                var oldCount = _owner._pendingTasks.Count;
                _owner._pendingTasks.Enqueue(key, items);
                numberOfEnqueuedTasks = _owner._pendingTasks.Count - oldCount;
                _owner.UpdateIsActive();
                if (numberOfEnqueuedTasks <= 0)
                {
                    return;
                }
            }

            finally
            {
                _owner._lock.ExitLock();
            }

            _owner.Signal(numberOfEnqueuedTasks);
        }
    }
}
