/*
 * Tries to report the eCoreIOCLifetime of a runtime Type, optionally selected by instance name and
 * by name-resolving mode. The out lifetime is an enum, so it has no MaybeNull annotation.
 */
using quatelor.Framework.Enums;

using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetLifetimeMethods {
        bool TryGetLifetime(Type typeOfInstance, out eCoreIOCLifetime lifetime);
        bool TryGetLifetime(Type typeOfInstance, string instanceName, out eCoreIOCLifetime lifetime);
        bool TryGetLifetime(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime);
    }
}
