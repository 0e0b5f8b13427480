/*
 * Resolves generic singletons by relaying to a user-supplied delegate in one of four shapes,
 * keeping the first successful result for each requested type. Unlike the caller-factory relay
 * resolver, no parameter dictionary is ever passed. Any factory argument is the container's own
 * Factory, not the caller's.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

using System.Collections.Concurrent;

namespace quatelor.Framework.Models;

internal sealed class CoreIOCGenericSingletonRelayInstanceResolver : CoreIOCGenericExplicitFactoryScopeResolver
{
    private readonly CoreIOCContainer _container;
    private readonly Delegate _instanceFactory;
    /// <summary>
    /// One instance per requested closed type. With no second cache by closed class, each requested
    /// type calls the delegate separately.
    /// </summary>
    private readonly ConcurrentDictionary<Type, object> _instanceByRequestedType;

    internal CoreIOCGenericSingletonRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Func<ICoreIOCFactory, Type, object> instanceFactory)
        : this(container, genericTypeDefinition, (Delegate)instanceFactory)
    {
    }

    internal CoreIOCGenericSingletonRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Func<ICoreIOCFactory, Type[], object> instanceFactory)
        : this(container, genericTypeDefinition, (Delegate)instanceFactory)
    {
    }

    internal CoreIOCGenericSingletonRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Func<Type, object> instanceFactory)
        : this(container, genericTypeDefinition, (Delegate)instanceFactory)
    {
    }

    internal CoreIOCGenericSingletonRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Func<Type[], object> instanceFactory)
        : this(container, genericTypeDefinition, (Delegate)instanceFactory)
    {
    }

    private CoreIOCGenericSingletonRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        Delegate instanceFactory)
        : base(container, genericTypeDefinition)
    {
        _container = container;
        _instanceFactory = instanceFactory;
        _instanceByRequestedType = new ConcurrentDictionary<Type, object>();
    }

    internal override object Resolve(Type requestedType)
    {
        return GetInstanceByRequestedType(requestedType);
    }

    /// <summary>
    /// If the delegate throws or returns null, GetOrAdd stores nothing and a later request tries
    /// again. Under a race the delegate may run more than once for the same type, and only one
    /// result is kept.
    /// </summary>
    private object GetInstanceByRequestedType(Type requestedType) => _instanceByRequestedType.GetOrAdd(requestedType, CreateInstanceByRequestedType);

    private object CreateInstanceByRequestedType(Type requestedType)
    {
        object instanceCreated;

        switch (_instanceFactory)
        {
            case Func<ICoreIOCFactory, Type, object> func:
                // The container's Factory is passed, whichever caller triggered the first resolve
                // of this type.
                instanceCreated = func.Invoke(_container.Factory, requestedType);
                break;

            case Func<ICoreIOCFactory, Type[], object> func:
                // Type[] shapes get the arguments extracted against GenericTypeDefinition; an
                // unmatched request throws before the delegate runs.
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                instanceCreated = func.Invoke(_container.Factory, genericTypeArguments);
                break;

            case Func<Type, object> func:
                instanceCreated = func.Invoke(requestedType);
                break;

            case Func<Type[], object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments2))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                instanceCreated = func.Invoke(genericTypeArguments2);
                break;

            default:
                throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()), nameof(CreateInstanceByRequestedType));
        }

        // Rejecting null here also keeps null out of the singleton cache.
        if (instanceCreated == null)
        {
            throw new CoreIOCInstanceFactoryReturnedNullException();
        }

        return instanceCreated;
    }
}
