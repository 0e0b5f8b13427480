/*
 * Starts a registration keyed by a runtime Type, with an optional name. The Try forms also take a
 * search scope that defaults to IncludeAncestors, and all four return the same generic successor.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent;

public interface ICoreIOCGenericRegistrationInitiator
{
    ICoreIOCGenericRegistrationSuccessor RegisterGeneric(Type typeOfInterface, string instanceName);
    ICoreIOCGenericRegistrationSuccessor RegisterGeneric(Type typeOfInterface);
    ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric(Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors);
    ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric(Type typeOfInterface, eCoreIOCSearchScope searchScope = eCoreIOCSearchScope.IncludeAncestors);
}
