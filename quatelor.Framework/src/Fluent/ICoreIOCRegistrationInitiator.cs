/*
 * Starts a registration for an interface, with an optional name. The generic forms return a
 * successor typed on TInterface, which can check the implementing class at compile time. The Type
 * forms return the untyped successor.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCRegistrationInitiator
{
    ICoreIOCRegistrationSuccessor<TInterface> Register<TInterface>(string instanceName) where TInterface : class;
    ICoreIOCRegistrationSuccessor<TInterface> Register<TInterface>() where TInterface : class;
    ICoreIOCRegistrationSuccessor Register(Type typeOfInterface, string instanceName);
    ICoreIOCRegistrationSuccessor Register(Type typeOfInterface);
    /// <summary>
    /// The Try forms take the same arguments plus an eCoreIOCSearchScope, which is IncludeAncestors
    /// when omitted.
    /// </summary>
    ICoreIOCRegistrationSuccessor<TInterface> TryRegister<TInterface>(string instanceName, eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors) where TInterface : class;
    ICoreIOCRegistrationSuccessor<TInterface> TryRegister<TInterface>(eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors) where TInterface : class;
    ICoreIOCRegistrationSuccessor TryRegister(Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors);
    ICoreIOCRegistrationSuccessor TryRegister(Type typeOfInterface, eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors);
}
