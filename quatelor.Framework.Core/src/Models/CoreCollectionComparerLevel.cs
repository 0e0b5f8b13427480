using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace quatelor.Framework.Models;

/// <summary>
/// One level of a sort: compares the values that valueGetter reads from two items, reversed for a
/// descending sort.
/// </summary>
internal sealed class CoreCollectionComparerLevel<TItem, TValue>(Func<TItem, TValue> valueGetter, IComparer<TValue> valueComparer, ListSortDirection sortDirection) : Comparer<TItem>
{
    private readonly Func<TItem, TValue> _valueGetter = valueGetter;
    private readonly IComparer<TValue> _valueComparer = valueComparer;
    private readonly bool _descending = sortDirection == ListSortDirection.Descending;

    public override int Compare(TItem? x, TItem? y)
    {
        int result = _valueComparer.Compare(_valueGetter(x!), _valueGetter(y!));
        return _descending ? -result : result;
    }
}
