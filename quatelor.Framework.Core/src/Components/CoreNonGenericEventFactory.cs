/*
 * Supplies the shared factory chosen for non-generic EventHandler types; each CreateEvent call
 * returns a new synchronous event, the concurrent variant with lockFactory when isThreadSafe is
 * true, otherwise the plain one without it.
 */
using quatelor.Framework.Delegates;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
	internal sealed class CoreNonGenericEventFactory
		: CoreNonGenericEventFactoryBase
	{   // class CoreNonGenericEventFactory

		/// <summary>
		/// Single instance handed out by the base lookup; the private constructor prevents others.
		/// </summary>
		internal static CoreNonGenericEventFactory DefaultInstance { get; } = new();

		private CoreNonGenericEventFactory()
		{	// ctor
		}	// ctor

		internal override ICoreNonGenericEvent CreateEvent(ICoreLockFactory lockFactory, Boolean isThreadSafe, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider, ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
		{	// CreateEvent
			if (!isThreadSafe)
			{   // if
				return new CoreEvent(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
			}   // if
			return new CoreConcurrentEvent(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
		}	// CreateEvent

	}	// class CoreNonGenericEventFactory

}
