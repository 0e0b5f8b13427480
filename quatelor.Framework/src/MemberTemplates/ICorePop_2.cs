/*
 * Keyed pop: on false both the out item and the key may be null; the direct form returns the item
 * and passes the key out.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePop<TKey, TItem> {
        bool Pop([MaybeNullWhen(false)] out TItem item, [MaybeNullWhen(false)] out TKey key);
        TItem Pop(out TKey key);
    }
}
