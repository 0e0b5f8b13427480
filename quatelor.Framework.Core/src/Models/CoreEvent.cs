/*
 * Sealed non-generic event model built on plain EventHandler and EventArgs; its constructor only
 * forwards the invocator provider and the two binding instance pools to the generic base.
 */
using System;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
    internal sealed class CoreEvent
        : CoreEventBase<EventHandler, EventArgs>,
            ICoreEvent
    {
        #region Construction

        internal CoreEvent(
            CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool,
            ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }

        #endregion
    }
}
