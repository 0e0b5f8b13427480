/*
 * Generic Try lookup of a TDerivedInstance that must be TInstance or derive from it; on false the
 * out value may be null.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTryGetInstanceOfMethods<in TInstance> where TInstance : class {
        bool TryGetInstanceOf<TDerivedInstance>([MaybeNullWhen(false)] out TDerivedInstance instance) where TDerivedInstance : class, TInstance;
    }
}
