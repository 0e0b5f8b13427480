/*
 * Builds a list whose operations are carried out by optional delegates given at construction. Each
 * member first uses the delegate meant for it, then falls back to other supplied delegates or to
 * the CoreListBase implementation, and otherwise throws CoreMemberAccessNotSupportedException. The
 * base implementation is reached only when the count and item delegates are present, or, for
 * Remove, the index-of and remove-at delegates. Nothing is stored beyond the delegates, so every
 * call reflects the current state of whatever they wrap. The two constructors differ only in
 * whether the count and item delegates are positional or every argument is an optional named one.
 */
using System.Collections;
using System.Collections.Generic;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
///     List class whose members are relayed to the functions given to the constructor.
///     Members without a matching function throw a <see cref="CoreMemberAccessNotSupportedException" />
///     unless they can be derived from the count and get item functions.
/// </summary>
public sealed class CoreRelayList<TItem> : CoreListBase<TItem>
{
    /// <summary>
    /// Any delegate may be null. A null one makes its member fall back as described at that member,
    /// or throw.
    /// </summary>
    private readonly Action<TItem>? _append;
    private readonly Func<TItem, int>? _add;
    private readonly Action<int, TItem[], int, int>? _copyTo;
    private readonly Func<TItem, bool>? _contains;
    private readonly Func<int>? _getCount;
    private readonly Func<int, TItem>? _getItem;
    private readonly Func<TItem, int>? _indexOf;
    private readonly Func<TItem, int, int, int>? _indexOfRange;
    private readonly Action<int, TItem>? _insert;
    private readonly Func<TItem, int>? _lastIndexOf;
    private readonly Func<TItem, int, int, int>? _lastIndexOfRange;
    private readonly Func<TItem, bool>? _remove;
    private readonly Action<int>? _removeAt;
    private readonly Action<int, TItem>? _setItem;
    private readonly Action? _clear;

    /// <summary>
    /// Read-only status depends only on the set-item delegate. A list given add or remove delegates
    /// but no setter still reports read-only.
    /// </summary>
    public override bool IsReadOnly => _setItem is null;
    /// <summary>
    /// IsEmpty and Count both need the count delegate and throw without it. IsEmpty is true exactly
    /// when that delegate returns 0.
    /// </summary>
    public override bool IsEmpty
    {
        get
        {
            if (_getCount is null)
            {
                throw new CoreMemberAccessNotSupportedException(this, nameof(IsEmpty));
            }

            return _getCount() == 0;
        }
    }
    public override int Count
    {
        get
        {
            if (_getCount is null)
            {
                throw new CoreMemberAccessNotSupportedException(this, nameof(Count));
            }

            return _getCount();
        }
    }

    /// <summary>
    /// The indexer reports the member name Item, the name C# gives indexers, whichever of the
    /// getter or setter delegate is missing.
    /// </summary>
    public override TItem this[int index]
    {
        get
        {
            if (_getItem is null)
            {
                throw new CoreMemberAccessNotSupportedException(this, "Item");
            }

            return _getItem(index);
        }
        set
        {
            if (_setItem is null)
            {
                throw new CoreMemberAccessNotSupportedException(this, "Item");
            }

            _setItem(index, value);
        }
    }

    /// <summary>
    /// In this positional form, getCount and getItem come first and are typed non-null. They are
    /// still stored without a null check, like every other delegate.
    /// </summary>
    public CoreRelayList(
        Func<int> getCount,
        Func<int, TItem> getItem,
        Action<int, TItem>? setItem,
        Action<int, TItem[], int, int>? copyTo,
        Func<TItem, bool>? contains,
        Func<TItem, int>? indexOf,
        Func<TItem, int, int, int>? indexOfRange,
        Func<TItem, int>? lastIndexOf,
        Func<TItem, int, int, int>? lastIndexOfRange,
        Action? clear,
        Func<TItem, int>? add,
        Action<TItem>? append,
        Action<int, TItem>? insert,
        Func<TItem, bool>? remove,
        Action<int>? removeAt,
        IEqualityComparer<TItem>? equalityComparer = null)
        : base(equalityComparer)
    {
        _getCount = getCount;
        _getItem = getItem;
        _setItem = setItem;
        _copyTo = copyTo;
        _contains = contains;
        _indexOf = indexOf;
        _indexOfRange = indexOfRange;
        _lastIndexOf = lastIndexOf;
        _lastIndexOfRange = lastIndexOfRange;
        _clear = clear;
        _add = add;
        _append = append;
        _insert = insert;
        _remove = remove;
        _removeAt = removeAt;
    }
    /// <summary>
    /// Every argument is optional here, so callers can name just the delegates they have. A
    /// defaulted getCount or getItem leaves the members that need them throwing.
    /// </summary>
    public CoreRelayList(
        NCObject? a = null, // a parameter is required to differentiate this from constructor 1
        Func<int>? getCount = null,
        Func<int, TItem>? getItem = null,
        Action<int, TItem>? setItem = null,
        Action<int, TItem[], int, int>? copyTo = null,
        Func<TItem, bool>? contains = null,
        Func<TItem, int>? indexOf = null,
        Func<TItem, int, int, int>? indexOfRange = null,
        Func<TItem, int>? lastIndexOf = null,
        Func<TItem, int, int, int>? lastIndexOfRange = null,
        Action? clear = null,
        Func<TItem, int>? add = null,
        Action<TItem>? append = null,
        Action<int, TItem>? insert = null,
        Func<TItem, bool>? remove = null,
        Action<int>? removeAt = null,
        IEqualityComparer<TItem>? equalityComparer = null)
        : base(equalityComparer)
    {
        _getCount = getCount;
        _getItem = getItem;
        _setItem = setItem;
        _copyTo = copyTo;
        _contains = contains;
        _indexOf = indexOf;
        _indexOfRange = indexOfRange;
        _lastIndexOf = lastIndexOf;
        _lastIndexOfRange = lastIndexOfRange;
        _clear = clear;
        _add = add;
        _append = append;
        _insert = insert;
        _remove = remove;
        _removeAt = removeAt;
    }
    /// <summary>
    /// Enumeration reads through the count and item delegates, so it needs both even when a copy-to
    /// delegate exists.
    /// </summary>
    public override IEnumerator<TItem> GetEnumerator()
    {
        if (_getCount is null || _getItem is null)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(GetEnumerator));
        }

        return new CoreRelayIterator<TItem>(_getCount, _getItem);
    }

    /// <summary>
    /// The copy-to delegate wins. Otherwise the CoreListBase copy is used, but only when both the
    /// count and item delegates exist.
    /// </summary>
    public override void CopyTo(int index, TItem[] array, int arrayIndex, int count)
    {
        if (_copyTo is not null)
        {
            _copyTo(index, array, arrayIndex, count);
        }
        else if (_getCount is not null && _getItem is not null)
        {
            base.CopyTo(index, array, arrayIndex, count);
        }
        else
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(CopyTo));
        }
    }

    /// <summary>
    /// Tries the delegates in a fixed order: the contains delegate, then either index-of delegate
    /// tested for a result of 0 or more, then the range delegates over start 0 and the current
    /// count, and finally CoreListBase.IndexOf. Example: with only getCount and getItem supplied,
    /// the result is base.IndexOf(item) &gt;= 0.
    /// </summary>
    public override bool Contains(TItem item)
    {
        if (_contains is not null)
        {
            return _contains(item);
        }

        if (_indexOf is not null)
        {
            return _indexOf(item) >= 0;
        }

        if (_lastIndexOf is not null)
        {
            return _lastIndexOf(item) >= 0;
        }

        if (_indexOfRange is not null && _getCount is not null)
        {
            return _indexOfRange(item, 0, _getCount()) >= 0;
        }

        if (_lastIndexOfRange is not null && _getCount is not null)
        {
            return _lastIndexOfRange(item, 0, _getCount()) >= 0;
        }

        if (_getCount is not null && _getItem is not null)
        {
            // base.IndexOf is called rather than IndexOf, so the search does not re-enter this
            // class's override and its delegate checks.
            return base.IndexOf(item) >= 0;
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(Contains));
    }
    /// <summary>
    /// Without an index-of delegate, the range delegate is asked about the whole list. Example:
    /// Count 5 gives _indexOfRange(item, 0, 5).
    /// </summary>
    public override int IndexOf(TItem item)
    {
        if (_indexOf is not null)
        {
            return _indexOf(item);
        }

        if (_indexOfRange is not null && _getCount is not null)
        {
            return _indexOfRange(item, 0, _getCount());
        }

        if (_getCount is not null && _getItem is not null)
        {
            return base.IndexOf(item);
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(IndexOf));
    }
    public override int IndexOf(TItem item, int startIndex, int count)
    {
        if (_indexOfRange is not null)
        {
            return _indexOfRange(item, startIndex, count);
        }

        if (_getCount is not null && _getItem is not null)
        {
            return base.IndexOf(item, startIndex, count);
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(IndexOf));
    }
    /// <summary>
    /// Unlike Contains, this tries the CoreListBase fallback before the range delegate. The range
    /// delegate is therefore used only when the count delegate exists and the item delegate does
    /// not.
    /// </summary>
    public override int LastIndexOf(TItem item)
    {
        if (_lastIndexOf is not null)
        {
            return _lastIndexOf(item);
        }

        if (_getCount is not null && _getItem is not null)
        {
            return base.LastIndexOf(item);
        }

        if (_lastIndexOfRange is not null && _getCount is not null)
        {
            return _lastIndexOfRange(item, 0, _getCount());
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(LastIndexOf));
    }
    public override int LastIndexOf(TItem item, int startIndex, int count)
    {
        if (_lastIndexOfRange is not null)
        {
            return _lastIndexOfRange(item, startIndex, count);
        }

        if (_getCount is not null && _getItem is not null)
        {
            return base.LastIndexOf(item, startIndex, count);
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(LastIndexOf));
    }

    /// <summary>
    /// Clear, Insert and RemoveAt have no fallback and throw as soon as their own delegate is
    /// missing.
    /// </summary>
    public override void Clear()
    {
        if (_clear is null)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(Clear));
        }

        _clear();
    }

    /// <summary>
    /// Without an add delegate, the append delegate is used and the new index is taken as Count - 1
    /// after appending. Example: Count 4 after the append gives 3. That read needs the count
    /// delegate.
    /// </summary>
    public override int Add(TItem item)
    {
        if (_add is not null)
        {
            return _add(item);
        }

        if (_append is not null)
        {
            _append(item);

            return Count - 1;
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(Add));
    }
    public override void Insert(int index, TItem item)
    {
        if (_insert is null)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(Insert));
        }

        _insert(index, item);
    }

    /// <summary>
    /// Without a remove delegate, CoreListBase.Remove is offered only when both the index-of and
    /// remove-at delegates exist.
    /// </summary>
    public override bool Remove(TItem item)
    {
        if (_remove is not null)
        {
            return _remove(item);
        }

        if (_indexOf is not null && _removeAt is not null)
        {
            return base.Remove(item);
        }

        throw new CoreMemberAccessNotSupportedException(this, nameof(Remove));
    }
    public override void RemoveAt(int index)
    {
        if (_removeAt is null)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(RemoveAt));
        }

        _removeAt(index);
    }
}
