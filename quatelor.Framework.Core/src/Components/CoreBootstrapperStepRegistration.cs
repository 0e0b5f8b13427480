/*
 * Pairs a configure step with two flags, and the step should run only when ShouldInvoke is set and
 * Skip is not.
 */
using ICoreIOCConfigureStep = quatelor.Framework.Models.ICoreIOCConfigureStep;

namespace quatelor.Framework.Components
{
    internal sealed class CoreBootstrapperStepRegistration<TStep>(TStep step)
        where TStep : class, ICoreIOCConfigureStep
    {
        internal TStep Step { get; } = step;
        internal bool ShouldInvoke { private get; set; } = false;
        internal bool Skip { private get; set; } = false;
        /// <summary>
        /// Skip overrides ShouldInvoke, and both start false.
        /// </summary>
        internal bool Invoke => ShouldInvoke && Skip is not true;
    }
}
