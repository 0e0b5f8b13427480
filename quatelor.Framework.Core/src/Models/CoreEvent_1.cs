/*
 * Generic counterpart of the plain event model for typed payloads: it pairs
 * EventHandler<TEventArgs> with TEventArgs and forwards the invocator provider and both binding
 * instance pools to the generic base.
 */
using System;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
    internal sealed class CoreEvent<TEventArgs>
        : CoreEventBase<EventHandler<TEventArgs>, TEventArgs>,
            ICoreEvent<TEventArgs>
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
