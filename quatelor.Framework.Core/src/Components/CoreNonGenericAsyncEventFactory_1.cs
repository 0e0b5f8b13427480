/*
 * Builds async events typed by TEventArgs for procAsyncEventHandler<TEventArgs> handlers. The base
 * class creates one instance per closed type through reflection and caches it, so this type keeps
 * its implicit parameterless constructor.
 */
using quatelor.Framework.Helpers;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	internal sealed class CoreNonGenericAsyncEventFactory<TEventArgs>
		: CoreNonGenericEventFactoryBase
	{   // class CoreNonGenericAsyncEventFactory

		/// <summary>
		/// Every call returns a new event object; nothing is cached here.
		/// </summary>
		internal override ICoreNonGenericEvent CreateEvent(ICoreLockFactory lockFactory, Boolean isThreadSafe, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider, ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
		{	// CreateEvent
			// Only the concurrent variant receives lockFactory; the plain one is built without it.
			if (!isThreadSafe)
			{   // if
				return new CoreAsyncEvent<TEventArgs>(eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
			}   // if
			return new CoreConcurrentAsyncEvent<TEventArgs>(lockFactory, eventMethodInvocatorProvider, staticEventBiningInstancePool, eventBindingInstancePool);
		}	// CreateEvent

	}	// class CoreNonGenericAsyncEventFactory

}
