/*
 * A concrete task scheduler that forwards its lock factory, time provider, thread pool, operator
 * factory, capacity and operator mode unchanged to the base class, then fixes the two interval
 * properties.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// The default scheduler, with a 1 ms minimum interval and a 40 ms default interval.
    /// </summary>
    public sealed class CoreSystemTaskScheduler : CoreTaskScheduler, ICoreSystemTaskScheduler
    {
        #region Override Properties

        /// <summary>
        /// These are get-only auto properties, so their values are set once in the constructor and
        /// cannot change afterwards.
        /// </summary>
        public override TimeSpan MinimumInterval { get; }

        public override TimeSpan DefaultInterval { get; }

        #endregion

        #region Public Constructor

        /// <summary>
        /// When callers omit them, initialCapacity is null and operatorMode is LowSystemLoad.
        /// </summary>
        public CoreSystemTaskScheduler(
            ICoreLockFactory lockFactory,
            ICoreSystemTimeProvider systemTimeProvider,
            ICoreSystemThreadPool threadPool,
            ICoreSystemTaskSchedulerOperatorFactory operatorFactory,
            NCObject? namedArgumentsSeparator = null,
            int? initialCapacity = null,
            eCoreTaskSchedulerOperatorMode operatorMode = eCoreTaskSchedulerOperatorMode.LowSystemLoad
        )
            : base(
                lockFactory,
                systemTimeProvider,
                threadPool,
                operatorFactory,
                initialCapacity,
                operatorMode
            )
        {
            MinimumInterval = TimeSpan.FromMilliseconds(1);
            DefaultInterval = TimeSpan.FromMilliseconds(40);
        }
        #endregion
    }
}
