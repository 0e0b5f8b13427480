/*
 * Maps a handler delegate type to the factory that builds matching event objects, caching each
 * outcome, failures included, in a shared concurrent dictionary. TryGetFactory calls GetFactory,
 * which runs CreateFactory only for a type not yet cached. EventHandler and procAsyncEventHandler
 * map to shared singletons, their one-argument generic forms to generic factories made by
 * reflection, and other types to a CoreTypeNotSupportedException returned, not thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

	internal abstract class CoreNonGenericEventFactoryBase
	{	// CoreNonGenericEventFactoryBase

		internal abstract ICoreNonGenericEvent CreateEvent(ICoreLockFactory lockFactory, Boolean isThreadSafe, CoreEventMethodInvocatorProvider eventMethodInvocatorProvider, ICoreInstancePool<CoreStaticEventBinding> staticEventBiningInstancePool, ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool);

		/// <summary>
		/// Each entry holds a factory or the exception explaining the rejection, so an unsupported
		/// type is examined once and later lookups reuse its exception.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, (CoreNonGenericEventFactoryBase? factory, Exception? exception)> _factoryByTypeOfHandler;

		static CoreNonGenericEventFactoryBase()
		{
			_factoryByTypeOfHandler = new ConcurrentDictionary<Type, (CoreNonGenericEventFactoryBase? factory, Exception? exception)>();
		}

		internal static Boolean TryGetFactory(Type typeOfHandler, [MaybeNullWhen(false)] out CoreNonGenericEventFactoryBase? factory, [MaybeNullWhen(true)] out Exception? exception)
		{	// TryGetFactory
			(CoreNonGenericEventFactoryBase? _factory, Exception? _exception) = GetFactory(typeOfHandler);
			factory = _factory;
			exception = _exception;
			// Success is judged by the factory alone; on failure exception carries the cached
			// reason.
			return (_factory != null);
		}	// TryGetFactory

		private static (CoreNonGenericEventFactoryBase? factory, Exception? exception) GetFactory(Type typeOfHandler)
		{	// GetFactory
			// Concurrent first lookups of one type may run CreateFactory more than once, but only
			// one result is stored and returned.
			return _factoryByTypeOfHandler.GetOrAdd(typeOfHandler, CreateFactory);
		}	// GetFactory

		private static (CoreNonGenericEventFactoryBase? factory, Exception? exception) CreateFactory(Type typeOfHandler)
		{	// CreateFactory
			if (!typeof(Delegate).IsAssignableFrom(typeOfHandler))
			{	// if
				// The specified handler type does not derive from the System.Delegate class.
				Exception exception = new CoreTypeNotSupportedException(typeOfHandler, typeof(Delegate));
				return (null, exception);
			}	// if

			if (typeof(EventHandler).IsAssignableFrom(typeOfHandler))
			{	// if
				return (CoreNonGenericEventFactory.DefaultInstance, null);
			}   // if

			if (typeof(procAsyncEventHandler).IsAssignableFrom(typeOfHandler))
			{   // if
				return (CoreNonGenericAsyncEventFactory.DefaultInstance, null);
			}   // if

			Type[]? genericTypeArguments;
			// Only generic delegates with exactly one type argument go on; e.g. Func<int, string>
			// fails here, reported against EventHandler<>.
			if (!typeOfHandler.IsGenericType || (genericTypeArguments = typeOfHandler.GenericTypeArguments).Length != 1)
			{	// if
				Exception exception = new CoreTypeNotSupportedException(typeOfHandler, typeof(EventHandler<>));
				return (null, exception);
			}	// if

			Type tEvent = genericTypeArguments[0];
			Type tFactory;
			Type tHandlerGeneric = typeof(EventHandler<>).MakeGenericType(tEvent);
			// The type must be exactly EventHandler<T> or procAsyncEventHandler<T> for its own T;
			// Action<string>, say, is rejected against EventHandler<string>.
			if (typeOfHandler == tHandlerGeneric)
			{	// if
				tFactory = typeof(CoreNonGenericEventFactory<>).MakeGenericType(tEvent);
			}	// if
			else if (typeOfHandler == typeof(procAsyncEventHandler<>).MakeGenericType(tEvent))
			{   // else if
				tFactory = typeof(CoreNonGenericAsyncEventFactory<>).MakeGenericType(tEvent);
			}   // else if
			else
			{   // else
				Exception exception = new CoreTypeNotSupportedException(typeOfHandler, tHandlerGeneric);
				return (null, exception);
			}	// else

			CoreNonGenericEventFactoryBase? factory = (CoreNonGenericEventFactoryBase?)CoreActivatorExtensions.CreateInstance(tFactory);
			return (factory, null);
		}	// CreateFactory
	}	// CoreNonGenericEventFactoryBase

}
