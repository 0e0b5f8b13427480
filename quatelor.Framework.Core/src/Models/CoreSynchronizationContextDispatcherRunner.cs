/*
 * Runs queued dispatcher tasks on a SynchronizationContext in time-boxed batches. Signal adds to a
 * count of enqueued tasks and posts ProcessRunner once, and while the signalled flag stays set,
 * later signals only raise the count. ProcessRunner takes tasks from the adapter until it has none
 * or a deadline built from a 40 ms span passes. It then reposts itself if tasks are still counted,
 * letting other work posted to the context run between batches.
 */
using System;
using System.Threading;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
    internal sealed class CoreSynchronizationContextDispatcherRunner : CoreThreadDispatcherRunner
    {
        /// <summary>
        /// Created once and reused for every Post.
        /// </summary>
        private static readonly SendOrPostCallback OnProcessRunner;

        private readonly ICoreSystemTimeProvider _systemTimeProvider;
        private readonly SynchronizationContext _synchronizationContext;

        private readonly CoreExclusiveLockSlim _lock;

        /// <summary>
        /// Set from the first Post until a pass stops without reposting, so Signal never has more
        /// than one pass posted.
        /// </summary>
        private bool _runTaskSignalled;
        /// <summary>
        /// Tasks signalled but not yet taken; decremented per task taken and reset to zero whenever
        /// the runner stops.
        /// </summary>
        private int _numberOfEnqueuedTasks;

        #region Static Constructors

        static CoreSynchronizationContextDispatcherRunner()
        {
            OnProcessRunner = ProcessRunner;
        }

        #endregion

        #region Static Methods

        private static void ProcessRunner(object? state)
        {
            var runner = (CoreSynchronizationContextDispatcherRunner)state!;
            var adapter = runner.Adapter;
            // Deadline for this pass; the first task always runs, even if the deadline has already
            // passed.
            var maximumTimestamp = runner._systemTimeProvider.GetCurrentTimeStamp(TimeSpan.FromMilliseconds(40));
            var isFirstLoop = true;
            var doReenqueue = true;

            adapter.EnterDispatcherThread();
            try
            {
                while (true)
                {
                    runner._lock.EnterLock();
                    ICoreTask? task;
                    try
                    {
                        // At the deadline, a count of zero or below stops the runner; otherwise it
                        // returns with doReenqueue still true and the finally block posts a new
                        // pass. Example: Signal(5) while idle and two tasks run before the
                        // deadline, so the count is 3 and a new pass is posted.
                        if (!isFirstLoop && (runner._systemTimeProvider.GetCurrentTimeStamp() >= maximumTimestamp))
                        {
                            if (runner._numberOfEnqueuedTasks <= 0)
                            {
                                runner._runTaskSignalled = false;
                                runner._numberOfEnqueuedTasks = 0;
                                doReenqueue = false;
                            }
                            return;
                        }

                        // An empty adapter stops the runner whatever the count says, resetting it
                        // so the next Signal posts again.
                        if (!adapter.TryGetNextTask(out task))
                        {
                            runner._runTaskSignalled = false;
                            runner._numberOfEnqueuedTasks = 0;
                            doReenqueue = false;
                            return;
                        }

                        runner._numberOfEnqueuedTasks--;
                    }
                    finally
                    {
                        runner._lock.ExitLock();
                    }

                    // Task exceptions are swallowed. On thread interruption or abort,
                    // ReleaseThread first decides whether a repost is still needed, then the
                    // exception propagates.
                    try
                    {
                        task.Run();
                    }
                    catch (ThreadInterruptedException)
                    {
                        ReleaseThread(runner, ref doReenqueue);
                        throw;
                    }
                    catch (ThreadAbortException)
                    {
                        ReleaseThread(runner, ref doReenqueue);
                        throw;
                    }
                    catch
                    {
                        //Do not rethrow exceptions..
                    }

                    isFirstLoop = false;
                }
            }
            finally
            {
                // Runs even when an exception propagates, so the dispatcher thread is always
                // exited before any repost.
                adapter.ExitDispatcherThread();
                if (doReenqueue)
                {
                    runner._synchronizationContext.Post(OnProcessRunner, state);
                }
            }
        }

        /// <summary>
        /// Leaves doReenqueue true while tasks are still counted, so the finally block reposts;
        /// otherwise marks the runner stopped.
        /// </summary>
        private static void ReleaseThread(CoreSynchronizationContextDispatcherRunner runner, ref bool doReenqueue)
        {
            runner._lock.EnterLock();
            try
            {
                if (runner._numberOfEnqueuedTasks > 0)
                {
                    return;
                }

                runner._runTaskSignalled = false;
                runner._numberOfEnqueuedTasks = 0;
                doReenqueue = false;
            }
            finally
            {
                runner._lock.ExitLock();
            }
        }

        #endregion

        #region Internal Constructor

        internal CoreSynchronizationContextDispatcherRunner(ICoreLockFactory lockFactory, ICoreSystemTimeProvider systemTimeProvider, SynchronizationContext synchronizationContext)
        {
            _systemTimeProvider = systemTimeProvider;
            _synchronizationContext = synchronizationContext;

            _lock = lockFactory.CreateExclusiveLock();
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Example: two Signal(1) calls in quick succession post once; the second only raises the
        /// count to 2, and the posted pass takes both tasks.
        /// </summary>
        public override void Signal(int numberOfEnqueuedTasks)
        {
            _lock.EnterLock();
            try
            {
                _numberOfEnqueuedTasks += numberOfEnqueuedTasks;
                if (_runTaskSignalled)
                {
                    return;
                }

                _runTaskSignalled = true;
            }
            finally
            {
                _lock.ExitLock();
            }

            try
            {
                _synchronizationContext.Post(OnProcessRunner, this);
            }
            catch
            {
                // A failed Post clears the flag so a later Signal can post again; the added count
                // is kept.
                _runTaskSignalled = false;
                throw;
            }
        }
        #endregion
    }
}
