/*
 * Supplies the shared factory that CoreNonGenericEventFactoryBase picks for procAsyncEventHandler
 * handler types; each call builds a new async event, concurrent when thread safety is requested,
 * with the given invocator provider and binding pools.
 */
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
	internal sealed class CoreNonGenericAsyncEventFactory
		: CoreNonGenericEventFactoryBase
	{   // class CoreNonGenericAsyncEventFactory

		/// <summary>
		/// The private constructor keeps this the only instance, reused for every matching handler
		/// type.
		/// </summary>
		internal static CoreNonGenericAsyncEventFactory DefaultInstance { get; } = new();

		private CoreNonGenericAsyncEventFactory()
		{	// ctor
		}	// ctor

		internal override ICoreNonGenericEvent CreateEvent(ICoreLockFactory lockFactory, Boolean isThreadSafe, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider, ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
		{	// CreateEvent
			if (!isThreadSafe)
			{   // if
				return new CoreAsyncEvent(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
			}   // if
			return new CoreConcurrentAsyncEvent(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
		}	// CreateEvent

	}	// class CoreNonGenericAsyncEventFactory

}
