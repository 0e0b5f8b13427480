/*
 * Orders sorter nodes by their items through the comparer chain, with nulls first and ties broken
 * by NodeId. Distinct nodes with distinct IDs therefore never compare equal, so a binary search
 * always finds an insertion point.
 */
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

internal sealed class CoreCollectionSorterNodeComparer<TItem>
    (
        CoreCollectionComparerChain<TItem> itemComparer
    )
    : Comparer<CoreCollectionSorterNode<TItem>>
{
    private readonly CoreCollectionComparerChain<TItem> _itemComparer = itemComparer;

    public override int Compare(CoreCollectionSorterNode<TItem>? x, CoreCollectionSorterNode<TItem>? y)
    {
        if (x is null)
        {
            return y is null ? 0 : -1;
        }

        if (y is null)
        {
            return 1;
        }

        var result = _itemComparer.Compare(x.Item, y.Item);
        if (result is not 0)
        {
            return result;
        }

        return x.NodeId.CompareTo(y.NodeId);
    }
}
