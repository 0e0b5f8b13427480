/*
 * Resolves a registered mapping against a caller's factory through a three-level hierarchy. The
 * untyped base returns Object, the TInterface level returns the interface, and the
 * TInterface/TClass level seals both into one abstract Resolve that yields the concrete class, so
 * a caller holding any level reaches the same implementation. The base also keeps a per-resolver
 * map from instance type to a cache key. The leaf level decides from OwnedByScope whether each
 * created instance is pushed onto the factory's LifetimeObjectCache.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal abstract class CoreIOCCallerFactoryScopeResolver(eCoreIOCMappingFilter filter)
	{
		#region [Fields: Private]
		/// <summary>
		/// Holds one Tuple&lt;Type&gt; per instance type, so repeated GetCacheKey calls for the
		/// same type on this resolver return the identical tuple object.
		/// </summary>
		private readonly ConcurrentDictionary<Type, Tuple<Type>> _cacheKeyByTypeOfInstance = [];
		#endregion

		#region [Properties: Protected]
		protected eCoreIOCMappingFilter Filter { get; } = filter;
		#endregion

		#region [Methods: Internal]
		internal object Resolve(CoreIOCFactory                 factory,
                                ICoreIOCParameterDictionary?     parameterDictionary)
            => Resolve1(factory, parameterDictionary);

		internal abstract ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, CoreIOCFactory factory);
		#endregion

		#region [Methods: Protected]
		protected abstract Object Resolve1(CoreIOCFactory                  factory, ICoreIOCParameterDictionary? parameterDictionary);

		protected Tuple<Type> GetCacheKey(Type typeOfInstance)
			=> _cacheKeyByTypeOfInstance.GetOrAdd(typeOfInstance, CreateCacheKey);
		#endregion
		
		#region [Methods: Private]
		private static Tuple<Type> CreateCacheKey(Type typeOfInstance)
			=> new Tuple<Type>(typeOfInstance);
		#endregion
	}

	internal abstract class CoreIOCCallerFactoryScopeResolver<TInterface>
		(eCoreIOCMappingFilter filter) : CoreIOCCallerFactoryScopeResolver(filter)
		where TInterface : class
	{
		#region [Methods: Protected]
		protected abstract TInterface Resolve2(CoreIOCFactory                   factory,
                                               ICoreIOCParameterDictionary?      parameterDictionary);
		#endregion
		
		#region [Methods: Internal]
		internal TInterface Resolve(CoreIOCFactory                   factory,
                                    ICoreIOCParameterDictionary?      parameterDictionary)
            => Resolve2(factory, parameterDictionary);
		#endregion
	}

	internal abstract class CoreIOCCallerFactoryScopeResolver<TInterface, TClass>
		: CoreIOCCallerFactoryScopeResolver<TInterface>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Properties: Protected]
		/// <summary>
		/// Computed once in the constructor from the options, the filter and TClass, and read by
		/// AddInstanceToLifetimeObjectCache for every created instance.
		/// </summary>
		protected eCoreTriState OwnedByScope { get; }
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCCallerFactoryScopeResolver(eCoreIOCMappingFilter                 filter,
                                                    CoreIOCCallerFactoryScopeResolverOptions options) : base(filter)
            => OwnedByScope = options.GetOwnedByScope(filter, typeof(TClass));
		#endregion

		#region [Methods: Protected]
		/// <summary>
		/// Both overrides are sealed and call the most derived Resolve, which hides the two
		/// base-level Resolve methods, so every entry point ends in the TClass-returning
		/// implementation.
		/// </summary>
		protected sealed override Object Resolve1(CoreIOCFactory                 factory,
                                                  ICoreIOCParameterDictionary?    parameterDictionary)
			=> Resolve(factory, parameterDictionary);

		protected sealed override TInterface Resolve2(CoreIOCFactory                   factory,
                                                      ICoreIOCParameterDictionary?      parameterDictionary)
			=> Resolve(factory, parameterDictionary);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected void AddInstanceToLifetimeObjectCache(Object instance, CoreIOCFactory factory)
		{
			switch (OwnedByScope)
			{
				// UseDefault tracks only instances implementing IDisposable or IAsyncDisposable.
				// For example, an object implementing only IAsyncDisposable jumps to the True case
				// and is pushed, while a plain object is left untracked.
				case eCoreTriState.UseDefault:
					if (instance is IDisposable or IAsyncDisposable)
						goto case eCoreTriState.True;

					break;

				case eCoreTriState.True:
					factory.LifetimeObjectCache.Push(instance);
					break;

				case eCoreTriState.False:
					break;
			}
		}
		#endregion

		#region [Methods: Internal]
		internal abstract TClass Resolve(CoreIOCFactory                   factory,
                                         ICoreIOCParameterDictionary?      parameterDictionary);
		#endregion
	}
}
