/*
 * Finishes a registration begun through ICoreIOCGenericRegistrationInitiator by choosing how
 * instances are supplied. Every member returns void, so each call ends the chain. The singleton,
 * scoped and transient forms each accept either a factory or a concrete Type, while AsRouteTo
 * takes another Type instead of a supplier. The parameterless forms come from
 * ICoreIOCRegistrationSuccessorBase. Each factory returns object, so nothing ties its result to
 * the registered interface at compile time.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCGenericRegistrationSuccessor : ICoreIOCRegistrationSuccessorBase
{
    /// <summary>
    /// Singleton factories come in four shapes: with or without the ICoreIOCFactory, and receiving
    /// either one Type or a Type array. Unlike the scoped and transient forms, none of them
    /// receives an ICoreIOCParameterDictionary.
    /// </summary>
    void AsSingleton(Func<ICoreIOCFactory, Type, object> instanceFactory);
    void AsSingleton(Func<ICoreIOCFactory, Type[], object> instanceFactory);
    void AsSingleton(Func<Type, object> instanceFactory);
    void AsSingleton(Func<Type[], object> instanceFactory);
    void AsSingleton(Type typeOfClass);
    /// <summary>
    /// Each obsolete AsInstancePerScope overload takes exactly the parameters of the AsScoped
    /// overload with the same delegate, so renaming the call still compiles unchanged.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<ICoreIOCFactory, Type, object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<ICoreIOCFactory, Type[], object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<Type, object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Func<Type[], object> instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Type typeOfClass, CoreIOCScopeOptions options = default);
    /// <summary>
    /// Every scoped overload takes an optional CoreIOCScopeOptions, which uses its default value
    /// when omitted. The richest factory receives an ICoreIOCParameterDictionary alongside the
    /// ICoreIOCFactory and the Type.
    /// </summary>
    void AsScoped(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Func<ICoreIOCFactory, Type, object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Func<ICoreIOCFactory, Type[], object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Func<Type, object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Func<Type[], object> instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Type typeOfClass, CoreIOCScopeOptions options = default);
    /// <summary>
    /// Likewise, each obsolete AsInstancePerCall overload matches an AsTransient overload parameter
    /// for parameter.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<ICoreIOCFactory, Type, object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<ICoreIOCFactory, Type[], object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<Type, object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Func<Type[], object> instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Type typeOfClass);
    /// <summary>
    /// Transient registrations have the same seven shapes as the scoped ones, six delegates plus a
    /// class Type, but they take no scope options.
    /// </summary>
    void AsTransient(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory);
    void AsTransient(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory);
    void AsTransient(Func<ICoreIOCFactory, Type, object> instanceFactory);
    void AsTransient(Func<ICoreIOCFactory, Type[], object> instanceFactory);
    void AsTransient(Func<Type, object> instanceFactory);
    void AsTransient(Func<Type[], object> instanceFactory);
    void AsTransient(Type typeOfClass);
    /// <summary>
    /// Across the six routing overloads the name is optional, and eCoreIOCNameResolving is allowed
    /// only together with a name. eCoreIOCRouteMode is optional in every combination, so
    /// AsRouteTo(t, "a", resolving) passes no route mode at all.
    /// </summary>
    void AsRouteTo(Type typeOfReference);
    void AsRouteTo(Type typeOfReference, eCoreIOCRouteMode routeMode);
    void AsRouteTo(Type typeOfReference, string instanceName);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCRouteMode routeMode);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode);
}
