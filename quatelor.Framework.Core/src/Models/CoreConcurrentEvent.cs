/*
 * Four sealed event types that differ only in the handler delegate and argument type they give
 * CoreEventBase: EventHandler with EventArgs, EventHandler<TEventArgs>, procAsyncEventHandler with
 * EventArgs, and procAsyncEventHandler<TEventArgs>. Each constructor passes its lock factory,
 * invocator provider and both binding pools to the base unchanged, so subscribing, locking and
 * raising are all done there. None of these classes keeps any state of its own.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Thread-safe variant of CoreEvent: subscriptions change under a lock from the lock factory.
    /// </summary>
    internal sealed class CoreConcurrentEvent
        : CoreEventBase<EventHandler, EventArgs>, ICoreEvent
    {
        /// <summary>
        /// The arguments reach the base in the same order they arrive. The static binding pool must
        /// be an ICoreInstancePool, while the other binding pool only needs ICoreInstancePoolBase.
        /// </summary>
        internal CoreConcurrentEvent(ICoreLockFactory lockFactory, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }

    /// <summary>
    /// Thread-safe variant of CoreEvent&lt;TEventArgs&gt;.
    /// </summary>
    internal sealed class CoreConcurrentEvent<TEventArgs>
        : CoreEventBase<EventHandler<TEventArgs>, TEventArgs>, ICoreEvent<TEventArgs>
    {
        /// <summary>
        /// TEventArgs fixes both the handler type and the argument type of the base.
        /// </summary>
        internal CoreConcurrentEvent(ICoreLockFactory lockFactory, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }

    /// <summary>
    /// Thread-safe variant of CoreAsyncEvent.
    /// </summary>
    internal sealed class CoreConcurrentAsyncEvent
        : CoreEventBase<procAsyncEventHandler, EventArgs>, ICoreAsyncEvent
    {
        /// <summary>
        /// This is the async handler type with plain EventArgs.
        /// </summary>
        internal CoreConcurrentAsyncEvent(ICoreLockFactory lockFactory, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }

    /// <summary>
    /// Thread-safe variant of CoreAsyncEvent&lt;TEventArgs&gt;.
    /// </summary>
    internal sealed class CoreConcurrentAsyncEvent<TEventArgs>
        : CoreEventBase<procAsyncEventHandler<TEventArgs>, TEventArgs>, ICoreAsyncEvent<TEventArgs>
    {
        /// <summary>
        /// TEventArgs is again used for both base type arguments.
        /// </summary>
        internal CoreConcurrentAsyncEvent(ICoreLockFactory lockFactory, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : base(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool) { }
    }
}
