/*
 * Builds on the plain Type-based TryGetInstance inherited from ICoreTryGetInstanceMethods, adding
 * overloads that take an instance name and, optionally, a name-resolving mode.
 */
using quatelor.Framework.Enums;

using System;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetInstanceMethods : ICoreTryGetInstanceMethods {
        bool TryGetInstance(Type typeOfInstance, string instanceName, [MaybeNullWhen(false)] out object instance);
        bool TryGetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out object instance);
    }
}
