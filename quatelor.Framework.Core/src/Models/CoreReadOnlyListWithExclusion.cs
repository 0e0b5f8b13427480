/*
 * Hides a contiguous range of another list and presents the remaining items as a read-only list,
 * reading through to the base list without copying. ExcludedRangeOffset and ExcludedRangeLength
 * keep the range as given, and each change through them reruns UpdateRange, which turns them into
 * raw start and end indexes. Count, the indexer and IsFull clamp those indexes to the base list
 * (or its capacity) on every call through GetClampedRange. The range may therefore lie partly or
 * wholly outside the list, and the view follows changes in the base list's size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public sealed class CoreReadOnlyListWithExclusion<TItem> : CoreReadOnlyListBase<TItem>, ICoreReadOnlyListWithExclusion<TItem>
{
    private readonly IReadOnlyList<TItem> _baseList;

    /// <summary>
    /// Raw bounds from UpdateRange, left unclamped; every reader clamps them to the current limit
    /// through GetClampedRange.
    /// </summary>
    private int _startIndex;
    private int _endIndex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _excludedRangeOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _excludedRangeLength;

    public bool IsFull
    {
        get
        {
            // With a capacity, full means the visible count has hit its maximum: capacity 8,
            // offset 6, length 4 clamp to 6..8, so at most 6 items show; a base Count of 7 hides
            // only item 6 and already shows 6.
            if (_baseList is ICoreCapacity capacityCollection)
            {
                var capacity = capacityCollection.Capacity;
                var (startIndex, endIndex) = GetClampedRange(capacity);
                var sizeLimit = capacity - (endIndex - startIndex);
                var listCount = _baseList.Count;

                (startIndex, endIndex) = GetClampedRange(listCount);

                return (listCount - (endIndex - startIndex)) >= sizeLimit;
            }
            else if (_baseList is ICoreIsFull fullCollection)
            {
                // Without a capacity the base list's own flag is returned and the excluded range
                // plays no part.
                return fullCollection.IsFull;
            }
            else
            {
                return false;
            }
        }
    }

    public override int Count
    {
        get
        {
            var listCount = _baseList.Count;
            var (startIndex, endIndex) = GetClampedRange(listCount);

            // Base Count 10, offset 3, length 4 gives Count 6; offset -2, length 5 clamps to 0..3
            // and gives 7.
            return listCount - (endIndex - startIndex);
        }
    }

    /// <summary>
    /// The excluded range's start and end, each clamped to 0..limit.
    /// </summary>
    private (int StartIndex, int EndIndex) GetClampedRange(int limit)
        => (Math.Min(Math.Max(0, _startIndex), limit), Math.Min(Math.Max(0, _endIndex), limit));

    public override TItem this[int index]
    {
        get
        {
            int baseIndex;

            // Indexes before the range map directly; the rest skip the range width clamped as in Count.
            var (startIndex, endIndex) = GetClampedRange(_baseList.Count);

            if (index < startIndex)
            {
                baseIndex = index;
            }
            else
            {
                // With base Count 10, offset 3, length 4: index 2 reads item 2, index 3 reads item
                // 7, and index 6 maps to 10 and throws below.
                baseIndex = index + (endIndex - startIndex);
            }

            if (baseIndex < 0)
            {
                // The range is clamped to the base list, so the lowest valid index is 0 even when
                // the offset is negative.
                throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
            }
            
            if (baseIndex >= _baseList.Count)
            {
                throw new CoreArgumentValueTooHighException(nameof(index), index, Math.Max(0, _baseList.Count - _endIndex));
            }

            return _baseList[baseIndex];
        }
    }

    public int ExcludedRangeOffset
    {
        get
        {
            return _excludedRangeOffset;
        }
        set
        {
            // Assigning the current value does nothing; a new one rebuilds the bounds together
            // with the stored length.
            if (_excludedRangeOffset != value)
            {
                _excludedRangeOffset = value;
                OnExcludedRangeOffsetChanged(value);
            }
        }
    }

    public int ExcludedRangeLength
    {
        get
        {
            return _excludedRangeLength;
        }
        set
        {
            if (_excludedRangeLength != value)
            {
                _excludedRangeLength = value;
                OnExcludedRangeLengthChanged(value);
            }
        }
    }

    public CoreReadOnlyListWithExclusion(IReadOnlyList<TItem> baseList, int excludedRangeOffset, int excludedRangeLength, IEqualityComparer<TItem> equalityComparer = null)
        : base(equalityComparer)
    {
        if (baseList is null)
        {
            throw new ArgumentNullException(nameof(baseList));
        }

        _baseList = baseList;
        _startIndex = 0;
        _endIndex = 0;

        // Set directly, bypassing the setters, so the bounds are computed once by the call below.
        _excludedRangeOffset = excludedRangeOffset;
        _excludedRangeLength = excludedRangeLength;

        UpdateRange(excludedRangeOffset, excludedRangeLength);
    }

    public CoreReadOnlyListWithExclusion(IReadOnlyList<TItem> baseList, IEqualityComparer<TItem> equalityComparer = null)
        : this(baseList, 0, 0, equalityComparer)
    {
    }

    private void OnExcludedRangeOffsetChanged(int newValue)
    {
        UpdateRange(newValue, ExcludedRangeLength);
    }

    private void OnExcludedRangeLengthChanged(int newValue)
    {
        UpdateRange(ExcludedRangeOffset, newValue);
    }

    private void UpdateRange(int offset, int length)
    {
        _startIndex = offset;
        // A negative length counts as empty, so the end never falls before the start.
        _endIndex = offset + Math.Max(0, length);
    }
}
