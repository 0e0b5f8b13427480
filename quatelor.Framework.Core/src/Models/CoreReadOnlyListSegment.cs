/*
 * Presents a read-only window onto another list that starts at a fixed offset and is either
 * bounded by a size or runs to the list's end. Nothing is copied: Count and the indexer recompute
 * from the base list's current Count on each call, so the view follows the base list as it grows
 * or shrinks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public sealed class CoreReadOnlyListSegment<TItem> : CoreReadOnlyListBase<TItem>, ICoreReadOnlyListSegment<TItem>
{
    private readonly IReadOnlyList<TItem> _baseList;
    private readonly int _startIndex;
    /// <summary>
    /// -1 marks an unbounded segment and is set only by the constructor without a size; the other
    /// constructor rejects negative sizes.
    /// </summary>
    private readonly int _size;

    /// <summary>
    /// True only for a bounded segment whose base list already fills it, e.g. start 7 and size 5
    /// need a base Count of at least 12.
    /// </summary>
    public bool IsFull { get { return ((_size != -1) && (_baseList.Count >= (_startIndex + _size))); } }

    public override int Count
    {
        get
        {
            if (_size == -1)
            {
                return Math.Max(0, _baseList.Count - _startIndex);
            }
            else
            {
                // Clamped both ways: base Count 10, start 7, size 5 gives min(3, 5) = 3, and a
                // start past the end gives 0.
                return Math.Min(Math.Max(0, _baseList.Count - _startIndex), _size);
            }
        }
    }

    public override TItem this[int index]
    {
        get
        {
            if (index < 0)
            {
                throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
            }

            var count = Count;

            if (index >= count)
            {
                // An empty segment reports a too-small collection instead of an upper bound of -1.
                if (count == 0)
                {
                    throw new CoreCollectionTooSmallException();
                }
                else
                {
                    throw new CoreArgumentValueTooHighException(nameof(index), index, count - 1);
                }
            }

            // Count was already checked, so start + index stays inside the base list.
            return _baseList[_startIndex + index];
        }
    }

    public CoreReadOnlyListSegment(IReadOnlyList<TItem> baseList, int startIndex, int size, IEqualityComparer<TItem> equalityComparer = null)
        : base(equalityComparer)
    {
        if (baseList is null)
        {
            throw new ArgumentNullException(nameof(baseList));
        }

        if (startIndex < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
        }

        if (size < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(size), size, 0);
        }

        _baseList = baseList;
        _startIndex = startIndex;
        _size = size;
    }

    public CoreReadOnlyListSegment(IReadOnlyList<TItem> baseList, int startIndex, IEqualityComparer<TItem> equalityComparer = null)
        : base(equalityComparer)
    {
        if (baseList is null)
        {
            throw new ArgumentNullException(nameof(baseList));
        }

        if (startIndex < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
        }

        _baseList = baseList;
        _startIndex = startIndex;
        _size = -1;
    }
}
