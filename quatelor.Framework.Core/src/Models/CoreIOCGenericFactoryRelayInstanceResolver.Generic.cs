/*
 * Resolves a requested generic type by relaying to a user-supplied delegate in one of six shapes.
 * The shapes differ in whether they receive the calling factory and the parameter dictionary, and
 * whether they get the full requested type or only its generic arguments. Every public constructor
 * funnels into the private one, which stores the delegate untyped. CreateInstance and
 * CreateInstanceFactory then recover the shape by switching on the delegate's runtime type. Scoped
 * caching, instance-factory caching and lifetime tracking come from the caller-factory base class.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

internal sealed class CoreIOCGenericFactoryRelayInstanceResolver : CoreIOCGenericCallerFactoryScopeResolver
{
    /// <summary>
    /// Holds the delegate passed to one of the six public constructors, stored as Delegate so a
    /// single field serves every shape.
    /// </summary>
    private readonly Delegate _instanceFactory;

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<ICoreIOCFactory, Type, object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<ICoreIOCFactory, Type[], object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<Type, object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    internal CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Func<Type[], object> instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : this(container, genericTypeDefinition, filter, (Delegate)instanceFactory, options)
    {
    }

    /// <summary>
    /// Shared by every public constructor once the typed delegate has been cast up to Delegate.
    /// </summary>
    private CoreIOCGenericFactoryRelayInstanceResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Delegate instanceFactory,
        CoreIOCCallerFactoryScopeResolverOptions options)
        : base(container, genericTypeDefinition, filter, options)
    {
        _instanceFactory = instanceFactory;
    }

    protected override object CreateInstance(Type requestedType, CoreIOCFactory factory, ICoreIOCParameterDictionary parameterDictionary)
    {
        object instance;

        // Shapes taking Type get the closed requested type as is. Shapes taking Type[] get the
        // arguments extracted against GenericTypeDefinition, and a request that yields none throws
        // CoreTypeNotSupportedException before the delegate runs.
        switch (_instanceFactory)
        {
            case Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> func:
                instance = func.Invoke(factory, requestedType, parameterDictionary);
                break;

            case Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                instance = func.Invoke(factory, genericTypeArguments, parameterDictionary);
                break;

            case Func<ICoreIOCFactory, Type, object> func:
                // The shapes without a dictionary receive no parameters, so anything the caller
                // passed in parameterDictionary is not seen by the delegate.
                instance = func.Invoke(factory, requestedType);
                break;

            case Func<ICoreIOCFactory, Type[], object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArgumentsFactory))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                instance = func.Invoke(factory, genericTypeArgumentsFactory);
                break;

            case Func<Type, object> func:
                // Factory-free shapes see neither the calling factory nor the parameters.
                instance = func.Invoke(requestedType);
                break;

            case Func<Type[], object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments2))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                instance = func.Invoke(genericTypeArguments2);
                break;

            // Reached only when the stored delegate matches none of the six patterns. The
            // operation name is passed along as context for the exception.
            default:
                throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()), "CreateInstance");
        }

        // A null from the delegate is rejected before lifetime tracking, so this method never
        // hands null to the lifetime cache or to the scope cache in Resolve.
        if (instance == null)
        {
            throw new CoreIOCInstanceFactoryReturnedNullException();
        }

        // Tracking happens only after a non-null result, so a throwing delegate leaves the
        // lifetime cache untouched.
        AddInstanceToLifetimeObjectCache(instance, factory);
        return instance;
    }

    protected override ICoreIOCInstanceFactory CreateInstanceFactory(Type requestedType, CoreIOCFactory factory)
    {
        // Mirrors the dispatch in CreateInstance, but passes the delegate to
        // CoreIOCGenericFactoryRelayInstanceFactory.Create instead of calling it, together with
        // the requested type and the calling factory.
        switch (_instanceFactory)
        {
            case Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> func:
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func);

            case Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> func:
                // Generic arguments are extracted now, so an unsupported requested type fails when
                // the instance factory is built rather than when it is used.
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func, genericTypeArguments);

            case Func<ICoreIOCFactory, Type, object> func:
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func);

            case Func<ICoreIOCFactory, Type[], object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArgumentsFactory))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func, genericTypeArgumentsFactory);

            case Func<Type, object> func:
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func);

            case Func<Type[], object> func:
                if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments2))
                {
                    throw new CoreTypeNotSupportedException(requestedType);
                }
                return CoreIOCGenericFactoryRelayInstanceFactory.Create(requestedType, factory, func, genericTypeArguments2);

            default:
                throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()), "CreateInstanceFactory");
        }
    }
}
