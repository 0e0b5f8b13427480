/*
 * Base generic Try lookup for a reference type; on false the out value may be null.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTryGetInstanceOfMethods {
        bool TryGetInstanceOf<TInstance>([MaybeNullWhen(false)] out TInstance instance) where TInstance : class;
    }
}
