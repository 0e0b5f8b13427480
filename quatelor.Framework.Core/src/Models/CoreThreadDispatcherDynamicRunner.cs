/*
 * Runs a dispatcher adapter's tasks on thread-pool threads through one reusable run task. Signal
 * adds to a pending count under `_lock` and queues that task only when it is not already queued or
 * running. RunNextTask then takes tasks from the adapter until none are left or a deadline passes,
 * and afterwards queues itself again so that other pool work can run in between.
 * `_runTaskSignalled` and `_numberOfEnqueuedTasks` are shared under `_lock` and are cleared
 * together whenever the run task stops queueing itself. `Adapter` must be assigned before the run
 * task first executes.
 */
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models {

    internal sealed class CoreThreadDispatcherDynamicRunner :
        CoreThreadDispatcherRunner {

        #region Fields

        private readonly ICoreEnqueueOne<ICoreTask> _threadPool;
        private readonly ICoreSystemTimeProvider _systemTimeProvider;
        private readonly CoreExclusiveLockSlim _lock;
        private readonly ICoreTask _runTask;
        /// <summary>
        /// True from the moment Signal queues `_runTask` until a run decides not to queue itself
        /// again, so at most one copy is ever pending in the pool.
        /// </summary>
        private bool _runTaskSignalled;
        /// <summary>
        /// Goes down by one for each task taken and is reset to zero on every stop, so a value of
        /// zero or less counts as no work left.
        /// </summary>
        private int _numberOfEnqueuedTasks;

        #endregion Fields

        internal CoreThreadDispatcherDynamicRunner(ICoreLockFactory lockFactory, ICoreTaskFactory taskFactory,
            ICoreEnqueueOne<ICoreTask> threadPool, ICoreSystemTimeProvider systemTimeProvider) {

            _threadPool = threadPool;
            _systemTimeProvider = systemTimeProvider;
            _lock = lockFactory.CreateExclusiveLock();
            // The same task instance is queued every time, so no task is created per signal.
            _runTask = taskFactory.CreateTask(RunNextTask);
        }

        public override void Signal(int numberOfEnqueuedTasks) {
            _lock.EnterLock();
            try {
                // The count is added even when a run is already active, so that run sees the new
                // work before it decides whether to stop.
                _numberOfEnqueuedTasks += numberOfEnqueuedTasks;
                if (_runTaskSignalled) {
                    return;
                }
                _runTaskSignalled = true;
            }
            finally {
                _lock.ExitLock();
            }
            try {
                // Queueing happens outside the lock; if it throws, the flag is cleared so that a
                // later Signal tries again.
                _threadPool.Enqueue(_runTask);
            }
            catch {
                _runTaskSignalled = false;
                throw;
            }
        }

        private void RunNextTask() {
            var adapter = Adapter;
            // Deadline for this run; the loop compares later timestamps against it.
            var now = _systemTimeProvider.GetCurrentTimeStamp(TimeSpan.FromMilliseconds(40.0));
            var doReenqueue = true;
            // The first task of each run executes whatever the clock says, so each time the task
            // is queued it runs at least one task.
            var isFirstTaskOnThread = true;
            adapter.EnterDispatcherThread();
            try {
                while (true) {
                    _lock.EnterLock();
                    ICoreTask? task;
                    try {
                        if (!isFirstTaskOnThread) {
                            // Once the deadline has passed, the run returns with `doReenqueue`
                            // still true if counted work remains, which hands the thread back to
                            // the pool before continuing; with none counted it stops for good.
                            if (_systemTimeProvider.GetCurrentTimeStamp() >= now) {
                                if (_numberOfEnqueuedTasks <= 0) {
                                    _runTaskSignalled = false;
                                    _numberOfEnqueuedTasks = 0;
                                    doReenqueue = false;
                                }
                                return;
                            }
                        }
                        // When the adapter has no task, the runner goes idle, and the next Signal
                        // queues it again.
                        if (!adapter.TryGetNextTask(out task)) {
                            _runTaskSignalled = false;
                            _numberOfEnqueuedTasks = 0;
                            doReenqueue = false;
                            return;
                        }
                        _numberOfEnqueuedTasks--;
                    }
                    finally {
                        _lock.ExitLock();
                    }
                    try {
                        // The task runs outside the lock so that Signal is not blocked meanwhile;
                        // ordinary exceptions are swallowed and the loop goes on.
                        task.Run();
                    }
                    catch (ThreadInterruptedException) {
                        // On interrupt or abort, ReleaseThread decides whether the finally still
                        // queues the run again, and the exception is then rethrown.
                        ReleaseThread(ref doReenqueue);
                        throw;
                    }
                    catch (ThreadAbortException) {
                        ReleaseThread(ref doReenqueue);
                        throw;
                    }
                    catch {
                    }
                    isFirstTaskOnThread = false;
                }
            }
            finally {
                adapter.ExitDispatcherThread();
                // Requeues only when the run stopped for the deadline or on interrupt/abort with
                // counted work remaining.
                if (doReenqueue) {
                    _threadPool.Enqueue(_runTask);
                }
            }
        }

        /// <summary>
        /// Leaves `doReenqueue` unchanged while counted work remains; otherwise it clears the
        /// shared state as a normal stop does.
        /// </summary>
        private void ReleaseThread(ref bool doReenqueue) {
            _lock.EnterLock();
            try {
                if (_numberOfEnqueuedTasks > 0) {
                    return;
                }
                _runTaskSignalled = false;
                _numberOfEnqueuedTasks = 0;
                doReenqueue = false;
            }
            finally {
                _lock.ExitLock();
            }
        }
    }
}
