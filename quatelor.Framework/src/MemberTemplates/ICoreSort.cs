/*
 * Sort overloads: a default sort, a sort with a nullable IComparer<TItem>, and a sort with a
 * Comparison<TItem> delegate.
 */
using System;

using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSort<out TItem> {
        void Sort();
        void Sort(IComparer<TItem>? comparer);
        void Sort(Comparison<TItem> comparison);
    }
}
