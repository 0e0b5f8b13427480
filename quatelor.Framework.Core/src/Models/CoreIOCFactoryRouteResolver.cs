/*
 * Forwards resolve requests from one registration to another registration that the container finds
 * by name at creation time, and returns the target's instance cast to TReference. Resolve either
 * creates the instance directly or, for per-scope routes, keeps it in the factory's scope cache
 * under this resolver. GetInstanceFactory stores the target's instance factory in
 * InstanceFactoryCache under the per-type key from the base class. Both paths find the target
 * through GetRegistration, and neither accepts a singleton target.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	/// <summary>
	/// Forwards a request to another registration looked up by name, so this registration has no
	/// instance of its own.
	/// </summary>
	internal sealed class CoreIOCFactoryRouteResolver<TRoute, TReference>
		: CoreIOCCallerFactoryScopeResolver<TRoute, TReference>
		where TRoute : class
		where TReference : class, TRoute
	{
		#region [Fields: Private]
		private readonly String                 _instanceName;
		private readonly eCoreIOCNameResolving  _nameResolving;
		private readonly eCoreIOCRouteMode      _routeMode;
		#endregion

		#region [C'tor/D'tor]
		internal CoreIOCFactoryRouteResolver(eCoreIOCMappingFilter filter,
                                             String instanceName,
                                             eCoreIOCNameResolving nameResolving,
                                             eCoreIOCRouteMode routeMode) : base(filter, default)
		{
			_instanceName = instanceName;
			_nameResolving = nameResolving;
			_routeMode = routeMode;
		}
		#endregion

		#region [Methods: Internal]
		internal override TReference Resolve(CoreIOCFactory                 factory,
                                             ICoreIOCParameterDictionary?    parameterDictionary)
		{
			// Only per-scope routes cache here; for any other filter each call resolves the target
			// again, and any reuse is left to the target registration itself.
			if (Filter != eCoreIOCMappingFilter.InstancePerScope)
				return CreateInstance(factory, parameterDictionary);

			var cache = factory.ScopeInstanceCache;
			// A hit in TryGet returns the stored instance without going through GetOrAdd; on a
			// miss, GetOrAdd decides which instance stays under this key if two callers race.
			if (!cache.TryGet(this, out Object? instance))
				instance = cache.GetOrAdd(this, _ => CreateInstance(factory, parameterDictionary));

			// The key is this resolver object, so each route registration gets its own slot in the
			// scope cache, and stored values come from CreateInstance, which yields TReference.
			return (TReference)instance!;
		}

		/// <summary>
		/// Because GetCacheKey returns the same tuple for the same type, repeated calls reach the
		/// same cache entry, and the registration lookup and factory creation run only when that
		/// entry is missing.
		/// </summary>
		internal override ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
			=> (ICoreIOCInstanceFactory)factory.InstanceFactoryCache.GetOrAdd(GetCacheKey(typeOfInstance),
                                                                 _ => CreateInstanceFactory(typeOfInstance, factory));
		#endregion

		#region [Methods: Private]
		private CoreIOCRegistrationBase GetRegistration(CoreIOCFactory factory)
		{
			// Lookup happens on every creation, so the target is found at resolve time, not when
			// the route is set up.
			if (!factory.Container.TryResolveRoute(typeof(TReference), _instanceName, _nameResolving, _routeMode,
                                                   out var registration, out var exception))
				throw exception;

			return registration;
		}

		private TReference CreateInstance(CoreIOCFactory                 factory,
                                          ICoreIOCParameterDictionary?     parameterDictionary)
		{
			// Generic registrations are passed typeof(TReference), the closed type the route asks
			// for, while non-generic ones resolve with only the factory and parameters.
			var registration = GetRegistration(factory);

			// Singleton targets are refused; a scoped target inside a scoped route is cached
			// twice, under the route and under the target.
			return registration switch
			{
				CoreIOCInstancePerCallRegistration reg => (TReference)reg.Resolver.Resolve(factory, parameterDictionary),
				CoreIOCGenericInstancePerCallRegistration reg => (TReference)reg.Resolver.Resolve(typeof(TReference), factory, parameterDictionary),
				CoreIOCInstancePerScopeRegistration reg => (TReference)reg.Resolver.Resolve(factory, parameterDictionary),
				CoreIOCGenericInstancePerScopeRegistration reg => (TReference)reg.Resolver.Resolve(typeof(TReference), factory, parameterDictionary),
				CoreIOCSingletonRegistration or CoreIOCGenericSingletonRegistration => throw CoreIOCTypeIsRegisteredAsSingletonException.Create<TReference>(_instanceName),
				_ => throw new CoreTypeNotSupportedException(registration.GetType())
			};
		}

		private ICoreIOCInstanceFactory CreateInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
		{
			// A failed route lookup throws here, so nothing is added to InstanceFactoryCache for
			// that type.
			var registration = GetRegistration(factory);

			// Unlike Resolve, scoped targets are refused here too, since a standalone instance
			// factory cannot honour the scope.
			return registration switch
			{
				CoreIOCInstancePerCallRegistration reg => reg.Resolver.GetInstanceFactory(typeOfInstance, factory),
				CoreIOCGenericInstancePerCallRegistration reg => reg.Resolver.GetInstanceFactory(typeof(TReference), factory),
				CoreIOCSingletonRegistration or CoreIOCGenericSingletonRegistration => throw CoreIOCTypeIsRegisteredAsSingletonException.Create<TReference>(_instanceName),
				CoreIOCInstancePerScopeRegistration or CoreIOCGenericInstancePerScopeRegistration => throw CoreIOCTypeIsRegisteredAsScopedException.Create<TReference>(_instanceName),
				_ => throw new CoreTypeNotSupportedException(registration.GetType())
			};
		}
		#endregion
	}
}
