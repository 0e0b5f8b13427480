/*
 * Starts a high-precision scheduler operator by handing the base class's RunOperator loop to a
 * thread from the injected dedicated thread factory. The thread priority chosen at construction
 * applies to every start, and the pause token given to StartOperator is captured for that run.
 */
using quatelor.Framework.Components;
using System.Threading;

namespace quatelor.Framework.Models
{
    internal sealed class CoreSystemTaskSchedulerHighPrecisionOperator
        : CoreTaskSchedulerHighPrecisionOperator
    {
        private readonly ICoreDedicatedThreadFactory _dedicatedThreadFactory;
        private readonly ThreadPriority _threadPriority;

        /// <summary>
        /// Default ctor.
        /// </summary>
        internal CoreSystemTaskSchedulerHighPrecisionOperator(
            ICoreOwnerTokenFactory tokenFactory,
            ICoreLockFactory lockFactory,
            ICoreSystemTimeProvider systemTimeProvider,
            ICoreTaskSchedulerOperatorAdapter adapter,
            ICoreDedicatedThreadFactory dedicatedThreadFactory,
            ThreadPriority threadPriority
            ) :
            base(
                tokenFactory,
                lockFactory,
                systemTimeProvider,
                adapter
                )
        {
            _dedicatedThreadFactory = dedicatedThreadFactory;
            _threadPriority = threadPriority;
        }

        /// <summary>
        /// <see cref="CoreTaskSchedulerHighPrecisionOperator.StartOperator(ICoreOwnerToken)"/>
        /// </summary>
        protected override void StartOperator(ICoreOwnerToken pauseOperatorToken)
        {
            // The lambda captures the token passed to this call, so each start queues RunOperator
            // with its own token at the stored priority.
            _dedicatedThreadFactory.Enqueue(
                _threadPriority,
                () => this.RunOperator(pauseOperatorToken));
        }


    }
}
