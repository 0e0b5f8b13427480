/*
 * Caches, per instance type, a factory that builds CoreIOCInstanceProvider<T> objects, so callers
 * holding only a runtime Type can get typed providers without repeating reflection. The abstract
 * base owns the shared cache, and the generic subclass supplies the typed construction.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using System;
using System.Collections.Concurrent;

namespace quatelor.Framework.Components;

internal abstract class CoreIOCInstanceProviderFactory
{
    private static readonly ConcurrentDictionary<Type, CoreIOCInstanceProviderFactory> _factoryByTypeOfInstance;

    static CoreIOCInstanceProviderFactory()
    {
        _factoryByTypeOfInstance = new ConcurrentDictionary<Type, CoreIOCInstanceProviderFactory>();
    }

    internal static CoreIOCInstanceProviderFactory GetFactory(Type typeOfInstance)
    {
        // Under concurrent first calls GetOrAdd may run CreateFactory more than once for a type,
        // but only one result is stored and returned.
        return _factoryByTypeOfInstance.GetOrAdd(typeOfInstance, CreateFactory);
    }

    /// <summary>
    /// typeOfInstance must be a reference type, because MakeGenericType rejects value types for the
    /// class constraint.
    /// </summary>
    private static CoreIOCInstanceProviderFactory CreateFactory(Type typeOfInstance)
        => (CoreIOCInstanceProviderFactory)typeof(CoreIOCInstanceProviderFactory<>)
            .MakeGenericType(typeOfInstance)
            .CreateInstance();

    protected CoreIOCInstanceProviderFactory()
    {
    }

    internal abstract CoreIOCInstanceProvider CreateInstanceProvider(
        CoreIOCContainer container,
        String instanceName,
        eCoreIOCNameResolving nameResolving);
}

internal sealed class CoreIOCInstanceProviderFactory<TInstance> : CoreIOCInstanceProviderFactory
    where TInstance : class
{
    internal override CoreIOCInstanceProvider CreateInstanceProvider(
        CoreIOCContainer container,
        string instanceName,
        eCoreIOCNameResolving nameResolving)
    {
        return new CoreIOCInstanceProvider<TInstance>(container, instanceName, nameResolving);
    }
}
