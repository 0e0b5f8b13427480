/*
 * Runs a dispatcher's pending tasks in one loop, launched by the first Start or Signal through a
 * supplied delegate. The loop waits for its adapter and marks its thread as the dispatcher thread.
 * It takes tasks one at a time under the lock and sleeps on a manual-reset event while the queue
 * is empty. Signal sets that event. Stop sets the disposing flag, wakes the loop so it ends, then
 * waits on an exit event unless called from the dispatcher thread. A failed launch is rolled back
 * so a later call can retry.
 */
using System;
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Starts the specified run method with the first signal. The run method executes the pending tasks 
    /// and sleeps while no task is pending, until the runner is stopped.
    /// </summary>
    internal sealed class CoreThreadDispatcherDedicatedRunner : CoreThreadDispatcherRunner
    {
        /// <summary>
        /// Receives Run and decides where it executes.
        /// </summary>
        private readonly Action<Action> _run;
        private readonly CoreExclusiveLockSlim _lock;
        /// <summary>
        /// Set by each Signal and by Stop; reset when the queue is found empty.
        /// </summary>
        private readonly ManualResetEventSlim _sleepWaitHandle;
        /// <summary>
        /// Set while no loop runs, and it starts set, so Stop does not block on a runner that was
        /// never launched.
        /// </summary>
        private readonly ManualResetEvent _exitWaitHandle;
        /// <summary>
        /// True from launch until the loop ends, so repeated calls launch only one loop.
        /// </summary>
        private bool _runTaskSignalled;
        private bool _isDisposing;
        private bool _isDisposed;

        internal static 
            void Stop(CoreThreadDispatcherDedicatedRunner instance)
        {
            instance._lock.EnterLock();

            try
            {
                var exception = CoreDisposableHelper.TestNotDisposed(instance, instance._isDisposing, instance._isDisposed);

                if (exception is not null)
                {
                    throw exception;
                }

                instance._isDisposing = true;

                // Never launched, so there is nothing to wait for and the runner counts as
                // disposed at once.
                if (instance._runTaskSignalled == false)
                {
                    instance._isDisposed = true;

                    return;
                }

                // Wakes the sleeping loop so RunNextTask sees the disposing flag and returns
                // false.
                instance._sleepWaitHandle.Set();
            }
            finally
            {
                instance._lock.ExitLock();
            }

            // A Stop made by a task on the dispatcher thread cannot wait for the loop it runs in.
            // It returns, and the loop exits after that task.
            if (instance.HasAdapter && instance.Adapter.IsDispatcherThread)
            {
                return;
            }

            instance._exitWaitHandle.WaitOne();

            instance._lock.EnterLock();

            try
            {
                instance._isDisposed = true;
                instance._isDisposing = false;
            }
            finally
            {
                instance._lock.ExitLock();
            }
        }

        internal CoreThreadDispatcherDedicatedRunner(ICoreLockFactory lockFactory, Action<Action> run)
        {
            this._run = run;
            this._lock = lockFactory.CreateExclusiveLock();
            this._sleepWaitHandle = new ManualResetEventSlim(false);
            this._exitWaitHandle = new ManualResetEvent(true);
            this._runTaskSignalled = false;
            this._isDisposing = false;
            this._isDisposed = false;
        }

        ~CoreThreadDispatcherDedicatedRunner()
        {
            try
            {
                this._sleepWaitHandle.Dispose();
                this._exitWaitHandle.Dispose();
            }
            catch
            {
                // intentionally left empty
            }
        }

        /// <summary>
        /// Launches the loop without signalling work; does nothing if a loop was already launched.
        /// </summary>
        internal void Start()
        {
            this._lock.EnterLock();

            try
            {
                var exception = CoreDisposableHelper.TestNotDisposed(this, this._isDisposing, this._isDisposed);

                if (exception is not null)
                {
                    throw exception;
                }

                if (this._runTaskSignalled)
                {
                    return;   
                }

                this._runTaskSignalled = true;
                this._exitWaitHandle.Reset();
            }
            finally
            {
                this._lock.ExitLock();
            }

            try
            {
                // The delegate is invoked after the lock is released, so Run, which takes the same
                // lock, is not blocked by this call.
                this._run(this.Run);
            }
            catch
            {
                // Undoes the launch state so a later Start or Signal launches again.
                this._sleepWaitHandle.Reset();
                this._exitWaitHandle.Set();
                this._runTaskSignalled = false;
                throw;
            }
        }

        public override void Signal(int numberOfEnqueuedTasks)
        {
            this._lock.EnterLock();

            try
            {
                var exception = CoreDisposableHelper.TestNotDisposed(this, this._isDisposing, this._isDisposed);

                if (exception is not null)
                {
                    throw exception;
                }

                // Set before the launched check, so a running loop wakes to take the new tasks.
                this._sleepWaitHandle.Set();

                if (this._runTaskSignalled)
                {
                    return;
                }

                this._runTaskSignalled = true;
                this._exitWaitHandle.Reset();
            }
            finally
            {
                this._lock.ExitLock();
            }

            try
            {
                this._run(this.Run);
            }
            catch
            {
                this._sleepWaitHandle.Reset();
                this._exitWaitHandle.Set();
                this._runTaskSignalled = false;
                throw;
            }
        }

        private void Run()
        {
            // wait for the adapter to be set

            var spinWait = new SpinWait();

            // Spins until the dispatcher assigns itself as adapter, or until a stop makes waiting
            // pointless.
            while (this._isDisposing is false && this._isDisposed is false && this.HasAdapter is false)
            {
                spinWait.SpinOnce();
            }

            // Stopped before any adapter appeared, so the launch state and the exit event are
            // released and Stop can finish.
            if (this.HasAdapter is false)
            {
                this._lock.EnterLock();

                try
                {
                    this._runTaskSignalled = false;
                    this._exitWaitHandle.Set();
                }
                finally
                {
                    this._lock.ExitLock();
                }

                return;
            }

            var adapter = this.Adapter;

            // Makes IsDispatcherThread true on this thread for the loop's lifetime; the finally
            // undoes it.
            adapter.EnterDispatcherThread();

            try
            {
                // RunNextTask returns true when the queue is empty, so the loop sleeps until the
                // next Signal. It returns false on stop, which ends the loop.
                while (this.RunNextTask())
                {
                    this._sleepWaitHandle.Wait();
                }
            }
            catch (ThreadInterruptedException)
            {
                // An interrupted loop releases the launch state and the exit event, so Stop is not
                // left waiting.
                this._lock.EnterLock();

                try
                {
                    this._runTaskSignalled = false;
                    this._exitWaitHandle.Set();
                }
                finally
                {
                    this._lock.ExitLock();
                }

                throw;
            }
            finally
            {
                adapter.ExitDispatcherThread();
            }
        }

        private bool RunNextTask()
        {
            var adapter = this.Adapter;
            ICoreTask task;

            while (true)
            {
                this._lock.EnterLock();

                try
                {
                    if (this._isDisposing || this._isDisposed)
                    {
                        this._runTaskSignalled = false;
                        this._exitWaitHandle.Set();

                        return false;
                    }
                        
                    if (!adapter.TryGetNextTask(out task))
                    {
                        // The reset happens under the same lock as the empty check. A Signal for a
                        // later task needs this lock to set the event, so its Set follows this
                        // Reset and the sleep ends.
                        this._sleepWaitHandle.Reset();

                        return true;
                    }
                }
                finally
                {
                    this._lock.ExitLock();
                }

                try
                {
                    // Runs outside the lock so a task can enqueue and Signal, which takes this
                    // lock. A task's exception is swallowed so the loop continues.
                    task.Run();
                }
                catch
                {
                    // intentionally left empty
                }
            }
        }
    }
}
