/*
 * Compares the (item, error) pairs that async queues store, so that a caller's item comparer
 * applies to the item half while exceptions use the default Exception comparer. Equals and
 * GetHashCode handle a null half the same way, so the hash of each pair depends only on its
 * non-null parts.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CoreAsyncQueueItemEqualityComparer<TItem> : EqualityComparer<(TItem Item, Exception Error)>
{
    private readonly IEqualityComparer<TItem> _itemEqualityComparer;
    private readonly EqualityComparer<Exception> _errorEqualityComparer;

    internal CoreAsyncQueueItemEqualityComparer(IEqualityComparer<TItem> itemEqualityComparer)
    {
        _itemEqualityComparer = itemEqualityComparer;
        _errorEqualityComparer = EqualityComparer<Exception>.Default;
    }

    public override bool Equals((TItem Item, Exception Error) x, (TItem Item, Exception Error) y)
    {
        var (xItem, xError) = x;
        var (yItem, yError) = y;

        // Null-ness must match on both halves before any comparer runs; for example, (null, ex)
        // against (5, ex) returns false at once.
        if ((xItem is null) != (yItem is null) || (xError is null) != (yError is null))
        {
            return false;
        }

        // A half that is null on both sides counts as equal, so each comparer is only ever called
        // with two non-null values.
        return (xError is null || _errorEqualityComparer.Equals(xError, yError)) && (xItem is null || _itemEqualityComparer.Equals(xItem, yItem));
    }

    public override int GetHashCode((TItem Item, Exception Error) obj)
    {
        var (item, error) = obj;
        var hashCode = CoreHashCode.New;

        // A null half appends an empty marker rather than being skipped, which keeps (x, null) and
        // (null, x) in distinct positions of the hash.
        hashCode = item is null ? hashCode.AppendEmpty() : hashCode.AppendItem(item, _itemEqualityComparer);
        hashCode = error is null ? hashCode.AppendEmpty() : hashCode.AppendItem(error, _errorEqualityComparer);

        return hashCode.GetHashCode();
    }
}
