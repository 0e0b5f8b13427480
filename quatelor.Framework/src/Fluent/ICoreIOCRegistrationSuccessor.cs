/*
 * Untyped successor returned by the Type-based Register and TryRegister. Each member names the
 * implementing class by Type and returns void, which ends the chain. The class, instance and
 * factory arrive as Type, object and Delegate, so nothing here ties them to the registered
 * interface at compile time; the generic successor does that through its constraints.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCRegistrationSuccessor : ICoreIOCRegistrationSuccessorBase
{
    /// <summary>
    /// A singleton can be given as a factory Delegate, as a ready instance or as the class alone.
    /// The parameterless form is inherited from ICoreIOCRegistrationSuccessorBase.
    /// </summary>
    void AsSingleton(Type typeOfClass, Delegate instanceFactory);
    void AsSingleton(Type typeOfClass, object instance);
    void AsSingleton(Type typeOfClass);
    void AsScoped(Type typeOfClass, Delegate instanceFactory, CoreIOCScopeOptions options = default);
    void AsScoped(Type typeOfClass, CoreIOCScopeOptions options = default);
    /// <summary>
    /// The obsolete forms match AsScoped and AsTransient argument for argument.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Type typeOfClass, Delegate instanceFactory, CoreIOCScopeOptions options = default);
    [Obsolete("Will be removed in a future release. Use AsScoped instead.")]
    void AsInstancePerScope(Type typeOfClass, CoreIOCScopeOptions options = default);
    void AsTransient(Type typeOfClass, Delegate instanceFactory);
    void AsTransient(Type typeOfClass);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Type typeOfClass, Delegate instanceFactory);
    [Obsolete("Will be removed in a future release. Use AsTransient instead.")]
    void AsInstancePerCall(Type typeOfClass);
    void AsRouteTo(Type typeOfReference);
    void AsRouteTo(Type typeOfReference, eCoreIOCRouteMode routeMode);
    void AsRouteTo(Type typeOfReference, string instanceName);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCRouteMode routeMode);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving);
    void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode);
}
