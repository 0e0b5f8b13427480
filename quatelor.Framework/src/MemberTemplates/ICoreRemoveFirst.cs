/*
 * Declares RemoveFirst, which takes a Predicate<TItem> and returns a bool.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveFirst<out TItem> {
        bool RemoveFirst(Predicate<TItem> predicate);
    }
}
