/*
 * Bind the shared event base to asynchronous handler delegates, one class for handlers taking
 * plain EventArgs and one for handlers taking a chosen TEventArgs type. Neither adds behavior;
 * both pass the invocator provider and the two binding instance pools unchanged to CoreEventBase.
 */
using quatelor.Framework.Delegates;
using System;

namespace quatelor.Framework.Models
{
    internal sealed class CoreAsyncEvent
        : CoreEventBase<procAsyncEventHandler, EventArgs>, ICoreAsyncEvent
    {
        internal CoreAsyncEvent(Components.CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }

    internal sealed class CoreAsyncEvent<TEventArgs>
        : CoreEventBase<procAsyncEventHandler<TEventArgs>, TEventArgs>, ICoreAsyncEvent<TEventArgs>
    {
        internal CoreAsyncEvent(Components.CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }
}
