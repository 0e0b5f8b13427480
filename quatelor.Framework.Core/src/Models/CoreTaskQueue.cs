/*
 * Runs tasks one at a time on top of another pool. Tasks queued here are held by the base class,
 * and a single run task is placed on the underlying pool; it runs one pending task and puts itself
 * back if more are counted. Signal and RunNextTask share a flag, which marks the run task as
 * queued or running, and a count of signalled tasks not yet taken. One exclusive lock guards both.
 * The second constructor wraps a priority-taking pool so that every hand-off uses one fixed
 * priority.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Is used for serializing tasks so that tasks from two different sources are not running at the same time as normal threadpool tasks do.
    /// </summary>
    public sealed class CoreTaskQueue
        : CoreTaskQueueBase
    {
        private readonly CoreExclusiveLockSlim _lock;
        private readonly ICoreEnqueueOne<ICoreTask> _baseThreadPool;
        private readonly ICoreTask _runTask;

        /// <summary>
        /// True while the run task is queued on the base pool or running; this keeps at most one
        /// copy of it outstanding, so queued tasks never run concurrently.
        /// </summary>
        private bool _runTaskSignalled;
        /// <summary>
        /// Tasks signalled but not yet taken by RunNextTask; after each task, RunNextTask uses it
        /// to decide whether to queue the run task again.
        /// </summary>
        private int _numberOfEnqueuedTasks;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public CoreTaskQueue(
            ICoreEnqueueOne<ICoreTask> baseThreadPool,
            ICoreTaskFactory taskFactory,
            ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
            ICoreLockFactory lockFactory,
            ICoreCollectionFactory collectionFactory,
            NCObject? nCObject = null,
            eCorePriority5 defaultPriority = eCorePriority5.Lowest,
            int? initialCapacityPerPriority = null
            ) :
            base(
                taskFactory,
                isThreadPoolThreadTracker,
                lockFactory,
                collectionFactory,
                nCObject,
                defaultPriority,
                initialCapacityPerPriority
                )
        {
            ArgumentNullException.ThrowIfNull(baseThreadPool, nameof(baseThreadPool));

            _lock = lockFactory.CreateExclusiveLock();
            _baseThreadPool = baseThreadPool;
            // Created once and reused for every hand-off to the base pool; the flag stops the same
            // instance from being queued twice at once.
            _runTask = taskFactory.CreateTask(
                this.RunNextTask,
                null,
                null,
                null
                );
            _runTaskSignalled = false;
            _numberOfEnqueuedTasks = 0;
        }

        /// <summary>
        /// Parameterized ctor.
        /// </summary>
        public CoreTaskQueue(
            eCorePriority5 priority,
            ICoreEnqueueOne<eCorePriority5, ICoreTask> baseThreadPool,
            ICoreTaskFactory taskFactory,
            ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
            ICoreLockFactory lockFactory,
            ICoreCollectionFactory collectionFactory,
            NCObject? nCObject = null,
            eCorePriority5 defaultPriority = eCorePriority5.Lowest,
            int? initialCapacityPerPriority = null
            ) :
            base(
                taskFactory,
                isThreadPoolThreadTracker,
                lockFactory,
                collectionFactory,
                nCObject,
                defaultPriority,
                initialCapacityPerPriority
                )
        {
            ArgumentNullException.ThrowIfNull(baseThreadPool, nameof(baseThreadPool));

            _lock = lockFactory.CreateExclusiveLock();
            _baseThreadPool = new EnqueueRelay(priority, baseThreadPool);
            _runTask = taskFactory.CreateTask(
                this.RunNextTask,
                null,
                null,
                null
                );
            _runTaskSignalled = false;
            _numberOfEnqueuedTasks = 0;
        }

        /// <summary>
        /// <see cref="CoreTaskQueueBase.Signal(int)"/>
        /// </summary>
        protected override void Signal(
            int numberOfEnqueuedTasks
            )
        {
            _lock.EnterLock();
            try
            {
                _numberOfEnqueuedTasks += numberOfEnqueuedTasks;

                // If the run task is already outstanding, raising the count is enough, because
                // RunNextTask checks the count under this lock after each task and re-queues
                // itself.
                if (_runTaskSignalled)
                    return;

                _runTaskSignalled = true;
            }
            finally
            {
                _lock.ExitLock();
            }

            try
            {
                // Enqueued outside the lock. If this fails, the flag is cleared so a later Signal
                // can try again, while the count keeps the tasks already added.
                _baseThreadPool.Enqueue(_runTask);
            }
            catch
            {
                _runTaskSignalled = false;
                throw;
            }
        }

        private void RunNextTask()
        {
            _lock.EnterLock();
            ICoreTask? task;
            try
            {
                if (!this.TryGetNextTask(out task))
                {
                    // Nothing is pending, so the flag is cleared and the count reset, and the next
                    // Signal queues the run task afresh.
                    _runTaskSignalled = false;
                    _numberOfEnqueuedTasks = 0;
                    return;
                }
                _numberOfEnqueuedTasks--;
            }
            finally
            {
                _lock.ExitLock();
            }

            try
            {
                try
                {
                    this.EnterIsThreadPoolThread();
                }
                catch
                {
                    if (task is ICoreReusable reusable)
                        reusable.Recycle();

                    throw;
                }

                try
                {
                    // Unlike the system pool, this queue does not catch exceptions from the task;
                    // they pass through the finally blocks and out of RunNextTask.
                    task.Run();
                }
                finally
                {
                    this.ExitIsThreadPoolThread();
                }
            }
            finally
            {
                // This runs even when tracking or the task throws, so the remaining tasks still
                // get scheduled. Example: Signal(2) sets the count to 2 and queues the run task;
                // the first run drops the count to 1 and re-queues, and the second drops it to 0
                // and clears the flag. A Signal(1) that arrives during a run only raises the
                // count, and this check picks it up.
                bool runTaskNeedsGettingSignalled = true;
                _lock.EnterLock();
                try
                {
                    if (_numberOfEnqueuedTasks <= 0)
                    {
                        _runTaskSignalled = false;
                        _numberOfEnqueuedTasks = 0;
                        runTaskNeedsGettingSignalled = false;
                    }
                }
                finally
                {
                    _lock.ExitLock();
                }

                if (runTaskNeedsGettingSignalled)
                    _baseThreadPool.Enqueue(_runTask);
            }
        }

        /// <summary>
        /// Adapts a pool that takes a priority to the single-argument enqueue interface, passing
        /// the priority fixed at construction with every task.
        /// </summary>
        private sealed class EnqueueRelay
            : ICoreEnqueueOne<ICoreTask>
        {
            private readonly eCorePriority5 _priority;
            private readonly ICoreEnqueueOne<eCorePriority5, ICoreTask> _baseThreadPool;

            internal EnqueueRelay(
                eCorePriority5 priority,
                ICoreEnqueueOne<eCorePriority5, ICoreTask> baseThreadPool
                )
            {
                ArgumentNullException.ThrowIfNull(baseThreadPool, nameof(baseThreadPool));

                _priority = priority;
                _baseThreadPool = baseThreadPool;
            }

            /// <summary>
            /// <see cref="ICoreEnqueueOne{T}.Enqueue(T)"/>
            /// </summary>
            public void Enqueue(ICoreTask item)
            {
                _baseThreadPool.Enqueue(_priority, item);
            }
        }
    }
}
