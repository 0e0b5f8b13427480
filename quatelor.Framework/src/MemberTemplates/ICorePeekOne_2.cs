/*
 * Keyed peek: on false both the out item and the out key may be null; the direct form returns the
 * item and passes the key out.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePeekOne<TKey, TItem> {
        bool Peek([MaybeNullWhen(false)] out TItem item, [MaybeNullWhen(false)] out TKey key);
        TItem Peek(out TKey key);
    }
}
