/*
 * Declares RemoveLast, which takes a Predicate<TItem> and returns a bool.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveLast<out TItem> {
        bool RemoveLast(Predicate<TItem> predicate);
    }
}
