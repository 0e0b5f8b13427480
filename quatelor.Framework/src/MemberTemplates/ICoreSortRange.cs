/*
 * Sort restricted to count elements starting at startIndex, either with the default comparison, a
 * nullable IComparer<TItem> or a Comparison<TItem>.
 */
using System;

using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSortRange<out TItem> {
        void Sort(int startIndex, int count);
        void Sort(int startIndex, int count, IComparer<TItem>? comparer);
        void Sort(int startIndex, int count, Comparison<TItem> comparison);
    }
}
