/*
 * Resolves a mapping by invoking a user-supplied delegate, which is accepted in three shapes,
 * stored untyped, and checked by runtime type at call time. The InstancePerScope filter caches the
 * result in the factory's ScopeInstanceCache keyed by this resolver; other filters invoke the
 * delegate on every resolve. A null result throws, and non-null results pass through lifetime
 * tracking. GetInstanceFactory builds a relay instance factory for a requested type and caches it
 * per type in the factory's InstanceFactoryCache.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal sealed class CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>
		: CoreIOCCallerFactoryScopeResolver<TInterface, TClass>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Fields: Private]
		/// <summary>
		/// Holds one of the three Func shapes accepted by the internal constructors, which all
		/// chain to the private one.
		/// </summary>
		private readonly Delegate _instanceFactory;
		#endregion

		#region [C'tor/D'tor]
		internal CoreIOCFactoryRelayInstanceResolver(eCoreIOCMappingFilter                     filter,
                                                     Func<ICoreIOCFactory, ICoreIOCParameterDictionary?, TClass>   instanceFactory,
                                                     CoreIOCCallerFactoryScopeResolverOptions options)
			: this(filter, (Delegate)instanceFactory, options) { }

		internal CoreIOCFactoryRelayInstanceResolver(eCoreIOCMappingFilter       filter,
                                                     Func<ICoreIOCFactory, TClass> instanceFactory,
                                                     CoreIOCCallerFactoryScopeResolverOptions options)
			: this(filter, (Delegate)instanceFactory, options) { }

		internal CoreIOCFactoryRelayInstanceResolver(eCoreIOCMappingFilter       filter,
                                                     Func<TClass>                instanceFactory,
                                                     CoreIOCCallerFactoryScopeResolverOptions options)
			: this(filter, (Delegate)instanceFactory, options) { }

		private CoreIOCFactoryRelayInstanceResolver(eCoreIOCMappingFilter filter, Delegate instanceFactory,
		                                    CoreIOCCallerFactoryScopeResolverOptions options) : base(filter, options)
			=> _instanceFactory = instanceFactory;
		#endregion

		#region [Methods: Internal]
		internal override TClass Resolve(CoreIOCFactory                 factory,
                                         ICoreIOCParameterDictionary?    parameterDictionary)
		{
			if (Filter != eCoreIOCMappingFilter.InstancePerScope)
				return CreateInstance(factory, parameterDictionary);

			var cache = factory.ScopeInstanceCache;
			// A hit returns the scope's existing instance without calling the delegate, so later
			// calls in the same scope leave their parameter dictionary unused.
			if (!cache.TryGet(this, out Object? instance))
				instance = cache.GetOrAdd(this, _ => CreateInstance(factory, parameterDictionary));

			return (TClass)instance!;
		}

		internal override ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
			=> (ICoreIOCInstanceFactory)factory.InstanceFactoryCache.GetOrAdd(GetCacheKey(typeOfInstance),
			                                                                  _ => CreateInstanceFactory(typeOfInstance, factory));
		#endregion

		#region [Methods: Private]
		private TClass CreateInstance(CoreIOCFactory                  factory,
                                      ICoreIOCParameterDictionary?     parameterDictionary)
		{
			// The two-argument shape receives the calling factory and the parameters, the
			// one-argument shape only the factory, and the parameterless shape neither. A stored
			// delegate of any other type throws CoreInvalidOperationException.
			TClass result = _instanceFactory switch
			{
				Func<ICoreIOCFactory, ICoreIOCParameterDictionary?, TClass> instanceFactory => instanceFactory(factory, parameterDictionary),
				Func<ICoreIOCFactory, TClass> instanceFactory => instanceFactory(factory),
				Func<TClass> instanceFactory => instanceFactory(),
				_ => throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()))
			};

			// Checked before tracking so a null never reaches the lifetime cache; in the scoped
			// path the exception escapes from the GetOrAdd callback.
			if (result is null)
				throw new CoreIOCInstanceFactoryReturnedNullException();

			AddInstanceToLifetimeObjectCache(result, factory);

			return result;
		}

		/// <summary>
		/// Closes the open generic relay factory over the requested type and TClass, then
		/// constructs it with the calling factory and the same untyped delegate.
		/// </summary>
		private ICoreIOCInstanceFactory CreateInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
			=> (ICoreIOCInstanceFactory)typeof(CoreIOCFactoryRelayInstanceFactory<,>).MakeGenericType(typeOfInstance, typeof(TClass)).CreateInstance(factory, _instanceFactory);
		#endregion
	}
}
