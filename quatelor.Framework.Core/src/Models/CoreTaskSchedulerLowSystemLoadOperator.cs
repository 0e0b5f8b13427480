/*
 * Polls the adapter from a timer every millisecond and runs all runnable tasks on each tick, so no
 * thread is held between ticks. Each tick passes the pause token captured at start to RunOperator,
 * which rejects overlapping ticks and ticks from a stopped run. Stopping disposes the timer. No
 * wake-up is needed, since the next tick follows within the interval.
 */
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    internal sealed class CoreTaskSchedulerLowSystemLoadOperator : CoreTaskSchedulerFixedModeOperator
    {
        private const int IntervalInMilliseconds = 1;

        private readonly ICoreTaskSchedulerOperatorAdapter _adapter;
        private Timer? _timer;

        internal CoreTaskSchedulerLowSystemLoadOperator(ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory, ICoreTaskSchedulerOperatorAdapter adapter)
            : base(tokenFactory, lockFactory, eCoreTaskSchedulerOperatorMode.LowSystemLoad)
        {
            this._adapter = adapter;
            this._timer = default;
        }

        protected override void StartOperator(ICoreOwnerToken pauseOperatorToken)
        {
            // A due time of 0 fires the first tick at once; the token travels as the timer state.
            this._timer = new Timer(this.Timer_Tick, pauseOperatorToken, 0, IntervalInMilliseconds);
        }

        protected override void WakeUpOperator()
        {
            // nothing to do. This method is just to make the compiler happy.
        }

        protected override void RequestExitExecution()
        {
            // Callbacks already queued may still run after disposal; RunOperator turns them away
            // because their token no longer matches.
            this._timer?.Dispose();
        }

        protected override void CleanupOperator()
        {
            this._timer = default;
        }

        private void Timer_Tick(object? state)
        {
            var pauseOperatorToken = (ICoreOwnerToken)state!;
            this.RunOperator(pauseOperatorToken);
        }

        protected override void ProcessTasks(ICoreOwnerToken pauseOperatorToken)
        {
            // Drains tasks until none is runnable or the run is stopped.
            while (this.IsCurrentExecution(pauseOperatorToken) && this._adapter.TryRunNextTask(pauseOperatorToken, out _))
            {
                // run all tasks
            }
        }
    }
}
