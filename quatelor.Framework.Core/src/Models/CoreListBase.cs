/*
 * Implements a complete list on top of six abstract members: Count, the indexer, Clear, Add,
 * Insert and RemoveAt. Searching, copying, range, move and ForEach operations are built only from
 * those members, so a derived class gets all of them once it supplies storage access. Equality
 * tests in IndexOf, LastIndexOf, Contains and Remove use the EqualityComparer chosen at
 * construction. The non-generic IList members cast the object argument to TItem and forward to the
 * generic members. A read-only view is created on first request and then reused.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public abstract class CoreListBase<TItem> :
    ICoreList<TItem>, IList, IReadOnlyList<TItem>, ICoreAdd<TItem>
{
    /// <summary>
    /// Holds the read-only view; it is built on the first AsReadOnly call, and every later call
    /// returns that same instance.
    /// </summary>
    private readonly Lazy<ICoreReadOnlyList<TItem>> _readOnlyWrapper;

    public abstract int Count
    {
        get;
    }

    public abstract TItem this[int index]
    {
        get;
        set;
    }


    public abstract void Clear();

    public abstract int Add(TItem item);

    public abstract void Insert(
        int index,
        TItem item
    );

    public abstract void RemoveAt(int index);


    bool ICollection.IsSynchronized => false;

    /// <summary>
    /// The list itself serves as the lock object for callers of the non-generic ICollection API.
    /// </summary>
    object ICollection.SyncRoot => this;

    bool IList.IsFixedSize => false;

    public virtual bool IsReadOnly => false;

    public virtual bool IsEmpty => Count == 0;

    object? IList.this[int index]
    {
        get => this[index];
        // A value of the wrong type fails the cast with InvalidCastException before the derived
        // setter runs.
        set => this[index] = (TItem)value!;
    }

    TItem IReadOnlyList<TItem>.this[int index] => this[index];


    public IEqualityComparer<TItem> EqualityComparer
    {
        get;
    }


    protected CoreListBase(
        IEqualityComparer<TItem>? equalityComparer = null
    ) : base()
    {
        // A null argument falls back to the default comparer for TItem, so EqualityComparer is
        // never null.
        EqualityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;

        // The virtual CreateReadOnlyList is only wrapped here, not called, so an override runs
        // after the derived constructor has finished.
        _readOnlyWrapper = new Lazy<ICoreReadOnlyList<TItem>>(CreateReadOnlyList);
    }


    /// <summary>
    /// Override this to supply a different read-only view; it is called at most once, through the
    /// Lazy field.
    /// </summary>
    protected virtual ICoreReadOnlyList<TItem> CreateReadOnlyList() =>
        new CoreReadOnlyList<TItem>(this);

    public ICoreReadOnlyList<TItem> AsReadOnly() =>
        _readOnlyWrapper.Value;

    IReadOnlyList<TItem> ICoreAsReadOnlyList<TItem>.AsReadOnly() =>
        AsReadOnly();


    public virtual IEnumerator<TItem> GetEnumerator() =>
        new CoreListIterator<TItem>(
            this
        );

    IEnumerator IEnumerable.GetEnumerator() =>
        GetEnumerator();


    /// <summary>
    /// Count is read once before the loop, so items added by the callback are not visited. The
    /// return value is the number of callbacks made.
    /// </summary>
    public virtual int ForEach(
        Action<TItem> itemCallback
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));

        int count = Count;

        for (int i = 0; i < count; i++)
        {
            TItem item = this[i];

            itemCallback(item);
        }

        return count;
    }

    /// <summary>
    /// The return value counts only items passed to the callback. For [1,2,3], with skipItem true
    /// for even values, the callback gets 1 and 3 and the method returns 2.
    /// </summary>
    public virtual int ForEach(
        Action<TItem> itemCallback,
        Func<TItem, bool> skipItem
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));
        if (skipItem is null)
            throw new ArgumentNullException(nameof(skipItem));

        int count = 0;

        for (int i = 0, n = Count; i < n; i++)
        {
            TItem item = this[i];

            if (skipItem(item))
                continue;

            itemCallback(item);

            count++;
        }

        return count;
    }

    /// <summary>
    /// breakCondition is tested before every item, including the first. cancelled is true only when
    /// it stopped the loop. For example, if it turns true before index 2, items 0 and 1 were
    /// processed and cancelled is true.
    /// </summary>
    public virtual int ForEach(
        Action<TItem> itemCallback,
        Func<TItem, bool> skipItem,
        Func<bool> breakCondition,
        out bool cancelled
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));
        if (skipItem is null)
            throw new ArgumentNullException(nameof(skipItem));
        if (breakCondition is null)
            throw new ArgumentNullException(nameof(breakCondition));

        int count = 0;

        cancelled = false;

        for (int i = 0, n = Count; i < n; i++)
        {
            if (breakCondition())
            {
                cancelled = true;

                break;
            }

            TItem item = this[i];

            if (skipItem(item))
                continue;

            itemCallback(item);

            count++;
        }

        return count;
    }

    public virtual int ForEach(
        Action<TItem> itemCallback,
        Func<bool> breakCondition,
        out bool cancelled
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));
        if (breakCondition is null)
            throw new ArgumentNullException(nameof(breakCondition));

        int count = 0;

        cancelled = false;

        for (int i = 0, n = Count; i < n; i++)
        {
            if (breakCondition())
            {
                cancelled = true;

                break;
            }

            TItem item = this[i];

            itemCallback(item);

            count++;
        }

        return count;
    }

    /// <summary>
    /// The callback runs for every visited item, and the return value counts only the calls that
    /// returned true.
    /// </summary>
    public virtual int ForEach(
        Func<TItem, bool> itemCallback,
        Func<bool> breakCondition,
        out bool cancelled
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));
        if (breakCondition is null)
            throw new ArgumentNullException(nameof(breakCondition));

        int count = 0;

        cancelled = false;

        for (int i = 0, n = Count; i < n; i++)
        {
            if (breakCondition())
            {
                cancelled = true;

                break;
            }

            TItem item = this[i];

            if (itemCallback(item))
                count++;
        }

        return count;
    }

    public virtual int ForEach(
        Func<TItem, bool> itemCallback
    )
    {
        if (itemCallback is null)
            throw new ArgumentNullException(nameof(itemCallback));

        int count = 0;

        for (int i = 0, n = Count; i < n; i++)
        {
            TItem item = this[i];

            if (itemCallback(item))
                count++;
        }

        return count;
    }


    /// <summary>
    /// Returns the exception instead of throwing it, so an override can change or add checks and
    /// CopyTo still decides when to throw.
    /// </summary>
    protected virtual Exception? CheckCopyToParameters(
        int index,
        TItem[]? array,
        int arrayIndex,
        int count
    ) =>
        CoreArrayHelper.CheckCopyToParameters(
            index,
            Count,
            array,
            arrayIndex,
            count,
            null,
            false
        );

    /// <summary>
    /// Copies element by element through the indexer, so it works for any storage a derived class
    /// uses. With index 2, arrayIndex 0 and count 3, this[2], this[3] and this[4] go to array[0],
    /// array[1] and array[2].
    /// </summary>
    public virtual void CopyTo(
        int index,
        TItem[]? array,
        int arrayIndex,
        int count
    )
    {
        Exception? exception = CheckCopyToParameters(index, array, arrayIndex, count);

        if (exception is not null)
            throw exception;

        for (int i = 0; i < count; i++)
        {
            array![arrayIndex + i] = this[index + i];
        }
    }

    public virtual void CopyTo(
        TItem[] array,
        int arrayIndex
    ) =>
        CopyTo(0, array, arrayIndex, Count);

    public virtual void CopyTo(
        TItem[] array
    ) =>
        CopyTo(0, array, 0, Count);

    /// <summary>
    /// The Array overloads cast to TItem[], so an array of another element type throws
    /// InvalidCastException.
    /// </summary>
    public virtual void CopyTo(
        int index,
        Array? array,
        int arrayIndex,
        int count
    ) =>
        CopyTo(index, (TItem[]?)array, arrayIndex, count);

    public virtual void CopyTo(
        Array array,
        int arrayIndex
    ) =>
        CopyTo(0, array, arrayIndex, Count);

    public virtual void CopyTo(
        Array array
    ) =>
        CopyTo(0, array, 0, Count);


    /// <summary>
    /// Returns a new CoreArrayList that holds copies of the items, not a view, so later changes to
    /// this list do not reach it. index may equal Count only when count is 0. With Count 5 and
    /// index 3, count can be at most 2.
    /// </summary>
    public virtual ICoreArrayList<TItem> GetRange(
        int index,
        int count
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(index),
                index,
                0
            );
        if (index > Count)
            throw new CoreArgumentValueTooHighException(
                nameof(index),
                index,
                Count
            );

        if (count < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(count),
                count,
                0
            );

        int maximumCount = Count - index;

        if (count > maximumCount)
            throw new CoreArgumentValueTooHighException(
                nameof(count),
                count,
                maximumCount
            );

        if (count == 0)
            return new CoreArrayList<TItem>(
                null,
                EqualityComparer
            );

        TItem[] items = new TItem[count];

        CopyTo(index, items, 0, count);

        return new CoreArrayList<TItem>(
            items,
            EqualityComparer
        );
    }


    /// <summary>
    /// Goes through IndexOf, so EqualityComparer decides membership.
    /// </summary>
    public virtual bool Contains(
        TItem item
    ) =>
        IndexOf(item) >= 0;

    bool IList.Contains(
        object? value
    ) =>
        Contains((TItem?)value);


    /// <summary>
    /// Linear scan from the front; the first match wins.
    /// </summary>
    public virtual int IndexOf(
        TItem item
    )
    {
        for (int i = 0, n = Count; i < n; i++)
        {
            if (!EqualityComparer.Equals(item, this[i]))
                continue;

            return i;
        }

        return -1;
    }

    int IList.IndexOf(
        object? value
    ) =>
        IndexOf((TItem?)value);


    /// <summary>
    /// Checks at most min(Count - startIndex, count) items. With Count 10, startIndex 7 and count
    /// 5, it checks indexes 7, 8 and 9. startIndex equal to Count, or a negative count, checks
    /// nothing and returns -1.
    /// </summary>
    public virtual int IndexOf(
        TItem item,
        int startIndex,
        int count
    )
    {
        if (startIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(startIndex),
                startIndex,
                0
            );
        if (startIndex > Count)
            throw new CoreArgumentValueTooHighException(
                nameof(startIndex),
                startIndex,
                Count
            );

        int stop = Math.Min(Count - startIndex, count);

        for (int i = 0; i < stop; i++)
        {
            int index = startIndex + i;

            if (!EqualityComparer.Equals(item, this[index]))
                continue;

            return index;
        }

        return -1;
    }


    public virtual int LastIndexOf(
        TItem item
    )
    {
        for (int i = Count - 1; i >= 0; i--)
        {
            if (!EqualityComparer.Equals(item, this[i]))
                continue;

            return i;
        }

        return -1;
    }

    /// <summary>
    /// Searches backward from startIndex over count items. With startIndex 6 and count 3, it checks
    /// 6, 5 and 4; a larger count stops at index 0. Unlike the forward search, startIndex must be
    /// below Count, so an empty list always throws.
    /// </summary>
    public virtual int LastIndexOf(
        TItem item,
        int startIndex,
        int count
    )
    {
        if (startIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(startIndex),
                startIndex,
                0
            );
        if (startIndex >= Count)
            throw new CoreArgumentValueTooHighException(
                nameof(startIndex),
                startIndex,
                Count
            );

        int minimumIndex = Math.Max(0, startIndex - count + 1);

        for (int i = startIndex; i >= minimumIndex; i--)
        {
            if (!EqualityComparer.Equals(item, this[i]))
                continue;

            return i;
        }

        return -1;
    }


    /// <summary>
    /// The explicit interface Add calls discard the int that the abstract Add returns.
    /// </summary>
    void ICollection<TItem>.Add(
        TItem item
    ) =>
        Add(item);

    int IList.Add(
        object? value
    ) =>
        Add((TItem?)value);

    void ICoreAdd<TItem>.Add(
        TItem item
    ) =>
        Add(item);


    /// <summary>
    /// Indexed loops are used for list inputs instead of an enumerator. The input's count is read
    /// once before its loop, so items appended during the loop are not visited.
    /// </summary>
    public virtual void AddRange(
        IEnumerable<TItem> items
    )
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (items is IList<TItem> itemsList)
        {
            for (int i = 0, count = itemsList.Count; i < count; i++)
            {
                TItem item = itemsList[i];

                Add(item);
            }
        }
        else if (items is IReadOnlyList<TItem> itemsReadOnlyList)
        {
            for (int i = 0, count = itemsReadOnlyList.Count; i < count; i++)
            {
                TItem item = itemsReadOnlyList[i];

                Add(item);
            }
        }
        else
        {
            foreach (TItem item in items)
                Add(item);
        }
    }

    /// <summary>
    /// Each item is added as soon as the sequence yields it. Items added before a cancellation or
    /// error stay in the list.
    /// </summary>
    public async ValueTask AddRangeAsync(
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken
    )
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
            Add(item);
    }


    void IList.Insert(
        int index,
        object? value
    ) =>
        Insert(index, (TItem?)value);

    /// <summary>
    /// Inserting at Count is handled by AddRange. Otherwise item i goes to index + i, which keeps
    /// the input order: inserting [a,b] at 1 into [x,y] gives [x,a,b,y]. Each Insert shifts the
    /// tail, so the cost grows with the number of items after index.
    /// </summary>
    public virtual void InsertRange(
        int index,
        IEnumerable<TItem> items
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(index),
                index,
                0
            );
        if (index > Count)
            throw new CoreArgumentValueTooHighException(
                nameof(index),
                index,
                Count
            );

        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (index == Count)
        {
            AddRange(items);

            return;
        }

        if (items is IList<TItem> itemsList)
        {
            for (int i = 0, count = itemsList.Count; i < count; i++)
            {
                TItem item = itemsList[i];

                Insert(index + i, item);
            }
        }
        else if (items is IReadOnlyList<TItem> itemsReadOnlyList)
        {
            for (int i = 0, count = itemsReadOnlyList.Count; i < count; i++)
            {
                TItem item = itemsReadOnlyList[i];

                Insert(index + i, item);
            }
        }
        else
        {
            // The index parameter itself is advanced, so each item lands right after the previous
            // one.
            foreach (TItem item in items)
                Insert(index++, item);
        }
    }

    public async ValueTask InsertRangeAsync(
        int index,
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(index),
                index,
                0
            );
        if (index > Count)
            throw new CoreArgumentValueTooHighException(
                nameof(index),
                index,
                Count
            );

        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (index == Count)
        {
            await AddRangeAsync(items, cancellationToken).
                ConfigureAwait(false);

            return;
        }

        // Items already inserted stay in place if the sequence is cancelled or fails part way.
        await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
            Insert(index++, item);
    }


    /// <summary>
    /// Only the first element that matches under EqualityComparer is removed.
    /// </summary>
    public virtual bool Remove(
        TItem item
    )
    {
        int index = IndexOf(item);

        if (index < 0)
            return false;

        RemoveAt(index);

        return true;
    }

    void IList.Remove(
        object? value
    ) =>
        Remove((TItem?)value);


    /// <summary>
    /// Walks from the end so that RemoveAt never shifts an item that has not been checked yet. For
    /// [a,b,a] with a predicate matching a, it removes index 2, then index 0, and returns 2.
    /// </summary>
    public virtual int RemoveAll(
        Predicate<TItem> predicate
    )
    {
        if (predicate is null)
            throw new ArgumentNullException(nameof(predicate));

        int count = 0;

        for (int i = Count - 1; i >= 0; i--)
        {
            TItem item = this[i];

            if (!predicate(item))
                continue;

            RemoveAt(i);

            count++;
        }

        return count;
    }

    public virtual bool RemoveFirst(
        Predicate<TItem> predicate
    )
    {
        if (predicate is null)
            throw new ArgumentNullException(nameof(predicate));

        // A result of -1 is taken to mean that no item matched.
        int index = CoreEnumerableExtensions.FindIndex(this, predicate);

        if (index == -1)
            return false;

        RemoveAt(index);

        return true;
    }

    public virtual bool RemoveLast(
        Predicate<TItem> predicate
    )
    {
        if (predicate is null)
            throw new ArgumentNullException(nameof(predicate));

        int index = CoreEnumerableExtensions.FindLastIndex(this, predicate);

        if (index == -1)
            return false;

        RemoveAt(index);

        return true;
    }


    /// <summary>
    /// Removes from the highest index down so that every RemoveAt index is still valid. With index
    /// 2 and count 3, it removes 4, then 3, then 2.
    /// </summary>
    public virtual void RemoveRange(
        int index,
        int count
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(index),
                index,
                0
            );
        if (index > Count)
            throw new CoreArgumentValueTooHighException(
                nameof(index),
                index,
                Count
            );

        if (count < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(count),
                count,
                0
            );

        int maximumCount = Count - index;

        if (count > maximumCount)
            throw new CoreArgumentValueTooHighException(
                nameof(count),
                count,
                maximumCount
            );

        for (int i = count - 1; i >= 0; i--)
        {
            int currentIndex = index + i;

            RemoveAt(currentIndex);
        }
    }


    /// <summary>
    /// Each input item removes at most one element, the first match found by IndexOf, so duplicates
    /// in the input remove that many matches: removing [a,a] from [a,a,b] leaves [b] and returns 2.
    /// The return value is the number of elements removed.
    /// </summary>
    public virtual int RemoveRange(
        IEnumerable<TItem> items
    )
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (items is IList<TItem> itemsList)
        {
            int removeCount = 0;

            for (int i = itemsList.Count - 1; i >= 0; i--)
            {
                TItem item = itemsList[i];

                int index = IndexOf(item);

                if (index < 0)
                    continue;

                RemoveAt(index);

                removeCount++;
            }

            return removeCount;
        }

        if (items is IReadOnlyList<TItem> itemsReadOnlyList)
        {
            int removeCount = 0;

            for (int i = itemsReadOnlyList.Count - 1; i >= 0; i--)
            {
                TItem item = itemsReadOnlyList[i];

                int index = IndexOf(item);

                if (index < 0)
                    continue;

                RemoveAt(index);

                removeCount++;
            }

            return removeCount;
        }

        // For other sequences, LINQ Count calls Remove on each item and counts the true results.
        return items.Count(Remove);
    }

    public async ValueTask<int> RemoveRangeAsync(
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken
    )
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        int result = 0;

        await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            if (!Remove(item))
                continue;

            result++;
        }

        return result;
    }


    /// <summary>
    /// Both indexes must name existing positions. Insert runs on the shortened list, so the item
    /// ends at newIndex: moving 0 to 2 in [a,b,c,d] gives [b,c,d] and then [b,c,a,d].
    /// </summary>
    public virtual void Move(
        int oldIndex,
        int newIndex
    )
    {
        if (oldIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(oldIndex),
                oldIndex,
                0
            );
        if (oldIndex >= Count)
            throw new CoreArgumentValueTooHighException(
                nameof(oldIndex),
                oldIndex,
                Count - 1
            );

        if (newIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(newIndex),
                newIndex,
                0
            );
        if (newIndex >= Count)
            throw new CoreArgumentValueTooHighException(
                nameof(newIndex),
                newIndex,
                Count - 1
            );

        if (oldIndex == newIndex)
            return;

        TItem item = this[oldIndex];

        RemoveAt(oldIndex);

        Insert(newIndex, item);
    }

    /// <summary>
    /// Moves a block so that it starts at newIndex afterward. Moving index 1 to 3 with count 2 in
    /// [a,b,c,d,e,f] copies b and c, leaves [a,d,e,f] after removal, and ends as [a,d,e,b,c,f].
    /// </summary>
    public virtual void MoveRange(
        int oldIndex,
        int newIndex,
        int count
    )
    {
        if (oldIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(oldIndex),
                oldIndex,
                0
            );
        if (oldIndex >= Count)
            throw new CoreArgumentValueTooHighException(
                nameof(oldIndex),
                oldIndex,
                Count - 1
            );

        if (newIndex < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(newIndex),
                newIndex,
                0
            );
        if (newIndex >= Count)
            throw new CoreArgumentValueTooHighException(
                nameof(newIndex),
                newIndex,
                Count - 1
            );

        if (count < 0)
            throw new CoreArgumentValueTooLowException(
                nameof(count),
                count,
                0
            );

        // Takes the smaller room of the two positions, so the block fits at its source. After
        // removal, newIndex is then at most the remaining Count, which InsertRange accepts. With
        // Count 6, oldIndex 1 and newIndex 3, the limit is 3.
        int maximumCount = Math.Min(Count - oldIndex, Count - newIndex);

        if (count > maximumCount)
            throw new CoreArgumentValueTooHighException(
                nameof(count),
                count,
                maximumCount
            );

        if (count == 0 || oldIndex == newIndex)
            return;

        TItem[] items = new TItem[count];

        CopyTo(oldIndex, items, 0, count);

        RemoveRange(oldIndex, count);

        InsertRange(newIndex, items);
    }
}
