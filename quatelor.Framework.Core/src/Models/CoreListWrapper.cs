/*
 * Wraps any IList<TItem> without copying it; Count, the indexer, IsReadOnly, enumeration, Add,
 * Insert, RemoveAt, Clear, Remove, Contains and CopyTo(array, index) are forwarded to it.
 * Inherited operations such as IndexOf, range and move go through the forwarded indexer and
 * EqualityComparer.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models;

[ExcludeFromCodeCoverage]
public class CoreListWrapper<TItem> :
    CoreListBase<TItem>
{
    private readonly IList<TItem> _baseList;


    public override int Count =>
        _baseList.Count;


    public override bool IsReadOnly =>
        _baseList.IsReadOnly;


    public override TItem this[int index]
    {
        get => _baseList[index];
        set => _baseList[index] = value;
    }


    public CoreListWrapper(
        IList<TItem> baseList,
        IEqualityComparer<TItem>? equalityComparer = null
    ) : base(equalityComparer)
    {
        if (baseList is null)
            throw new ArgumentNullException(nameof(baseList));

        _baseList = baseList;
    }


    public override IEnumerator<TItem> GetEnumerator() =>
        _baseList.GetEnumerator();


    public override void Clear() =>
        _baseList.Clear();

    public override int Add(TItem item)
    {
        int listCount = _baseList.Count;

        _baseList.Add(item);

        // The count before the call is the new item's index when the base list appends at its end.
        return listCount;
    }

    public override void Insert(
        int index,
        TItem item
    ) =>
        _baseList.Insert(index, item);


    public override void RemoveAt(
        int index
    ) =>
        _baseList.RemoveAt(index);


    /// <summary>
    /// Remove and Contains use the base list's own equality, not EqualityComparer, while the
    /// inherited IndexOf uses EqualityComparer.
    /// </summary>
    public override bool Remove(
        TItem item
    ) =>
        _baseList.Remove(item);


    public override bool Contains(
        TItem item
    ) =>
        _baseList.Contains(item);


    public override void CopyTo(
        TItem[] array,
        int arrayIndex
    ) =>
        _baseList.CopyTo(array, arrayIndex);
}
