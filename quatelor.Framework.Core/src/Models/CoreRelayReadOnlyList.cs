/*
 * Builds a list view from optional delegates. Count and the indexer throw
 * CoreMemberAccessNotSupportedException when their delegate is null, and every other member calls
 * its delegate if it is set, else the base implementation.
 */
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Read-only list whose members call the given delegates; a member without its delegate falls
/// back to count and item access, and fails where those are missing too.
/// </summary>
public sealed class CoreRelayReadOnlyList<TItem> : CoreReadOnlyListBase<TItem>
{
    private readonly Func<int>? _getCount;
    private readonly Func<int, TItem>? _getItem;
    private readonly Action<int, TItem[], int, int>? _copyTo;
    private readonly Func<TItem, bool>? _contains;
    private readonly Func<TItem, int>? _indexOf;
    private readonly Func<TItem, int, int, int>? _indexOfRange;
    private readonly Func<TItem, int>? _lastIndexOf;
    private readonly Func<TItem, int, int, int>? _lastIndexOfRange;

    public override int Count => (_getCount ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Count)))();

    /// <summary>
    /// The exception names the member "Item", the name C# gives indexers, because nameof cannot
    /// refer to an indexer.
    /// </summary>
    public override TItem this[int index] => (_getItem ?? throw new CoreMemberAccessNotSupportedException(this, "Item"))(index);

    /// <summary>
    /// Any delegate may be null. equalityComparer is handed to the base unchanged, null included;
    /// the ! only silences the nullable warning.
    /// </summary>
    public CoreRelayReadOnlyList(
        Func<int>? getCount,
        Func<int, TItem>? getItem,
        Action<int, TItem[], int, int>? copyTo,
        Func<TItem, bool>? contains,
        Func<TItem, int>? indexOf,
        Func<TItem, int, int, int>? indexOfRange,
        Func<TItem, int>? lastIndexOf,
        Func<TItem, int, int, int>? lastIndexOfRange,
        IEqualityComparer<TItem>? equalityComparer = null)
        : base(equalityComparer!)
    {
        _getCount = getCount;
        _getItem = getItem;
        _copyTo = copyTo;
        _contains = contains;
        _indexOf = indexOf;
        _indexOfRange = indexOfRange;
        _lastIndexOf = lastIndexOf;
        _lastIndexOfRange = lastIndexOfRange;
    }

    public override void CopyTo(int index, TItem[]? array, int arrayIndex, int count)
    {
        // With a copy delegate the arguments go to it unchanged, so any checks on the array and
        // the range are up to the delegate.
        if (_copyTo is not null)
            _copyTo(index, array!, arrayIndex, count);
        else
            base.CopyTo(index, array, arrayIndex, count);
    }

    /// <summary>
    /// Without a contains delegate, Contains becomes IndexOf(item) &gt;= 0, which in turn uses the
    /// indexOf delegate or the base.
    /// </summary>
    public override bool Contains(TItem item) => _contains?.Invoke(item) ?? IndexOf(item) >= 0;

    public override int IndexOf(TItem item) => _indexOf?.Invoke(item) ?? base.IndexOf(item);

    /// <summary>
    /// The range overloads use only their own delegates and never fall back to the whole-list
    /// indexOf or lastIndexOf delegates.
    /// </summary>
    public override int IndexOf(TItem item, int startIndex, int count) => _indexOfRange?.Invoke(item, startIndex, count) ?? base.IndexOf(item, startIndex, count);

    public override int LastIndexOf(TItem item) => _lastIndexOf?.Invoke(item) ?? base.LastIndexOf(item);

    public override int LastIndexOf(TItem item, int startIndex, int count) => _lastIndexOfRange?.Invoke(item, startIndex, count) ?? base.LastIndexOf(item, startIndex, count);
}
