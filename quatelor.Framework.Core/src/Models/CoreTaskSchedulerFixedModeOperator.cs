/*
 * Runs a scheduler operator whose mode cannot change, and coordinates starting, waking and
 * stopping a task loop that subclasses supply through abstract hooks. The first Signal creates a
 * pause token and passes it to the subclass. Later signals only wake the loop. The stored token
 * marks the current run. RunOperator admits one execution at a time, and only for that token.
 * ProcessTasks implementations poll IsCurrentExecution to notice when StopOperator has cleared it.
 * Stopping waits on an idle handle until the executing thread leaves, then lets the subclass clean
 * up.
 */
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models
{
    internal abstract class CoreTaskSchedulerFixedModeOperator : ICoreTaskSchedulerOperator
    {
        private const int InvalidThreadId = -1;

        private readonly ICoreOwnerTokenFactory _tokenFactory;
        private readonly CoreExclusiveLockSlim _lock;
        /// <summary>
        /// Reset when an execution begins and set when it ends, so StopOperator can block until the
        /// loop has left.
        /// </summary>
        private readonly CoreWaitHandle _idleWaitHandle;

        private bool _operatorIsStarted;
        private int _operatorExecutingThreadId;
        /// <summary>
        /// Identity of the current run; it is replaced on each start and cleared on stop, so any
        /// older token stops matching.
        /// </summary>
        private ICoreOwnerToken? _pauseOperatorToken;

        public eCoreTaskSchedulerOperatorMode Mode { get; }

        public bool IsRunning
        {
            get
            {
                _lock.EnterLock();

                try
                {
                    return _operatorIsStarted;
                }
                finally
                {
                    _lock.ExitLock();
                }
            }
        }

        protected CoreTaskSchedulerFixedModeOperator(ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory, eCoreTaskSchedulerOperatorMode mode)
        {
            this.Mode = mode;
            this._tokenFactory = tokenFactory;
            this._lock = lockFactory.CreateExclusiveLock();
            this._idleWaitHandle = lockFactory.CreateWaitHandle();
            this._operatorExecutingThreadId = InvalidThreadId;
        }

        /// <summary>
        /// The mode is fixed at construction, so this only reports whether the requested mode
        /// already matches and never changes anything.
        /// </summary>
        public bool TrySetMode(eCoreTaskSchedulerOperatorMode mode)
        {
            return mode == this.Mode;
        }

        public void Signal()
        {
            this.StartOperator();
        }

        private void StartOperator()
        {
            this._lock.EnterLock();

            try
            {
                // A Signal while started only wakes the loop. That includes a Signal arriving
                // while StopOperator waits, because the started flag is cleared only after that
                // wait.
                if (this._operatorIsStarted)
                {
                    this.WakeUpOperator();

                    return;
                }

                // The relay token is given StopOperator as its call; RunOperator disposes this
                // token when its thread is interrupted.
                var pauseOperatorToken = this._tokenFactory
                    .RelayToken.Call(this.StopOperator)
                    .Create();

                // The subclass start runs with the lock held, so a worker on another thread that
                // reaches TryEnterExecution waits for the lock and then finds this token stored.
                this.StartOperator(pauseOperatorToken);
                this._operatorIsStarted = true;
                this._pauseOperatorToken = pauseOperatorToken;
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        private void StopOperator()
        {
            this._lock.EnterLock();

            try
            {
                if (!this._operatorIsStarted)
                {
                    return;
                }

                // Clearing the field makes IsCurrentExecution false for this run's loop, which is
                // how ProcessTasks learns to stop.
                this._pauseOperatorToken?.SkipDisposeOnFinalize();
                this._pauseOperatorToken = null;

                // The exit request follows the cleared token, so a loop woken by it sees the stop.
                this.RequestExitExecution();
            }
            finally
            {
                this._lock.ExitLock();
            }

            try
            {
                // Waiting happens outside the lock, because the executing loop needs the lock in
                // ExitExecution to set the idle handle.
                this.WaitForExecution();
            }
            finally
            {
                this._lock.EnterLock();

                try
                {
                    // Cleanup and the flag reset sit in finally, so the operator can be signalled
                    // again even if the wait throws.
                    this.CleanupOperator();

                    this._operatorIsStarted = false;
                }
                finally
                {
                    this._lock.ExitLock();
                }
            }
        }

        /// <summary>
        /// Rejects a second concurrent execution and any token from an earlier run, for example a
        /// timer tick that still carries the token of a stopped start.
        /// </summary>
        protected void RunOperator(ICoreOwnerToken pauseOperatorToken)
        {
            try
            {
                if (!this.TryEnterExecution(pauseOperatorToken))
                {
                    return;
                }

                try
                {
                    this.ProcessTasks(pauseOperatorToken);
                }
                finally
                {
                    this.ExitExecution();
                }
            }
            catch (ThreadInterruptedException)
            {
                pauseOperatorToken.Dispose();
                throw;
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private bool TryEnterExecution(ICoreOwnerToken pauseOperatorToken)
        {
            this._lock.EnterLock();

            try
            {
                // Either condition rejects: another thread is already executing, or the token is
                // no longer the stored one.
                if (this._operatorExecutingThreadId != InvalidThreadId || ReferenceEquals(pauseOperatorToken, this._pauseOperatorToken) == false)
                {
                    return false;
                }

                this._idleWaitHandle.Reset();
                this._operatorExecutingThreadId = Thread.CurrentThread.ManagedThreadId;

                return true;
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void ExitExecution()
        {
            this._lock.EnterLock();

            try
            {
                this._operatorExecutingThreadId = InvalidThreadId;
                this._idleWaitHandle.Set();
            }
            finally
            {
                this._lock.ExitLock();
            }
        }

        private void WaitForExecution()
        {
            // When the stop comes from inside ProcessTasks on the executing thread, waiting would
            // block that thread on itself. It returns instead, and the loop ends once
            // IsCurrentExecution is false.
            if (Thread.CurrentThread.ManagedThreadId == this._operatorExecutingThreadId)
            {
                return;
            }

            this._idleWaitHandle.Wait();
        }

        protected bool IsCurrentExecution(ICoreOwnerToken pauseOperatorToken)
        {
            return ReferenceEquals(pauseOperatorToken, this._pauseOperatorToken);
        }

        internal static
            void Stop(CoreTaskSchedulerFixedModeOperator instance)
        {
            instance.StopOperator();
        }

        /// <summary>
        /// Called with the lock held, once per start, on the first Signal after construction or a
        /// stop.
        /// </summary>
        protected abstract void StartOperator(ICoreOwnerToken pauseOperatorToken);

        protected abstract void WakeUpOperator();

        /// <summary>
        /// Called with the lock held after the token is cleared, before StopOperator waits for the
        /// loop to leave.
        /// </summary>
        protected abstract void RequestExitExecution();

        /// <summary>
        /// Called with the lock held once the loop has left, before the operator counts as stopped.
        /// </summary>
        protected abstract void CleanupOperator();

        protected abstract void ProcessTasks(ICoreOwnerToken pauseOperatorToken);
    }
}
