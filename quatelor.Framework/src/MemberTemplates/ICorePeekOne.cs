/*
 * Offers both a Try form, whose out item may be null on false, and a direct Peek that returns the
 * item.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePeekOne<TItem> {
        bool Peek([MaybeNullWhen(false)] out TItem item);
        TItem Peek();
    }
}
