/*
 * Runs queued tasks on the .NET system thread pool. The base class holds the prioritized pending
 * tasks, and each call to Signal posts one work item per newly enqueued task. Each work item takes
 * the next pending task and runs it inside the pool's thread tracking. ThreadCountMin and
 * ThreadCountMax read and write the process-wide worker thread limits and leave the completion
 * port limits as they are.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using System.Threading;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Thread pool that runs tasks on .NET system thread pool.
    /// </summary>
    public sealed class CoreSystemThreadPool
        : CoreThreadPool,
        ICoreSystemThreadPool
    {
        /// <summary>
        /// One delegate is shared by all instances and the pool travels as the state argument, so
        /// queuing a work item creates no new delegate.
        /// </summary>
        private static readonly WaitCallback _processNextPendingTask;

        static CoreSystemThreadPool()
        {
            _processNextPendingTask = new WaitCallback(ProcessNextPendingTask);
        }

        private static void ProcessNextPendingTask(object? state)
        {
            CoreSystemThreadPool threadPool = (CoreSystemThreadPool)state!;

            // A work item takes whichever task is next, not a particular one; if none is pending
            // it returns without doing anything.
            if (!threadPool.TryGetNextTask(out ICoreTask? task))
                return;

            try
            {
                threadPool.EnterIsThreadPoolThread();
            }
            catch
            {
                // If tracking cannot be entered the task never runs, so a reusable task is
                // recycled before the exception is rethrown.
                if (task is ICoreReusable reusable)
                    reusable.Recycle();

                throw;
            }

            try
            {
                // Exceptions from the task are swallowed so they never escape onto a system thread
                // pool thread, where an unhandled exception ends the process; the tracker is
                // exited either way.
                task.Run();
            }
            catch
            {
            }
            finally
            {
                threadPool.ExitIsThreadPoolThread();
            }
        }

        /// <summary>
        /// <see cref="ICoreThreadPoolParameter.ThreadCountMin"/>
        /// </summary>
        public int ThreadCountMin
        {
            get
            {
                ThreadPool.GetMinThreads(out int workerThreads, out int completionPortThreads);
                return workerThreads;
            }
            set
            {
                ThreadPool.GetMinThreads(out int workerThreads, out int completionPortThreads);
                // Only the worker count changes: the current completion port minimum is read first
                // and passed back unchanged.
                ThreadPool.SetMinThreads(value, completionPortThreads);
            }
        }

        /// <summary>
        /// <see cref="ICoreThreadPoolParameter.ThreadCountMax"/>
        /// </summary>
        public int ThreadCountMax
        {
            get
            {
                ThreadPool.GetMaxThreads(out int workerThreads, out int completionPortThreads);
                return workerThreads;
            }
            set
            {
                ThreadPool.GetMaxThreads(out int workerThreads, out int completionPortThreads);
                ThreadPool.SetMaxThreads(value, completionPortThreads);
            }
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public CoreSystemThreadPool(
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
        }

        /// <summary>
        /// <see cref="CoreThreadPool.Signal(int)"/>
        /// </summary>
        protected override void Signal(
            int numberOfEnqueuedTasks
            )
        {
            // Example: Signal(3) posts three work items, and each one takes a single task from the
            // pool's queue.
            for (int index = 0; index < numberOfEnqueuedTasks; index++)
                ThreadPool.QueueUserWorkItem(_processNextPendingTask, this);
        }
    }
}
