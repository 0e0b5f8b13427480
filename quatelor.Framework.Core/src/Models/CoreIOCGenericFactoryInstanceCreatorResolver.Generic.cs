/*
 * Resolves a requested closed generic type by closing a configured open class over the same
 * generic arguments. The container's instance creator then builds it, while scoping and lifetime
 * tracking come from the caller-factory base class.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

using System.Collections.Concurrent;

namespace quatelor.Framework.Models;

internal sealed class CoreIOCGenericFactoryInstanceCreatorResolver : CoreIOCGenericCallerFactoryScopeResolver
{
    private readonly Type _typeOfClass;
    private readonly ConcurrentDictionary<Type, Type> _typeOfClassByRequestedType;

    internal CoreIOCGenericFactoryInstanceCreatorResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Type typeOfClass,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : base(container, genericTypeDefinition, filter, options)
    {
        _typeOfClass = typeOfClass;
        _typeOfClassByRequestedType = new ConcurrentDictionary<Type, Type>();
    }

    /// <summary>
    /// The closed class is computed once per requested type. For example, with definition
    /// IRepo&lt;&gt; and class Repo&lt;&gt;, a request for IRepo&lt;int&gt; yields arguments [int]
    /// and so Repo&lt;int&gt;. If creation throws, GetOrAdd stores nothing and the next call tries
    /// again.
    /// </summary>
    private Type GetTypeOfClass(Type requestedType) => _typeOfClassByRequestedType.GetOrAdd(requestedType, CreateTypeOfClass);

    private Type CreateTypeOfClass(Type requestedType)
    {
        if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
        {
            throw new CoreTypeNotSupportedException(requestedType);
        }

        return _typeOfClass.MakeGenericType(genericTypeArguments);
    }

    protected override object CreateInstance(Type requestedType, CoreIOCFactory factory, ICoreIOCParameterDictionary parameterDictionary)
    {
        var typeOfClass = GetTypeOfClass(requestedType);
        // Each call goes through the container's creator with the caller's parameter dictionary.
        // The result is then offered to the lifetime cache.
        var instance = factory.Container.GetInstanceCreator(typeOfClass).CreateInstance(parameterDictionary);

        AddInstanceToLifetimeObjectCache(instance, factory);

        return instance;
    }

    protected override ICoreIOCInstanceFactory CreateInstanceFactory(Type requestedType, CoreIOCFactory factory)
    {
        var typeOfClass = GetTypeOfClass(requestedType);
        return factory.Container.GetInstanceCreator(typeOfClass).CreateInstanceFactory(requestedType);
    }
}
