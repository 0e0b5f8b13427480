using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

using System;
using System.Collections.Concurrent;



namespace quatelor.Framework.Models;


/// <summary>
/// Represents a resolver that allows for IOC resolving an IOC generic type by working with a referenced IOC generic type resolved instance.
/// </summary>
/// <seealso cref="CoreIOCGenericExplicitFactoryScopeResolver"/>
internal sealed class CoreIOCGenericSingletonRouteResolver : CoreIOCGenericExplicitFactoryScopeResolver
{
	private readonly              CoreIOCContainer                         _container;
	private readonly              Type                                     _referenceTypeDefinition;
	private readonly              String                                   _referenceInstanceName;
	private readonly              quatelor.Framework.Enums.eCoreIOCNameResolving _nameResolving;
	/// <summary>
	/// Cache keyed by the closed requested type, so each closed type resolves its reference only
	/// once and then always returns the same object.
	/// </summary>
	private readonly              ConcurrentDictionary<Type, object>       _instanceByRequestedType;
	/// <summary>
	/// Cache keyed by the closed reference type, so requested types closing to the same reference
	/// type share one instance.
	/// </summary>
	private readonly              ConcurrentDictionary<Type, object>       _instanceByReferenceType;

	/// <summary>
	/// Constructs an instance of <see cref="CoreIOCGenericSingletonRouteResolver"/>.
	/// </summary>
	/// <param name="container"><see cref="CoreIOCContainer"/> the IOC has to use for resolving the generic type.</param>
	/// <param name="genericTypeDefinition"><see cref="Type"/> of the generic type containing non specified generic type arguments.</param>
	/// <param name="referenceTypeDefinition"><see cref="Type"/> of the referenced generic type containing non specified generic type arguments.</param>
	/// <param name="referenceInstanceName"><see cref="String"/> instance name of the referenced generic type at IOC.</param>
	/// <param name="nameResolving">Name resolving mode used when resolving the referenced generic type at IOC.</param>
	internal CoreIOCGenericSingletonRouteResolver(CoreIOCContainer container, Type genericTypeDefinition, Type referenceTypeDefinition, String referenceInstanceName, quatelor.Framework.Enums.eCoreIOCNameResolving nameResolving) : base(container, genericTypeDefinition)
	{
		_container               = container;
		_referenceTypeDefinition = referenceTypeDefinition;
		_referenceInstanceName   = referenceInstanceName;
		_nameResolving           = nameResolving;
		_instanceByRequestedType = new ConcurrentDictionary<Type, object>();
		_instanceByReferenceType = new ConcurrentDictionary<Type, object>();
	}

	internal override object Resolve(Type requestedType)
	{
		return GetInstanceByRequestedType(requestedType);
	}

	private object GetInstanceByRequestedType(Type requestedType)
	{
		return _instanceByRequestedType.GetOrAdd(requestedType,
												 CreateInstanceByRequestedType);
	}

	/// <summary>
	/// Runs inside GetOrAdd, which under contention may call it more than once per key; only one
	/// result is stored. An exception here stores nothing, so the next call retries.
	/// </summary>
	private object CreateInstanceByRequestedType(Type requestedType)
	{
		if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
		{
			throw new CoreTypeNotSupportedException(requestedType);
		}

		// The requested type's generic arguments close the reference definition, e.g. a request
		// for IFoo<int> routed to Bar<> resolves Bar<int>.
		var referenceType = _referenceTypeDefinition.MakeGenericType(genericTypeArguments);

		return GetInstanceByReferenceType(referenceType);
	}

	private object GetInstanceByReferenceType(Type referenceType)
	{
		return _instanceByReferenceType.GetOrAdd(referenceType,
												 CreateInstanceByReferenceType);
	}

	private object CreateInstanceByReferenceType(Type referenceType)
	{
		// WithoutScope is passed because this cached instance outlives any scope, so it cannot be
		// taken from one.
		if (!_container.TryResolveRoute(referenceType,
										_referenceInstanceName,
										_nameResolving,
										quatelor.Framework.Enums.eCoreIOCRouteMode.Singleton,
										out var registration,
										out var error))
		{
			throw error!;
		}

		// Caching a transient or scoped result here would turn it into a singleton, so only
		// singleton registrations are accepted.
		switch (registration)
		{
			case CoreIOCInstancePerCallRegistration:
			case CoreIOCGenericInstancePerCallRegistration:
				throw new CoreIOCTypeIsRegisteredAsTransientException(referenceType,
																	  _referenceInstanceName);
			case CoreIOCInstancePerScopeRegistration:
			case CoreIOCGenericInstancePerScopeRegistration:
				throw new CoreIOCTypeIsRegisteredAsScopedException(referenceType,
																   _referenceInstanceName);
			case CoreIOCSingletonRegistration singletonRegistration:
				return singletonRegistration.Resolver.Resolve();
			case CoreIOCGenericSingletonRegistration genericSingletonRegistration:
				// The generic singleton resolver needs the closed reference type to know which
				// instance to return.
				return genericSingletonRegistration.Resolver.Resolve(referenceType);
			default:
				throw new CoreTypeNotSupportedException(registration.GetType());
		}
	}
}
