/*
 * Serves a closed generic request by forwarding it to another registration. The reference open
 * definition is closed over the requested type's arguments, and that closed type is cached per
 * requested type. The container's route lookup then finds the target registration, and its
 * resolver does the creating, or supplies an instance factory. The base class decides when
 * CreateInstance and CreateInstanceFactory run: for the Scoped filter only on a scope-cache miss,
 * and for instance factories only on a miss in the caller factory's cache. Singleton targets are
 * rejected.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

using System.Collections.Concurrent;

namespace quatelor.Framework.Models;

/// <summary>
/// Resolves by forwarding to another registration whose open definition is closed over the same
/// type arguments, for example IReader&lt;int&gt; routed to Reader&lt;int&gt;.
/// </summary>
internal sealed class CoreIOCGenericFactoryRouteResolver : CoreIOCGenericCallerFactoryScopeResolver
{
    /// <summary>
    /// Open definition closed over the requested arguments, so a request for IReader&lt;int&gt;
    /// with Reader&lt;&gt; here becomes Reader&lt;int&gt;.
    /// </summary>
    private readonly Type _referenceTypeDefinition;
    private readonly string? _referenceInstanceName;
    private readonly eCoreIOCNameResolving _nameResolving;
    private readonly eCoreIOCRouteMode _routeMode;
    /// <summary>
    /// Maps each requested closed type to its closed reference type, so MakeGenericType is not
    /// repeated on later calls for the same type.
    /// </summary>
    private readonly ConcurrentDictionary<Type, Type> _typeOfReferenceByRequestedType;

    internal CoreIOCGenericFactoryRouteResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition,
        eCoreIOCMappingFilter filter,
        Type referenceTypeDefinition,
        string? referenceInstanceName,
        eCoreIOCNameResolving nameResolving,
        eCoreIOCRouteMode routeMode)
        : base(container, genericTypeDefinition, filter, default)
    {
        _referenceTypeDefinition = referenceTypeDefinition;
        _referenceInstanceName = referenceInstanceName;
        _nameResolving = nameResolving;
        _routeMode = routeMode;
        _typeOfReferenceByRequestedType = new();
    }

    /// <summary>
    /// Runs on every CreateInstance and CreateInstanceFactory call, because only the closed type is
    /// cached here and the registration itself is not.
    /// </summary>
    private CoreIOCRegistrationBase GetRegistration(CoreIOCFactory factory, Type typeOfReference)
    {
        // The route lookup supplies its own exception on failure, which is rethrown as is.
        if (!factory.Container.TryResolveRoute(typeOfReference, _referenceInstanceName, _nameResolving, _routeMode, out CoreIOCRegistrationBase? registrationResult, out Exception? exceptionResult))
        {
            throw exceptionResult;
        }
        return registrationResult;
    }

    private Type GetTypeOfReference(Type requestedType) => _typeOfReferenceByRequestedType.GetOrAdd(requestedType, CreateTypeOfReference);

    private Type CreateTypeOfReference(Type requestedType)
    {
        // A requested type that yields no generic arguments is reported as unsupported. Because
        // the throw happens inside GetOrAdd, nothing is stored for that type, and the next request
        // tries again.
        if (!TryGetGenericTypeArguments(requestedType, out var genericTypeArguments))
        {
            throw new CoreTypeNotSupportedException(requestedType);
        }
        // MakeGenericType throws if the argument count or constraints do not fit the reference
        // definition.
        return _referenceTypeDefinition.MakeGenericType(genericTypeArguments);
    }

    protected override object CreateInstance(Type requestedType, CoreIOCFactory factory, ICoreIOCParameterDictionary parameterDictionary)
    {
        var typeOfReference = GetTypeOfReference(requestedType);
        var registration = GetRegistration(factory, typeOfReference);

        // Only per-call and per-scope targets can be routed to; a singleton target is rejected
        // with a dedicated exception. Generic targets are given the closed reference type.
        object instance = registration switch
        {
            CoreIOCInstancePerCallRegistration registrationPerCall => registrationPerCall.Resolver.Resolve(factory, parameterDictionary),
            CoreIOCGenericInstancePerCallRegistration registrationPerCall => registrationPerCall.Resolver.Resolve(typeOfReference, factory, parameterDictionary),
            CoreIOCInstancePerScopeRegistration registrationPerScope => registrationPerScope.Resolver.Resolve(factory, parameterDictionary),
            CoreIOCGenericInstancePerScopeRegistration registrationPerScope => registrationPerScope.Resolver.Resolve(typeOfReference, factory, parameterDictionary),
            CoreIOCSingletonRegistration _ => throw new CoreIOCTypeIsRegisteredAsSingletonException(typeOfReference, _referenceInstanceName),
            CoreIOCGenericSingletonRegistration _ => throw new CoreIOCTypeIsRegisteredAsSingletonException(typeOfReference, _referenceInstanceName),
            _ => throw new CoreTypeNotSupportedException(registration.GetType())
        };
        return instance;
    }

    protected override ICoreIOCInstanceFactory CreateInstanceFactory(Type requestedType, CoreIOCFactory factory)
    {
        var typeOfReference = GetTypeOfReference(requestedType);
        var registration = GetRegistration(factory, typeOfReference);

        // Mirrors CreateInstance, but non-generic targets are also passed the requested type,
        // while generic targets receive the closed reference type.
        ICoreIOCInstanceFactory instanceFactory = registration switch
        {
            CoreIOCInstancePerCallRegistration registrationPerCall => registrationPerCall.Resolver.GetInstanceFactory(requestedType, factory),
            CoreIOCGenericInstancePerCallRegistration registrationPerCall => registrationPerCall.Resolver.GetInstanceFactory(typeOfReference, factory),
            CoreIOCInstancePerScopeRegistration registrationPerScope => registrationPerScope.Resolver.GetInstanceFactory(requestedType, factory),
            CoreIOCGenericInstancePerScopeRegistration registrationPerScope => registrationPerScope.Resolver.GetInstanceFactory(typeOfReference, factory),
            CoreIOCSingletonRegistration _ => throw new CoreIOCTypeIsRegisteredAsSingletonException(typeOfReference, _referenceInstanceName),
            CoreIOCGenericSingletonRegistration _ => throw new CoreIOCTypeIsRegisteredAsSingletonException(typeOfReference, _referenceInstanceName),
            _ => throw new CoreTypeNotSupportedException(registration.GetType())
        };

        // The base GetInstanceFactory stores this result in the caller factory's
        // InstanceFactoryCache under the requested type's key, not the reference type's key.
        return instanceFactory;
    }
}
