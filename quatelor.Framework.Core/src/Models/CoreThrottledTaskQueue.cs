/*
 * Priority task queue that runs its tasks on another pool while limiting how many run at once.
 * Signal records newly enqueued tasks. When no trigger is in progress, the limit allows it and
 * work is pending, the caller becomes the single trigger and posts copies of `_runNextTask` to the
 * base pool until the limit or the pending count is reached. Each posted copy takes one task from
 * this queue and runs it, and DecrementNumberOfRunningTasks then frees its slot and may start a
 * new trigger. Counters and the trigger flag change only under the write lock, while posting to
 * the base pool happens outside it.
 */
using System.Runtime.ExceptionServices;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models {

    public sealed class CoreThrottledTaskQueue :
        CoreTaskQueueBase,
        ICoreThrottledTaskQueue {

        #region Fields

        private readonly ICoreEnqueueOne<ICoreTask> _baseThreadPool;
        private readonly ReaderWriterLockSlim _lock;
        private readonly ICoreTask _runNextTask;
        /// <summary>
        /// Tasks signalled but not yet covered by a run posted to the base pool.
        /// </summary>
        private int _numberOfEnqueuedTasks;
        /// <summary>
        /// Ensures that only one thread at a time runs the trigger loop.
        /// </summary>
        private bool _isTriggeringBaseThreadPool;
        /// <summary>
        /// Zero means no limit on parallel runs.
        /// </summary>
        private int _maxNumberOfParallelTasks;
        /// <summary>
        /// Runs posted to the base pool that have not finished yet, including ones reserved whose
        /// posting is still under way.
        /// </summary>
        private int _currentNumberOfParallelTasks;

        #endregion Fields

        #region CurrentNumberOfParallelTasks

        public int CurrentNumberOfParallelTasks {
            get {
                _lock.EnterReadLock();
                try {
                    return _currentNumberOfParallelTasks;
                }
                finally {
                    _lock.ExitReadLock();
                }
            }
        }

        #endregion CurrentNumberOfParallelTasks

        #region MaxNumberOfParallelTasks

        public int MaxNumberOfParallelTasks {
            get {
                _lock.EnterReadLock();
                try {
                    return _maxNumberOfParallelTasks;
                }
                finally {
                    _lock.ExitReadLock();
                }
            }
            set {
                if (value < 0) {
                    throw new CoreArgumentValueTooLowException(nameof(value), value, 0);
                }
                _lock.EnterWriteLock();
                try {
                    _maxNumberOfParallelTasks = value;
                    // Raising the limit can start more runs at once; lowering it does not stop
                    // runs that are already going.
                    if (!TryEnterTriggerBaseThreadPool()) {
                        return;
                    }
                }
                finally {
                    _lock.ExitWriteLock();
                }
                // Called after the lock is released because the trigger takes the lock itself, and
                // the lock does not allow recursion.
                TriggerBaseThreadPool();
            }
        }

        #endregion MaxNumberOfParallelTasks

        #region Constructors

        public CoreThrottledTaskQueue(ICoreEnqueueOne<ICoreTask> baseThreadPool,
            ICoreTaskFactory taskFactory, ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
            ICoreLockFactory lockFactory, ICoreCollectionFactory collectionFactory,
            NCObject? source = null, eCorePriority5 defaultPriority = eCorePriority5.Medium,
            int? initialCapacityPerPriority = null, int maxNumberOfParallelTasks = 1)
            : base(taskFactory, isThreadPoolThreadTracker,
                   lockFactory, collectionFactory,
                   source, defaultPriority, initialCapacityPerPriority) {

            if (baseThreadPool is null) {
                throw new ArgumentNullException(nameof(baseThreadPool));
            }
            if (maxNumberOfParallelTasks < 0) {
                throw new CoreArgumentValueTooLowException(nameof(maxNumberOfParallelTasks), maxNumberOfParallelTasks, 0);
            }
            _baseThreadPool = baseThreadPool;
            // With NoRecursion, taking the lock again on the same thread throws, so every trigger
            // call is made after ExitWriteLock.
            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            // DecrementNumberOfRunningTasks is given to the factory as the fourth argument; it is
            // the method that frees a parallel slot and may start another trigger.
            _runNextTask = taskFactory.CreateTask(RunNextTask, null, null, DecrementNumberOfRunningTasks);
            _numberOfEnqueuedTasks = 0;
            _isTriggeringBaseThreadPool = false;
            _maxNumberOfParallelTasks = maxNumberOfParallelTasks;
            _currentNumberOfParallelTasks = 0;
        }

        /// <summary>
        /// The finalizer disposes the lock and swallows any error that this raises.
        /// </summary>
        ~CoreThrottledTaskQueue() {
            try {
                _lock.Dispose();
            }
            catch {
            }
        }

        #endregion Constructors

        protected override void Signal(int numberOfEnqueuedTasks) {
            _lock.EnterWriteLock();
            try {
                _numberOfEnqueuedTasks += numberOfEnqueuedTasks;
                if (!TryEnterTriggerBaseThreadPool()) {
                    return;
                }
            }
            finally {
                _lock.ExitWriteLock();
            }
            TriggerBaseThreadPool();
        }

        /// <summary>
        /// Claims the trigger flag only when no trigger is running, a slot is free (or the limit is
        /// zero), and tasks are pending; for example, with a limit of 2 and 2 running it returns
        /// false.
        /// </summary>
        private bool TryEnterTriggerBaseThreadPool() {
            if (_isTriggeringBaseThreadPool) {
                return false;
            }
            if (_maxNumberOfParallelTasks != 0) {
                if (_currentNumberOfParallelTasks >= _maxNumberOfParallelTasks) {
                    return false;
                }
            }
            if (_numberOfEnqueuedTasks == 0) {
                return false;
            }
            _isTriggeringBaseThreadPool = true;
            return true;
        }

        private void ExitTriggerBaseThreadPool() {
            _isTriggeringBaseThreadPool = false;
        }

        /// <summary>
        /// Each pass first settles the previous posting under the lock: a success removes one
        /// pending task, a failure gives back the reserved slot and stops. For example, with limit
        /// 2 and 3 pending, two passes post runs and the third finds 2 running and stops, leaving 1
        /// pending for the next freed slot.
        /// </summary>
        private void TriggerBaseThreadPool() {
            var doDecrementNumberOfParallelTasks = false;
            var decrement = 0;

            while (true) {
                _lock.EnterWriteLock();
                try {
                    _numberOfEnqueuedTasks -= decrement;
                    if (doDecrementNumberOfParallelTasks) {
                        _currentNumberOfParallelTasks--;
                        ExitTriggerBaseThreadPool();
                        break;
                    }
                    if (_maxNumberOfParallelTasks != 0) {
                        if (_currentNumberOfParallelTasks >= _maxNumberOfParallelTasks) {
                            ExitTriggerBaseThreadPool();
                            break;
                        }
                    }
                    if (_numberOfEnqueuedTasks == 0) {
                        ExitTriggerBaseThreadPool();
                        break;
                    }
                    (_currentNumberOfParallelTasks)++;
                    doDecrementNumberOfParallelTasks = true;
                    decrement = 0;
                }
                catch {
                    ExitTriggerBaseThreadPool();
                    throw;
                }
                finally {
                    _lock.ExitWriteLock();
                }
                try {
                    // A throwing post is swallowed; `doDecrementNumberOfParallelTasks` stays true
                    // and `decrement` stays 0, so the next pass undoes the reservation.
                    _baseThreadPool.Enqueue(_runNextTask);
                    doDecrementNumberOfParallelTasks = false;
                    decrement = 1;
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Takes one task under the write lock, and a run that finds none returns without doing
        /// anything.
        /// </summary>
        private void RunNextTask() {
            _lock.EnterWriteLock();
            ICoreTask? task;
            try {
                if (!TryGetNextTask(out task)) {
                    return;
                }
            }
            finally {
                _lock.ExitWriteLock();
            }
            try {
                // Marks the thread as a pool thread while the task runs; if marking fails, a
                // reusable task is recycled before the exception propagates.
                EnterIsThreadPoolThread();
            }
            catch {
                (task as ICoreReusable)?.Recycle();
                throw;
            }
            try {
                task.Run();
            }
            finally {
                ExitIsThreadPoolThread();
            }
        }

        /// <summary>
        /// Frees the slot of a finished run and, if work is still pending, restarts the trigger so
        /// it gets posted.
        /// </summary>
        private void DecrementNumberOfRunningTasks() {
            _lock.EnterWriteLock();
            try {
                _currentNumberOfParallelTasks--;
                if (!TryEnterTriggerBaseThreadPool()) {
                    return;
                }
            }
            finally {
                _lock.ExitWriteLock();
            }
            TriggerBaseThreadPool();
        }
    }
}
