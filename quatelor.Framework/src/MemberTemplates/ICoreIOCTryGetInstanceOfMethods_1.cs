/*
 * Variant bound to a base type TInstance. Each lookup asks for a TDerivedInstance, which must be a
 * reference type that is TInstance or derives from it. Because of the in modifier, an
 * implementation for a base type can be used where one for a more derived type is expected.
 */
using quatelor.Framework.Enums;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetInstanceOfMethods<in TInstance> : ICoreTryGetInstanceOfMethods<TInstance> where TInstance : class {
        bool TryGetInstanceOf<TDerivedInstance>(string instanceName, [MaybeNullWhen(false)] out TDerivedInstance instance) where TDerivedInstance : class, TInstance;
        bool TryGetInstanceOf<TDerivedInstance>(string instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out TDerivedInstance instance) where TDerivedInstance : class, TInstance;
    }
}
