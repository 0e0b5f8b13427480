/*
 * Builds synchronous events typed by TEventArgs for EventHandler<TEventArgs> handlers; the base
 * class creates one instance per closed type via reflection and caches it.
 */
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
	internal sealed class CoreNonGenericEventFactory<TEventArgs>
		: CoreNonGenericEventFactoryBase
	{   // class CoreNonGenericEventFactory

		internal override ICoreNonGenericEvent CreateEvent(ICoreLockFactory lockFactory, Boolean isThreadSafe, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider, ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
		{	// CreateEvent
			// A new event per call; lockFactory is passed only to the concurrent variant used when
			// thread safety is requested.
			if (!isThreadSafe)
			{   // if
				return new CoreEvent<TEventArgs>(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
			}   // if
			return new CoreConcurrentEvent<TEventArgs>(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
		}	// CreateEvent

	}	// class CoreNonGenericEventFactory

}
