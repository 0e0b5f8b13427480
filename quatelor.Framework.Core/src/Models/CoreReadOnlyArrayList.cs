/*
 * Read-only views over an ICoreArrayList, one for object? items and one generic, that forward
 * Count, Capacity, IsFull and reads by index to the wrapped list without copying it, so later
 * changes to that list show through. Every member that would change contents or capacity is
 * implemented explicitly and throws CoreCollectionIsReadOnlyException, including the interface
 * setters for Capacity and the indexer. Clone and AsReadOnly return the same instance rather than
 * a copy. Search, copy and enumeration come from CoreReadOnlyListBase, which reads through this
 * indexer.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

public class CoreReadOnlyArrayList : CoreReadOnlyListBase<object?>,
    ICoreArrayList<object?>, ICoreCloneable<CoreReadOnlyArrayList>, ICloneable
{
    /// <summary>
    /// The wrapped list, never null after construction. All reads go to it, so index bounds are
    /// checked by it and not here.
    /// </summary>
    private readonly ICoreArrayList<object?> _baseList;


    public int Capacity => _baseList.Capacity;

    /// <summary>
    /// The ICoreArrayListBase contract has a settable Capacity. The getter forwards to the public
    /// property and the setter refuses.
    /// </summary>
    int ICoreArrayListBase<object?>.Capacity
    {
        get => Capacity;
        set => throw new CoreCollectionIsReadOnlyException();
    }

    public override int Count => _baseList.Count;
    public bool IsFull => _baseList.IsFull;


    /// <summary>
    /// Overrides the base's abstract getter, which the base search, copy and ForEach methods call
    /// for each element.
    /// </summary>
    public override object? this[int index] => _baseList[index];

    /// <summary>
    /// IList requires a setter, so this explicit indexer reads like the public one and throws on
    /// write.
    /// </summary>
    object? IList<object?>.this[int index]
    {
        get => _baseList[index];
        set => throw new CoreCollectionIsReadOnlyException();
    }


    /// <summary>
    /// The comparer is taken over only when the wrapped list is a CoreListBase; otherwise the base
    /// constructor falls back to the default comparer. A null argument passes through the 'as' cast
    /// as null, so the base call succeeds and the check below throws ArgumentNullException.
    /// </summary>
    public CoreReadOnlyArrayList(ICoreArrayList<object?> baseList)
        : base((baseList as CoreListBase<object?>)?.EqualityComparer)
    {
        if(baseList == null)
            throw new ArgumentNullException(nameof(baseList));

        _baseList = baseList;
    }

    /// <summary>
    /// A view cannot be changed through itself, so each Clone returns this. The result still
    /// reflects later changes made to the wrapped list.
    /// </summary>
    CoreReadOnlyArrayList ICoreCloneable<CoreReadOnlyArrayList>.Clone() => this;
    ICoreArrayList<object?> ICoreCloneable<ICoreArrayList<object?>>.Clone() => this;
    object ICloneable.Clone() => this;

    /// <summary>
    /// The view is already read-only, so both AsReadOnly forms return this instead of a new
    /// wrapper.
    /// </summary>
    ICoreReadOnlyList<object?> ICoreList<object?>.AsReadOnly() => this;
    IReadOnlyList<object?> ICoreAsReadOnlyList<object?>.AsReadOnly() => this;

    /// <summary>
    /// Trim and every member below are explicit interface implementations that always throw
    /// CoreCollectionIsReadOnlyException. They are reachable only through an interface reference,
    /// so the public surface of the class shows no mutators.
    /// </summary>
    void ICoreTrim.Trim() => throw new CoreCollectionIsReadOnlyException();
    void ICoreTrimSpecificCapacity.Trim(int minimumCapacity) => throw new CoreCollectionIsReadOnlyException();

    void ICollection<object?>.Clear() => throw new CoreCollectionIsReadOnlyException();
    void ICollection<object?>.Add(object? item) => throw new CoreCollectionIsReadOnlyException();
    int ICoreList<object?>.Add(object? item) => throw new CoreCollectionIsReadOnlyException();

    void ICoreAddRange<object?>.AddRange(IEnumerable<object?> items) => throw new CoreCollectionIsReadOnlyException();
    /// <summary>
    /// The async range methods throw synchronously when called, before any ValueTask is returned,
    /// and the source sequence is never enumerated.
    /// </summary>
    ValueTask ICoreAddRangeAsync<object?>.AddRangeAsync(IAsyncEnumerable<object?> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();

    void IList<object?>.Insert(int index, object? item) => throw new CoreCollectionIsReadOnlyException();
    void ICoreInsertRange<object?>.InsertRange(int index, IEnumerable<object?> items) => throw new CoreCollectionIsReadOnlyException();
    ValueTask ICoreInsertRangeAsync<object?>.InsertRangeAsync(int index, IAsyncEnumerable<object?> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();
    void ICoreMove.Move(int oldIndex, int newIndex) => throw new CoreCollectionIsReadOnlyException();
    void ICoreMoveRange.MoveRange(int oldIndex, int newIndex, int count) => throw new CoreCollectionIsReadOnlyException();

    bool ICollection<object?>.Remove(object? item) => throw new CoreCollectionIsReadOnlyException();
    void IList<object?>.RemoveAt(int index) => throw new CoreCollectionIsReadOnlyException();
    int ICoreRemoveAll<object?>.RemoveAll(Predicate<object?> predicate) => throw new CoreCollectionIsReadOnlyException();
    bool ICoreRemoveFirst<object?>.RemoveFirst(Predicate<object?> predicate) => throw new CoreCollectionIsReadOnlyException();
    bool ICoreRemoveLast<object?>.RemoveLast(Predicate<object?> predicate) => throw new CoreCollectionIsReadOnlyException();
    void ICoreRemoveRangeArray.RemoveRange(int index, int count) => throw new CoreCollectionIsReadOnlyException();
    int ICoreRemoveRange<object?>.RemoveRange(IEnumerable<object?> items) => throw new CoreCollectionIsReadOnlyException();
    ValueTask<int> ICoreRemoveRangeAsync<object?>.RemoveRangeAsync(IAsyncEnumerable<object?> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();

    /// <summary>
    /// Sorting in place is refused as well, both for the whole list and for ranges.
    /// </summary>
    void ICoreSort<object?>.Sort() => throw new CoreCollectionIsReadOnlyException();
    void ICoreSort<object?>.Sort(IComparer<object?> comparer) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSort<object?>.Sort(Comparison<object?> comparison) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<object?>.Sort(int startIndex, int count) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<object?>.Sort(int startIndex, int count, IComparer<object?> comparer) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<object?>.Sort(int startIndex, int count, Comparison<object?> comparison) => throw new CoreCollectionIsReadOnlyException();
}

/// <summary>
/// The same view as the object? version above, typed by TItem, with identical behaviour member for
/// member.
/// </summary>
public class CoreReadOnlyArrayList<TItem> : CoreReadOnlyListBase<TItem>,
    ICoreArrayList<TItem>, ICoreCloneable<CoreReadOnlyArrayList<TItem>>, ICloneable
{
    private readonly ICoreArrayList<TItem> _baseList;


    public int Capacity => _baseList.Capacity;

    int ICoreArrayListBase<TItem>.Capacity
    {
        get => Capacity;
        set => throw new CoreCollectionIsReadOnlyException();
    }

    /// <summary>
    /// Count and IsFull are read afresh from the wrapped list on each access.
    /// </summary>
    public override int Count => _baseList.Count;
    public bool IsFull => _baseList.IsFull;


    /// <summary>
    /// Reads forward to the wrapped list with no bounds check of their own, unlike
    /// CoreReadOnlyList.
    /// </summary>
    public override TItem this[int index] => _baseList[index];

    TItem IList<TItem>.this[int index]
    {
        get => _baseList[index];
        set => throw new CoreCollectionIsReadOnlyException();
    }


    /// <summary>
    /// As above, the comparer carries over only from a CoreListBase, and a null argument is caught
    /// after the base call.
    /// </summary>
    public CoreReadOnlyArrayList(ICoreArrayList<TItem> baseList)
        : base((baseList as CoreListBase<TItem>)?.EqualityComparer)
    {
        if(baseList == null)
            throw new ArgumentNullException(nameof(baseList));

        _baseList = baseList;
    }

    /// <summary>
    /// Returns this, so the 'clone' shares state with the wrapped list.
    /// </summary>
    CoreReadOnlyArrayList<TItem> ICoreCloneable<CoreReadOnlyArrayList<TItem>>.Clone() => this;
    ICoreArrayList<TItem> ICoreCloneable<ICoreArrayList<TItem>>.Clone() => this;
    object ICloneable.Clone() => this;

    ICoreReadOnlyList<TItem> ICoreList<TItem>.AsReadOnly() => this;
    IReadOnlyList<TItem> ICoreAsReadOnlyList<TItem>.AsReadOnly() => this;

    /// <summary>
    /// The explicit members from here on always throw CoreCollectionIsReadOnlyException. For the
    /// async ones the throw happens at call time, not on await.
    /// </summary>
    void ICoreTrim.Trim() => throw new CoreCollectionIsReadOnlyException();
    void ICoreTrimSpecificCapacity.Trim(int minimumCapacity) => throw new CoreCollectionIsReadOnlyException();

    void ICollection<TItem>.Clear() => throw new CoreCollectionIsReadOnlyException();
    void ICollection<TItem>.Add(TItem item) => throw new CoreCollectionIsReadOnlyException();
    int ICoreList<TItem>.Add(TItem item) => throw new CoreCollectionIsReadOnlyException();

    void ICoreAddRange<TItem>.AddRange(IEnumerable<TItem> items) => throw new CoreCollectionIsReadOnlyException();
    ValueTask ICoreAddRangeAsync<TItem>.AddRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();

    void IList<TItem>.Insert(int index, TItem item) => throw new CoreCollectionIsReadOnlyException();
    void ICoreInsertRange<TItem>.InsertRange(int index, IEnumerable<TItem> items) => throw new CoreCollectionIsReadOnlyException();
    ValueTask ICoreInsertRangeAsync<TItem>.InsertRangeAsync(int index, IAsyncEnumerable<TItem> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();
    void ICoreMove.Move(int oldIndex, int newIndex) => throw new CoreCollectionIsReadOnlyException();
    void ICoreMoveRange.MoveRange(int oldIndex, int newIndex, int count) => throw new CoreCollectionIsReadOnlyException();

    bool ICollection<TItem>.Remove(TItem item) => throw new CoreCollectionIsReadOnlyException();
    void IList<TItem>.RemoveAt(int index) => throw new CoreCollectionIsReadOnlyException();
    int ICoreRemoveAll<TItem>.RemoveAll(Predicate<TItem> predicate) => throw new CoreCollectionIsReadOnlyException();
    bool ICoreRemoveFirst<TItem>.RemoveFirst(Predicate<TItem> predicate) => throw new CoreCollectionIsReadOnlyException();
    bool ICoreRemoveLast<TItem>.RemoveLast(Predicate<TItem> predicate) => throw new CoreCollectionIsReadOnlyException();
    void ICoreRemoveRangeArray.RemoveRange(int index, int count) => throw new CoreCollectionIsReadOnlyException();
    int ICoreRemoveRange<TItem>.RemoveRange(IEnumerable<TItem> items) => throw new CoreCollectionIsReadOnlyException();
    ValueTask<int> ICoreRemoveRangeAsync<TItem>.RemoveRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken) => throw new CoreCollectionIsReadOnlyException();

    void ICoreSort<TItem>.Sort() => throw new CoreCollectionIsReadOnlyException();
    void ICoreSort<TItem>.Sort(IComparer<TItem> comparer) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSort<TItem>.Sort(Comparison<TItem> comparison) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<TItem>.Sort(int startIndex, int count) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<TItem>.Sort(int startIndex, int count, IComparer<TItem> comparer) => throw new CoreCollectionIsReadOnlyException();
    void ICoreSortRange<TItem>.Sort(int startIndex, int count, Comparison<TItem> comparison) => throw new CoreCollectionIsReadOnlyException();
}
