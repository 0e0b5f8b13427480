/*
 * Base for generic resolvers that build instances against the calling factory. Resolve either
 * returns an instance cached in that factory's scope cache or creates a new one.
 * GetInstanceFactory returns an instance factory for the requested closed type, cached in the
 * factory's instance-factory cache. Subclasses supply CreateInstance and CreateInstanceFactory.
 * The subclasses shown call AddInstanceToLifetimeObjectCache from CreateInstance, so OwnedByScope
 * decides whether each new object is pushed onto the factory's lifetime cache. Cache keys are
 * Tuple<Type> objects memoized per requested type.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Models;

internal abstract class CoreIOCGenericCallerFactoryScopeResolver : CoreIOCGenericResolver
{
    /// <summary>
    /// Holds one Tuple key object per requested type, so repeated calls for the same type reuse
    /// that key object instead of wrapping the type again.
    /// </summary>
    private readonly ConcurrentDictionary<Type, Tuple<Type>> _cacheKeyByRequestedType;

    protected eCoreIOCMappingFilter Filter { get; }

    protected eCoreTriState OwnedByScope { get; }

    protected abstract object CreateInstance(Type requestedType, CoreIOCFactory factory, ICoreIOCParameterDictionary parameterDictionary);

    protected abstract ICoreIOCInstanceFactory CreateInstanceFactory(Type requestedType, CoreIOCFactory factory);

    protected CoreIOCGenericCallerFactoryScopeResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : base(container, genericTypeDefinition)
    {
        Filter = filter;
        // Ownership is decided once, from the filter and the generic definition.
        // AddInstanceToLifetimeObjectCache then reads the stored value on every creation.
        OwnedByScope = options.GetOwnedByScope(filter, genericTypeDefinition);
        _cacheKeyByRequestedType = new ConcurrentDictionary<Type, Tuple<Type>>();
    }

    internal object Resolve(Type requestedType, CoreIOCFactory factory, ICoreIOCParameterDictionary parameterDictionary)
    {
        // Only the Scoped filter caches in the factory's scope cache. Every other filter falls
        // through and creates a fresh instance on each call.
        if (Filter == eCoreIOCMappingFilter.Scoped)
        {
            var cacheKey = GetCacheKey(requestedType);
            var objectCache = factory.ScopeInstanceCache;

            // The lookup is tried first, so the creation callback is handed to GetOrAdd only on a
            // miss.
            if (!objectCache.TryGet(cacheKey, out var instance))
            {
                instance = objectCache.GetOrAdd(cacheKey, keyParameter => CreateInstance(requestedType, factory, parameterDictionary));
            }

            return instance;
        }

        return CreateInstance(requestedType, factory, parameterDictionary);
    }

    internal ICoreIOCInstanceFactory GetInstanceFactory(Type requestedType, CoreIOCFactory factory)
    {
        // Instance factories are cached per calling factory whatever the Filter is. They use the
        // same per-type key as scoped instances but a separate cache.
        var cacheKey = GetCacheKey(requestedType);
        var objectCache = factory.InstanceFactoryCache;

        if (!objectCache.TryGet(cacheKey, out var instance))
        {
            instance = objectCache.GetOrAdd(cacheKey, keyParameter => CreateInstanceFactory(requestedType, factory));
        }

        return (ICoreIOCInstanceFactory)instance;
    }

    protected Tuple<Type> GetCacheKey(Type requestedType) => _cacheKeyByRequestedType.GetOrAdd(requestedType, CreateCacheKey);

    private static Tuple<Type> CreateCacheKey(Type requestedType) => new(requestedType);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected void AddInstanceToLifetimeObjectCache(object instance, CoreIOCFactory factory)
    {
        // UseDefault tracks only disposable or async-disposable instances; True tracks everything; any
        // other value tracks nothing.
        switch (OwnedByScope)
        {
            case eCoreTriState.UseDefault:
                if (instance is IDisposable || instance is IAsyncDisposable)
                    break;
                return;

            case eCoreTriState.True:
                break;

            default:
                return;
        }

        factory.LifetimeObjectCache.Push(instance);
    }
}
