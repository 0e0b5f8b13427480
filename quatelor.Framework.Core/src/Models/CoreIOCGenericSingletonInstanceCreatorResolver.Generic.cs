/*
 * Resolves generic singletons built by the container's instance creator for the open class closed
 * over the request's generic arguments, with no parameters and no calling factory. Two caches sit
 * in series: one maps requested type to instance, the other maps closed class to instance. As a
 * result, different requested types that yield the same closed class share one object.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

using System.Collections.Concurrent;

namespace quatelor.Framework.Models;

internal sealed class CoreIOCGenericSingletonInstanceCreatorResolver : CoreIOCGenericExplicitFactoryScopeResolver
{
    private readonly CoreIOCContainer _container;
    private readonly Type _typeOfClass;
    private readonly ConcurrentDictionary<Type, object> _instanceByRequestedType;
    private readonly ConcurrentDictionary<Type, object> _instanceByTypeOfClass;

    internal CoreIOCGenericSingletonInstanceCreatorResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Type typeOfClass)
        : base(container, genericTypeDefinition)
    {
        _container = container;
        _typeOfClass = typeOfClass;
        _instanceByRequestedType = new ConcurrentDictionary<Type, object>();
        _instanceByTypeOfClass = new ConcurrentDictionary<Type, object>();
    }

    internal override object Resolve(Type requestedType)
    {
        return GetInstanceByRequestedType(requestedType);
    }

    /// <summary>
    /// ConcurrentDictionary.GetOrAdd can run the creation callback more than once when threads race
    /// on a new key. Only one result is stored, and all the racing callers get that one.
    /// </summary>
    private object GetInstanceByRequestedType(Type requestedType) => _instanceByRequestedType.GetOrAdd(requestedType, CreateInstanceByRequestedType);

    private object CreateInstanceByRequestedType(Type requestedType)
    {
        if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
        {
            throw new CoreTypeNotSupportedException(requestedType);
        }

        var typeOfClass = _typeOfClass.MakeGenericType(genericTypeArguments);

        return GetInstanceByTypeOfClass(typeOfClass);
    }

    private object GetInstanceByTypeOfClass(Type typeOfClass)
    {
        return _instanceByTypeOfClass.GetOrAdd(typeOfClass, CreateInstanceByTypeOfClass);
    }

    private object CreateInstanceByTypeOfClass(Type typeOfClass)
    {
        return _container.GetInstanceCreator(typeOfClass).CreateInstance();
    }
}
