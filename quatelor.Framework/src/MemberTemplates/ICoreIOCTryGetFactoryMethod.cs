/*
 * Tries to obtain an ICoreIOCFactory; on false the out factory may be null.
 */
using quatelor.Framework.Components;

using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCTryGetFactoryMethod {
        bool TryGetFactory([MaybeNullWhen(false)] out ICoreIOCFactory factory);
    }
}
