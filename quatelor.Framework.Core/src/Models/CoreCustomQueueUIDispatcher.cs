/*
 * Dispatches tasks from its own prioritized queue and leaves it to a derived class to decide how
 * the processing pass is triggered. Enqueue adds tasks under an exclusive lock and, when no signal
 * is outstanding, sets _dispatcherIsSignalled and calls the abstract SignalDispatcher outside the
 * lock. ProcessDispatcher, callable by the derived class, dequeues and runs tasks one at a time
 * until the queue is empty or the time budget is spent, and signals again if work remains. The
 * flag keeps at most one signal outstanding. A running-task counter is raised on dequeue and
 * lowered by the action from GetPostProcess, so Count includes tasks in flight.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

public abstract class CoreCustomQueueUIDispatcher : CoreUIDispatcher
{
    private readonly ICoreSystemTimeProvider _systemTimeProvider;
    private readonly CoreExclusiveLockSlim _lock;
    private readonly ICorePrioritizedQueue<eCoreDispatcherPriority, ICoreTask> _pendingTasks;
    /// <summary>
    /// Time budget for one ProcessDispatcher pass, measured from the start of that pass.
    /// </summary>
    private readonly TimeSpan _maxProcessDuration;

    /// <summary>
    /// Tasks dequeued whose post-process action has not yet run; changed only through Interlocked.
    /// </summary>
    private volatile int _numberOfRunningTasks;
    /// <summary>
    /// True from the moment a signal is requested until a pass finds the queue empty or signalling
    /// fails; it stops every Enqueue from calling SignalDispatcher again.
    /// </summary>
    private volatile bool _dispatcherIsSignalled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public sealed override int Count
    {
        get
        {
            _lock.EnterLock();
            try
            {
                // Read under the lock because ProcessDispatcher dequeues and increments the
                // running count inside the same lock, so a task moving from queue to running is
                // never missed or counted twice.
                return _pendingTasks.Count + _numberOfRunningTasks;
            }
            finally
            {
                _lock.ExitLock();
            }
        }
    }

    protected CoreCustomQueueUIDispatcher(
        ICoreTaskFactory taskFactory,
        ICoreTaskSchedulerBase taskScheduler,
        ICoreOwnerTokenFactory tokenFactory,
        ICoreDispatcherSignalFactory dispatcherSignalFactory,
        ICoreSystemTimeProvider systemTimeProvider,
        ICoreLockFactory lockFactory,
        ICoreCollectionFactory collectionFactory,
        TimeSpan maxProcessDuration)
        : base(taskFactory, taskScheduler, tokenFactory, dispatcherSignalFactory)
    {
        if (systemTimeProvider == null)
        {
            throw new ArgumentNullException(nameof(systemTimeProvider));
        }
        if (lockFactory == null)
        {
            throw new ArgumentNullException(nameof(lockFactory));
        }
        if (collectionFactory == null)
        {
            throw new ArgumentNullException(nameof(collectionFactory));
        }

        _systemTimeProvider = systemTimeProvider;
        _lock = lockFactory.CreateExclusiveLock();
        _pendingTasks = collectionFactory.CreatePrioritizedQueue<eCoreDispatcherPriority, ICoreTask>();
        _maxProcessDuration = maxProcessDuration;

        _numberOfRunningTasks = 0;
        _dispatcherIsSignalled = false;
    }

    /// <summary>
    /// Returning the decrement as the post-process action balances the increment that
    /// ProcessDispatcher makes when it dequeues a task.
    /// </summary>
    protected sealed override Action? GetPostProcess()
    {
        return DecrementNumberOfRunningTasks;
    }

    private void IncrementNumberOfRunningTasks()
    {
        Interlocked.Increment(ref _numberOfRunningTasks);
    }

    private void DecrementNumberOfRunningTasks()
    {
        Interlocked.Decrement(ref _numberOfRunningTasks);
    }

    protected abstract void SignalDispatcher();

    protected sealed override void EnqueueInternal(
        eCoreDispatcherPriority priority,
        ICoreTask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }
        // Priorities from Invalid through Send are accepted; Invalid is then dropped silently
        // without queuing.
        if (priority < eCoreDispatcherPriority.Invalid || priority > eCoreDispatcherPriority.Send)
        {
            throw new CoreArgumentOutOfRangeException(nameof(priority), priority);
        }
        if (priority == eCoreDispatcherPriority.Invalid)
        {
            return;
        }

        _lock.EnterLock();
        try
        {
            _pendingTasks.Enqueue(priority, task);

            if (_dispatcherIsSignalled || _pendingTasks.IsEmpty)
            {
                return;
            }
            _dispatcherIsSignalled = true;
        }
        finally
        {
            _lock.ExitLock();
        }

        // Signalling happens after the lock is released, so the derived class's signalling code
        // never runs while this lock is held.
        TrySignalDispatcher();
    }

    protected sealed override void EnqueueInternal(
        eCoreDispatcherPriority priority,
        IEnumerable<ICoreTask> tasks)
    {
        if (tasks == null)
        {
            throw new ArgumentNullException(nameof(tasks));
        }
        if (priority < eCoreDispatcherPriority.Invalid || priority > eCoreDispatcherPriority.Send)
        {
            throw new CoreArgumentOutOfRangeException(nameof(priority), priority);
        }
        if (priority == eCoreDispatcherPriority.Invalid)
        {
            return;
        }

        _lock.EnterLock();
        try
        {
            // The null filter is lazy and is evaluated by Enqueue while the lock is held.
            _pendingTasks.Enqueue(priority, tasks.Where(x => x != null));

            // An empty sequence, or one holding only nulls, can leave the queue empty, in which
            // case no signal is sent.
            if (_dispatcherIsSignalled || _pendingTasks.IsEmpty)
            {
                return;
            }
            _dispatcherIsSignalled = true;
        }
        finally
        {
            _lock.ExitLock();
        }

        TrySignalDispatcher();
    }

    /// <summary>
    /// If signalling fails, the flag is cleared so a later Enqueue tries again, and the exception
    /// goes back to the caller.
    /// </summary>
    private void TrySignalDispatcher()
    {
        try
        {
            SignalDispatcher();
        }
        catch
        {
            _lock.EnterLock();
            try
            {
                _dispatcherIsSignalled = false;
            }
            finally
            {
                _lock.ExitLock();
            }

            throw;
        }
    }

    protected void ProcessDispatcher()
    {
        var isFirstInvocation = true;
        // The deadline for this pass is derived from _maxProcessDuration and checked with
        // GetTimeUntil below.
        var processEndTime = _systemTimeProvider.GetCurrentTimeStamp(_maxProcessDuration);

        while (true)
        {
            var executeAnotherSignal = false;
            _lock.EnterLock();
            ICoreTask task;
            try
            {
                // The budget is checked only after the first task, so every pass runs at least one
                // task. With a 50 ms budget and 30 ms tasks, the first task runs, 20 ms remain so
                // a second runs, then the budget is gone and the pass stops.
                if (!isFirstInvocation
                    && _systemTimeProvider.GetTimeUntil(processEndTime) <= TimeSpan.Zero)
                {
                    if (_pendingTasks.IsEmpty)
                    {
                        _dispatcherIsSignalled = false;
                    }
                    else
                    {
                        // The flag stays true and a fresh signal is sent so the remaining tasks
                        // run in a new pass; meanwhile concurrent Enqueue calls do not signal as
                        // well.
                        executeAnotherSignal = true;
                    }
                    break;
                }

                // An empty queue ends the pass and clears the flag, so the next Enqueue signals
                // again.
                if (_pendingTasks.Dequeue(out task!) == false)
                {
                    _dispatcherIsSignalled = false;
                    break;
                }
                IncrementNumberOfRunningTasks();
                isFirstInvocation = false;
            }
            catch
            {
                // Any failure while dequeuing ends the pass and clears the flag so a later Enqueue
                // can restart processing.
                _dispatcherIsSignalled = false;
                break;
            }
            finally
            {
                _lock.ExitLock();
                if (executeAnotherSignal)
                {
                    // The re-signal happens after the lock is released, for the same reason as in
                    // Enqueue.
                    TrySignalDispatcher();
                }
            }

            try
            {
                task.Run();
            }
            catch
            {
                // A task's exception is swallowed so the remaining queued tasks still run in this
                // pass.
                continue;
            }
        }
    }
}
