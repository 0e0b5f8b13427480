/*
 * Offers a Try form of Pop, whose out item may be null on false, and a direct form that returns
 * the item.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePop<TItem> {
        bool Pop([MaybeNullWhen(false)] out TItem item);
        TItem Pop();
    }
}
