/*
 * RemoveAll returns an int; TItem can be out because it appears only as the input of a Predicate.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveAll<out TItem> {
        int RemoveAll(Predicate<TItem> predicate);
    }
}
