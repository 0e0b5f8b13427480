/*
 * Typed successor returned by the generic Register<TInterface> and TryRegister<TInterface>. Each
 * method names the implementing class as TClass or TReference, which must be a class assignable to
 * TInterface, so a mismatched class fails to compile. Every member returns void and ends the
 * chain. TInterface is contravariant: a successor for IBase can be used where one for IDerived is
 * expected, because any class accepted for IDerived also satisfies IBase.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCRegistrationSuccessor<in TInterface> : ICoreIOCRegistrationSuccessorBase where TInterface : class
{
    /// <summary>
    /// A singleton can be supplied by a factory receiving ICoreIOCFactory, a parameterless factory,
    /// a Lazy wrapper, a ready instance or just the class. None of these takes a parameter
    /// dictionary.
    /// </summary>
    void AsSingletonOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) where TClass : class, TInterface;
    void AsSingletonOf<TClass>(Func<TClass> instanceFactory) where TClass : class, TInterface;
    void AsSingletonOf<TClass>(Lazy<TClass> encapsulatedInstance) where TClass : class, TInterface;
    void AsSingletonOf<TClass>(TClass instance) where TClass : class, TInterface;
    void AsSingletonOf<TClass>() where TClass : class, TInterface;
    /// <summary>
    /// Scoped and transient forms share four shapes: a factory with ICoreIOCFactory and
    /// ICoreIOCParameterDictionary, a factory with ICoreIOCFactory, a parameterless factory, or the
    /// class only. Only the scoped forms, obsolete ones included, take CoreIOCScopeOptions.
    /// </summary>
    void AsScopedOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    void AsScopedOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    void AsScopedOf<TClass>(Func<TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    void AsScopedOf<TClass>(CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    /// <summary>
    /// The obsolete AsInstancePerScopeOf and AsInstancePerCallOf overloads match AsScopedOf and
    /// AsTransientOf shape for shape.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use AsScopedOf instead.")]
    void AsInstancePerScopeOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsScopedOf instead.")]
    void AsInstancePerScopeOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsScopedOf instead.")]
    void AsInstancePerScopeOf<TClass>(Func<TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsScopedOf instead.")]
    void AsInstancePerScopeOf<TClass>(CoreIOCScopeOptions options = default) where TClass : class, TInterface;
    void AsTransientOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory) where TClass : class, TInterface;
    void AsTransientOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) where TClass : class, TInterface;
    void AsTransientOf<TClass>(Func<TClass> instanceFactory) where TClass : class, TInterface;
    void AsTransientOf<TClass>() where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsTransientOf instead.")]
    void AsInstancePerCallOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsTransientOf instead.")]
    void AsInstancePerCallOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsTransientOf instead.")]
    void AsInstancePerCallOf<TClass>(Func<TClass> instanceFactory) where TClass : class, TInterface;
    [Obsolete("Will be removed in a future release. Use AsTransientOf instead.")]
    void AsInstancePerCallOf<TClass>() where TClass : class, TInterface;
    /// <summary>
    /// Routing uses TReference under the same constraint, so it must be a class assignable to
    /// TInterface. The name, eCoreIOCNameResolving and eCoreIOCRouteMode combine as they do in the
    /// untyped successor.
    /// </summary>
    void AsRouteTo<TReference>() where TReference : class, TInterface;
    void AsRouteTo<TReference>(eCoreIOCRouteMode routeMode) where TReference : class, TInterface;
    void AsRouteTo<TReference>(string instanceName) where TReference : class, TInterface;
    void AsRouteTo<TReference>(string instanceName, eCoreIOCRouteMode routeMode) where TReference : class, TInterface;
    void AsRouteTo<TReference>(string instanceName, eCoreIOCNameResolving nameResolving) where TReference : class, TInterface;
    void AsRouteTo<TReference>(string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode) where TReference : class, TInterface;
}
