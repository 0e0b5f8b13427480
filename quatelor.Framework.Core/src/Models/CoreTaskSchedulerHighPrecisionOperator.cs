/*
 * Runs due tasks through an adapter in a loop and sleeps only in whole multiples of a
 * platform-dependent interval. It yields the thread for any shorter remainder, so a task can start
 * close to its time stamp. Wake and stop requests both set one auto-reset event that ends a sleep
 * early. The loop quits once its pause token is no longer current. Subclasses supply only the
 * start of the loop.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    internal abstract class CoreTaskSchedulerHighPrecisionOperator : CoreTaskSchedulerFixedModeOperator
    {
        /// <summary>
        /// Sleep granularity for this platform; any wait shorter than this is spent yielding
        /// instead.
        /// </summary>
        private static readonly TimeSpan MinSleepDuration;

        private readonly ICoreSystemTimeProvider _systemTimeProvider;
        private readonly ICoreTaskSchedulerOperatorAdapter _adapter;
        private readonly CoreWaitHandle _sleepWaitHandle;

        static CoreTaskSchedulerHighPrecisionOperator()
        {
            // Chosen once per process by operating system; a platform not matched below uses the
            // same value as Linux.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // https://learn.microsoft.com/en-us/windows/win32/api/timeapi/nf-timeapi-timebeginperiod
                MinSleepDuration = TimeSpan.FromMilliseconds(16);
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // https://www.man7.org/linux/man-pages/man7/time.7.html
                MinSleepDuration = TimeSpan.FromMilliseconds(100);
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                // https://developer.apple.com/library/archive/documentation/Performance/Conceptual/power_efficiency_guidelines_osx/Timers.html
                MinSleepDuration = TimeSpan.FromMilliseconds(10);
                return;
            }

            MinSleepDuration = TimeSpan.FromMilliseconds(100);
        }

        protected CoreTaskSchedulerHighPrecisionOperator(ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory, ICoreSystemTimeProvider systemTimeProvider, ICoreTaskSchedulerOperatorAdapter adapter)
            : base(tokenFactory, lockFactory, eCoreTaskSchedulerOperatorMode.HighPrecision)
        {
            this._systemTimeProvider = systemTimeProvider;
            this._adapter = adapter;
            // An AutoResetEvent releases one Wait per Set and then resets itself.
            this._sleepWaitHandle = lockFactory.WrapWaitHandle(new AutoResetEvent(false));
        }

        protected sealed override void WakeUpOperator()
        {
            this._sleepWaitHandle.Set();
        }

        /// <summary>
        /// Stop and wake share the same Set; the loop tells them apart by whether the token was
        /// cleared.
        /// </summary>
        protected sealed override void RequestExitExecution()
        {
            this._sleepWaitHandle.Set();
        }

        protected sealed override void CleanupOperator()
        {
            // nothing to do. This method is just to make the compiler happy.
        }

        protected sealed override void ProcessTasks(ICoreOwnerToken pauseOperatorToken)
        {
            while (this.IsCurrentExecution(pauseOperatorToken))
            {
                // Any earlier signal is cleared before the next task is looked for, so it cannot
                // end a later sleep early. A wake or stop set from here on still ends the sleep.
                this._sleepWaitHandle.Reset();

                // A task ran, so the loop looks for the next one at once without sleeping.
                if (this._adapter.TryRunNextTask(pauseOperatorToken, out var timeStamp))
                {
                    continue;
                }

                // A stop that cleared the token during the adapter call is caught here, so no
                // sleep starts after it.
                if (!this.IsCurrentExecution(pauseOperatorToken))
                {
                    break;
                }

                // With no time stamp there is nothing to sleep until, so the loop yields and polls
                // again.
                if (timeStamp is null)
                {
                    Thread.Yield();
                    continue;
                }

                var timeUntil = this._systemTimeProvider.GetTimeUntil(timeStamp.Value);
                // The wait is rounded down to whole intervals. With 16 ms intervals and 50 ms
                // left, 50 / 16 gives 3, so the sleep lasts 48 ms and the last 2 ms are spent
                // yielding. With 10 ms left the result is 0.
                var numberOfMinIntervalsSinceLastRunMax = timeUntil.Ticks / MinSleepDuration.Ticks;

                // Less than one interval remains, so the loop yields and polls until the time
                // stamp is due.
                if (numberOfMinIntervalsSinceLastRunMax <= 0)
                {
                    Thread.Yield();
                    continue;
                }

                // Ends early when a wake or stop sets the event.
                this._sleepWaitHandle.Wait(TimeSpan.FromTicks(numberOfMinIntervalsSinceLastRunMax * MinSleepDuration.Ticks));
            }
        }
    }
}
