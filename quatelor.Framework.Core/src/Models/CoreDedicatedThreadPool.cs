/*
 * Runs queued tasks on its own threads, obtained from a thread factory, and keeps their number
 * between a minimum and a maximum. The base pool reports newly queued tasks through Signal, which,
 * under the lifetime lock, adds them to a pending estimate, starts threads through
 * StartRequiredThreads and wakes sleeping threads. Each thread executes Run, which pulls tasks
 * with TryGetNextTask, sleeps on a manual-reset event when idle, and exits when the pool is
 * disposing, when there are more threads than the maximum, or when it has idled above the minimum
 * for ThreadAutoDisposeDelay. The running and waiting counts are kept under the lock, and the
 * lifetime event is set once both reach zero; SecureDispose waits on that event before releasing
 * its handles.
 */
using System;
using System.Diagnostics;
using System.Threading;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

public sealed class CoreDedicatedThreadPool : CoreThreadPool, ICoreDedicatedThreadPool
{
    /// <summary>
    /// Caps each idle sleep so a thread rechecks disposal, the maximum count and its idle time at
    /// least once a second, even without a signal.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const int ThreadSleepDurationInMilliseconds = 1000;

    private readonly ICoreThreadFactoryBase _threadFactory;
    private readonly ICoreSystemTimeProvider _systemTimeProvider;
    private readonly CoreExclusiveLockSlim _threadLifetimeLock;
    /// <summary>
    /// Set by Signal and by disposal to wake idle threads; a thread resets it under the lock just
    /// before it sleeps.
    /// </summary>
    private readonly ManualResetEventSlim _threadSleepWaitHandle;
    /// <summary>
    /// Starts set because no threads exist; it is reset whenever a thread is started and set again
    /// when the last thread ends.
    /// </summary>
    private readonly ManualResetEvent _instanceLifetimeWaitHandle;
    /// <summary>
    /// A single task instance, enqueued to the thread factory once for every thread started.
    /// </summary>
    private readonly ICoreTask _runTask;


    /// <summary>
    /// 0 means live, 1 disposing and 2 disposed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile int _instanceStateFlag;

    private int _threadCountMin;
    private int _threadCountMax;
    /// <summary>
    /// Threads free to take work: newly started threads that have not yet reached their first loop
    /// pass, plus threads that found the queue empty.
    /// </summary>
    private int _numberOfThreadsWaiting;
    private int _numberOfThreadsRunning;
    /// <summary>
    /// Estimate of queued tasks not yet taken; it is reset to 0 whenever a thread finds the queue
    /// empty.
    /// </summary>
    private int _numberOfEnqueuedTasks;
    /// <summary>
    /// Time of the last thread exit; an idle thread retires only if ThreadAutoDisposeDelay has
    /// passed since then, so with a 10 s delay, surplus threads leave at most one every 10 s.
    /// </summary>
    private CoreTimeStamp _timeLastThreadEnd;

    public bool IsDisposed => _instanceStateFlag == 2;
    public bool IsDisposing => _instanceStateFlag == 1;
    public ThreadPriority ThreadPriority { get; }
    public string ThreadNamePrefix => _threadFactory.ThreadNamePrefix;
    public TimeSpan ThreadAutoDisposeDelay { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int ThreadCountMin
    {
        get
        {
            _threadLifetimeLock.EnterLock();
            try
            {
                return _threadCountMin;
            }
            finally
            {
                _threadLifetimeLock.ExitLock();
            }
        }
        set
        {
            // Raising the minimum also raises the maximum when needed and starts threads at once:
            // with min 2 and max 4, setting 6 makes both 6.
            if (value < 1)
            {
                throw new CoreArgumentValueTooLowException(nameof(value), value, 1);
            }

            _threadLifetimeLock.EnterLock();
            try
            {
                _threadCountMin = value;
                _threadCountMax = Math.Max(_threadCountMin, _threadCountMax);
                StartRequiredThreads();
            }
            finally
            {
                _threadLifetimeLock.ExitLock();
            }
            _threadCountMin = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int ThreadCountMax
    {
        get
        {
            _threadLifetimeLock.EnterLock();
            try
            {
                return _threadCountMax;
            }
            finally
            {
                _threadLifetimeLock.ExitLock();
            }
        }
        set
        {
            // Lowering the maximum also lowers the minimum; surplus threads are not stopped here
            // but exit on their next loop pass, when the running count exceeds the maximum.
            if (value < 1)
            {
                throw new CoreArgumentValueTooLowException(nameof(value), value, 1);
            }

            _threadLifetimeLock.EnterLock();
            try
            {
                _threadCountMax = value;
                _threadCountMin = Math.Min(_threadCountMin, _threadCountMax);
                StartRequiredThreads();
            }
            finally
            {
                _threadLifetimeLock.ExitLock();
            }
        }
    }

    public CoreDedicatedThreadPool(
        ICoreTaskFactory taskFactory,
        ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
        ICoreLockFactory lockFactory,
        ICoreCollectionFactory collectionFactory,
        ICoreThreadFactoryBase threadFactory,
        ICoreSystemTimeProvider systemTimeProvider,
        NCObject? owner = null,
        eCorePriority5 defaultPriority = default,
        int? initialCapacityPerPriority = null,
        ThreadPriority threadPriority = ThreadPriority.Normal,
        int threadCountMin = default,
        int threadCountMax = default,
        TimeSpan? threadAutoDisposeDelay = null)
        : base(
            taskFactory,
            isThreadPoolThreadTracker,
            lockFactory,
            collectionFactory,
            owner,
            defaultPriority,
            initialCapacityPerPriority)
    {
        if (threadFactory == null)
        {
            throw new ArgumentNullException(nameof(threadFactory));
        }
        if (systemTimeProvider == null)
        {
            throw new ArgumentNullException(nameof(systemTimeProvider));
        }
        if (threadCountMin < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(threadCountMin), threadCountMin, 0);
        }
        if (threadCountMax < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(threadCountMax), threadCountMax, 0);
        }
        if (threadCountMin != 0 && threadCountMax != 0 && threadCountMax < threadCountMin)
        {
            throw new CoreArgumentValueTooHighException(nameof(threadCountMin), threadCountMin, threadCountMax);
        }
        // A zero count means a default is chosen. On 8 processors with both counts at 0, max
        // becomes 8 and min becomes Max(1, Round(0.8)) = 1; on 16 processors min becomes 2; with
        // min 12 and max 0 on 8 processors, max is raised to 12.
        if (threadCountMax == 0)
        {
            threadCountMax = Environment.ProcessorCount;
            if (threadCountMin != 0 && threadCountMin > threadCountMax)
            {
                threadCountMax = threadCountMin;
            }
        }
        if (threadCountMin == 0)
        {
            threadCountMin = Math.Min(
                Math.Max(1, (int)Math.Round(Environment.ProcessorCount / 10d)),
                threadCountMax);
        }

        _threadFactory = threadFactory;
        _systemTimeProvider = systemTimeProvider;
        _threadLifetimeLock = lockFactory.CreateExclusiveLock();
        _threadSleepWaitHandle = new ManualResetEventSlim(false);
        _instanceLifetimeWaitHandle = new ManualResetEvent(true);
        _runTask = taskFactory.CreateTask(Run);

        _threadCountMin = threadCountMin;
        _threadCountMax = threadCountMax;
        _numberOfThreadsWaiting = 0;
        _numberOfThreadsRunning = 0;
        _timeLastThreadEnd = _systemTimeProvider.GetCurrentTimeStamp();
        ThreadPriority = threadPriority;
        ThreadAutoDisposeDelay = threadAutoDisposeDelay ?? TimeSpan.FromSeconds(10);
    }

    ~CoreDedicatedThreadPool()
    {
        try
        {
            TryDispose();
        }
        catch
        {
            // do not throw an exception in the finalizer
        }
    }

    /// <summary>
    /// Unlike TryDispose, which returns false, this throws when disposal already ran or is running;
    /// either way the state ends at 2 even if SecureDispose throws.
    /// </summary>
    public void Dispose()
    {
        switch (Interlocked.CompareExchange(ref _instanceStateFlag, 1, 0))
        {
            case 2:
                throw new ObjectDisposedException(GetType().ToString());

            case 1:
                throw new CoreObjectDisposingException(GetType());

            case 0:
                try
                {
                    SecureDispose();
                }
                finally
                {
                    Interlocked.Exchange(ref _instanceStateFlag, 2);
                    GC.SuppressFinalize(this);
                }

                break;
        }
    }

    public bool TryDispose()
    {
        if (Interlocked.CompareExchange(ref _instanceStateFlag, 1, 0) != 0)
        {
            return false;
        }

        try
        {
            SecureDispose();
        }
        finally
        {
            Interlocked.Exchange(ref _instanceStateFlag, 2);
            GC.SuppressFinalize(this);
        }

        return true;
    }

    /// <summary>
    /// The state is already 1 here, so StartRequiredThreads starts no new threads. Setting the
    /// sleep event under the lock wakes idle threads, which then see the state and exit; WaitOne
    /// blocks until the last thread has ended, and only then are the handles disposed.
    /// </summary>
    private void SecureDispose()
    {
        _threadLifetimeLock.EnterLock();
        try
        {
            _threadSleepWaitHandle.Set();
        }
        finally
        {
            _threadLifetimeLock.ExitLock();
        }

        _instanceLifetimeWaitHandle.WaitOne();
        _threadSleepWaitHandle.Dispose();
        _instanceLifetimeWaitHandle.Dispose();
    }

    public bool IsDisposedOrDisposing()
    {
        return _instanceStateFlag != 0;
    }

    public bool IsNotDisposedOrDisposing()
    {
        return _instanceStateFlag == 0;
    }

    public Exception? TestNotDisposed()
    {
        return CoreDisposableHelper.TestNotDisposed(this, IsDisposing, IsDisposed);
    }

    protected override void Signal(
        int numberOfEnqueuedTasks)
    {
        _threadLifetimeLock.EnterLock();
        try
        {
            _numberOfEnqueuedTasks += numberOfEnqueuedTasks;
            // Waking sleepers after starting threads lets idle threads take the new work too.
            StartRequiredThreads();
            _threadSleepWaitHandle.Set();
        }
        finally
        {
            _threadLifetimeLock.ExitLock();
        }
    }

    private void StartRequiredThreads()
    {
        // Threads to start = Min(room below max, Max(shortfall below min, pending tasks not
        // covered by waiting threads)). With min 1, max 4, 1 running, 0 waiting and 3 pending:
        // Min(3, Max(0, 3)) = 3. With 2 threads waiting the result is Min(3, Max(0, 1)) = 1. A
        // result of zero or less starts none.
        var requiredThreads = Math.Min(
            _threadCountMax - _numberOfThreadsRunning,
            Math.Max(
                _threadCountMin - _numberOfThreadsRunning,
                _numberOfEnqueuedTasks - _numberOfThreadsWaiting));

        while (requiredThreads > 0 && _instanceStateFlag == 0)
        {
            try
            {
                // The counters change only after Enqueue succeeds; a failing Enqueue stops thread
                // creation without throwing. A new thread counts as waiting until its first loop
                // pass.
                _threadFactory.Enqueue(ThreadPriority, _runTask);
                _numberOfThreadsRunning++;
                _numberOfThreadsWaiting++;
                _instanceLifetimeWaitHandle.Reset();
                requiredThreads--;
            }
            catch
            {
                break;
            }
        }
    }

    private void Run()
    {
        // Tells the outer catch whether it must still lower the running count; every path that has
        // already done so clears it.
        var decrementNumberOfThreadsWaitingOnTermination = true;
        try
        {
            EnterIsThreadPoolThread();
            try
            {
                // Removes this thread from the waiting count on its first pass and again after
                // each sleep, balancing the increments in StartRequiredThreads and the idle path
                // below.
                var decrementNumberOfThreadsWaitingOnThreadRun = true;

                while (true)
                {
                    _threadLifetimeLock.EnterLock();
                    ICoreTask nextTask;
                    try
                    {
                        if (decrementNumberOfThreadsWaitingOnThreadRun)
                        {
                            _numberOfThreadsWaiting--;
                            decrementNumberOfThreadsWaitingOnThreadRun = false;
                        }

                        // The thread exits when the pool is disposing or there are more threads
                        // than the maximum; the last thread out sets the lifetime event that
                        // disposal waits for.
                        if (_instanceStateFlag != 0
                            || _numberOfThreadsRunning > _threadCountMax)
                        {
                            _numberOfThreadsRunning--;
                            _timeLastThreadEnd = _systemTimeProvider.GetCurrentTimeStamp();
                            decrementNumberOfThreadsWaitingOnTermination = false;
                            if (_numberOfThreadsRunning == 0 && _numberOfThreadsWaiting == 0)
                            {
                                _instanceLifetimeWaitHandle.Set();
                            }

                            break;
                        }

                        if (!TryGetNextTask(out nextTask))
                        {
                            _numberOfEnqueuedTasks = 0;
                            // Only threads above the minimum may retire, and only once the
                            // auto-dispose delay has passed since the last exit.
                            if (_numberOfThreadsRunning > _threadCountMin)
                            {
                                var currentTimeStamp = _systemTimeProvider.GetCurrentTimeStamp();
                                if (_systemTimeProvider.Subtract(currentTimeStamp, _timeLastThreadEnd) >= ThreadAutoDisposeDelay)
                                {
                                    _numberOfThreadsRunning--;
                                    _timeLastThreadEnd = currentTimeStamp;
                                    decrementNumberOfThreadsWaitingOnTermination = false;
                                    break;
                                }
                            }

                            _numberOfThreadsWaiting++;
                            // The reset happens under the lock, so a Signal that arrives
                            // afterwards sets the event again and the coming wait returns at once
                            // rather than missing the wakeup.
                            _threadSleepWaitHandle.Reset();
                            decrementNumberOfThreadsWaitingOnThreadRun = true;
                        }

                        _numberOfEnqueuedTasks--;
                    }
                    finally
                    {
                        _threadLifetimeLock.ExitLock();
                    }

                    if (decrementNumberOfThreadsWaitingOnThreadRun)
                    {
                        // Sleeps until signalled or for at most a second, then rechecks everything
                        // on the next loop pass.
                        _threadSleepWaitHandle.Wait(ThreadSleepDurationInMilliseconds);
                    }
                    else
                    {
                        try
                        {
                            // Most task exceptions are swallowed; thread interruption or abort
                            // ends this thread after ReleaseThread has lowered the running count.
                            nextTask.Run();
                        }
                        catch (ThreadInterruptedException)
                        {
                            ReleaseThread();
                            decrementNumberOfThreadsWaitingOnTermination = false;
                            break;
                        }
                        catch (ThreadAbortException)
                        {
                            ReleaseThread();
                            decrementNumberOfThreadsWaitingOnTermination = false;
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            finally
            {
                ExitIsThreadPoolThread();
            }
        }
        catch
        {
            // Reached on unexpected failures, such as one from EnterIsThreadPoolThread; the
            // running count is lowered only if no other path has already done so.
            if (decrementNumberOfThreadsWaitingOnTermination)
            {
                _threadLifetimeLock.EnterLock();
                try
                {
                    _numberOfThreadsRunning--;
                    if (_numberOfThreadsRunning == 0 && _numberOfThreadsWaiting == 0)
                    {
                        _instanceLifetimeWaitHandle.Set();
                    }
                }
                finally
                {
                    _threadLifetimeLock.ExitLock();
                }
            }
        }
    }

    /// <summary>
    /// Lowers the running count under the lock and sets the lifetime event when no thread is
    /// running or waiting, so disposal can finish.
    /// </summary>
    private void ReleaseThread()
    {
        _threadLifetimeLock.EnterLock();
        try
        {
            _numberOfThreadsRunning--;
            if (_numberOfThreadsRunning == 0 && _numberOfThreadsWaiting == 0)
            {
                _instanceLifetimeWaitHandle.Set();
            }
        }
        finally
        {
            _threadLifetimeLock.ExitLock();
        }
    }
}
