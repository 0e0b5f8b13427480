/*
 * Adds named lookups to the generic TryGetInstanceOf inherited from ICoreTryGetInstanceOfMethods;
 * a name can be paired with a name-resolving mode.
 */
using quatelor.Framework.Enums;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetInstanceOfMethods : ICoreTryGetInstanceOfMethods {
        bool TryGetInstanceOf<TInstance>(string instanceName, [MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
        bool TryGetInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
    }
}
