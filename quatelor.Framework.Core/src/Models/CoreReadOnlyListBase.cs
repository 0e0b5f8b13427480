/*
 * Shared base for the read-only lists. Subclasses supply only Count and the indexer, and every
 * search, copy, ForEach, enumeration and GetRange here is built on those two members, reading one
 * element at a time. Equality in searches goes through the comparer fixed at construction.
 * IsReadOnly is always true.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

public abstract class CoreReadOnlyListBase<TItem> : ICoreReadOnlyList<TItem>,
    ICoreIsReadOnly
{
    public abstract int Count { get; }
    public abstract TItem this[int index] { get; }


    public bool IsReadOnly => true;
    public virtual bool IsEmpty => Count == 0;

    protected IEqualityComparer<TItem?> EqualityComparer { get; }


    protected CoreReadOnlyListBase(IEqualityComparer<TItem?>? equalityComparer = null)
    {
        // A null comparer falls back to the default for TItem, so EqualityComparer is never null.
        EqualityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;
    }


    public virtual IEnumerator<TItem> GetEnumerator() => new CoreReadOnlyListIterator<TItem>(this);
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Virtual so subclasses can change validation. It returns the exception to throw, or null when
    /// the arguments are valid, and CopyTo throws whatever it returns.
    /// </summary>
    protected virtual Exception? CheckCopyToParameters(int index, TItem[]? array, int arrayIndex, int count)
    {
        return CoreArrayHelper.CheckCopyToParameters(index, Count, array, arrayIndex, count);
    }

    public virtual void CopyTo(int index, TItem[]? array, int arrayIndex, int count)
    {
        var ex = CheckCopyToParameters(index, array, arrayIndex, count);
        if(ex != null)
            throw ex;

        // Elements are read through the indexer, so subclass bounds checks and forwarding apply to
        // each one.
        for(int i = 0; i < count; i++)
            array![arrayIndex + i] = this[index + i];
    }

    public virtual void CopyTo(TItem[] array, int arrayIndex)
    {
        CopyTo(0, array, arrayIndex, Count);
    }
    public virtual void CopyTo(TItem[] array)
    {
        CopyTo(0, array, 0, Count);
    }

    void ICoreCopyArrayTo.CopyTo(int index, Array array, int arrayIndex, int count)
    {
        // The cast to TItem[] throws InvalidCastException for arrays of other element types. A
        // null array casts to null and is passed on to the parameter check.
        CopyTo(index, (TItem[])array, arrayIndex, count);
    }
    void ICoreCopyArrayTo.CopyTo(Array array, int arrayIndex)
    {
        CopyTo((TItem[])array, arrayIndex);
    }
    void ICoreCopyArrayTo.CopyTo(Array array)
    {
        CopyTo((TItem[])array);
    }

    public virtual bool Contains(TItem item) => IndexOf(item) >= 0;

    public virtual int IndexOf(TItem item)
    {
        // Count is read once, so the loop bound stays fixed for the whole scan.
        int count = Count;
        for(int i = 0; i < count; i++)
        {
            if(EqualityComparer.Equals(item, this[i]))
                return i;
        }
        return -1;
    }
    public virtual int IndexOf(TItem item, int startIndex, int count)
    {
        if(startIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
        // A startIndex equal to Count is allowed and simply finds nothing.
        if(startIndex > Count)
            throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, Count);

        // The count is clamped to the items left. For example, Count 10, startIndex 7 and count 5
        // check only indexes 7 to 9. A negative count yields -1.
        int maxCount = Math.Min(Count - startIndex, count);
        for(int i = 0; i < maxCount; i++)
        {
            int index = startIndex + i;
            if(EqualityComparer.Equals(item, this[index]))
                return index;
        }
        return -1;
    }
    public virtual int LastIndexOf(TItem item)
    {
        for(int i = Count - 1; i >= 0; i--)
        {
            if(EqualityComparer.Equals(item, this[i]))
                return i;
        }
        return -1;
    }
    public virtual int LastIndexOf(TItem item, int startIndex, int count)
    {
        if(startIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
        // Unlike IndexOf, startIndex must be an existing index, so any call on an empty list
        // throws.
        if(startIndex >= Count)
            throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, Count);

        // Searches backward over at most count items ending at startIndex. For example, startIndex
        // 5 and count 3 check 5, 4 and 3, while a count of 0 or less checks none.
        int minIndex = Math.Max(0, startIndex - count + 1);
        for(int i = startIndex; i >= minIndex; i--)
        {
            if(EqualityComparer.Equals(item, this[i]))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Returns the number of items visited, which is the Count taken before the loop.
    /// </summary>
    public virtual int ForEach(Action<TItem?> itemCallback)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            TItem item = this[i];

            itemCallback(item);
        }
        return count;
    }
    public virtual int ForEach(Action<TItem?> itemCallback, Func<TItem?, bool> skipItem)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));
        if(skipItem == null)
            throw new ArgumentNullException(nameof(skipItem));

        // Counts only the items for which skipItem returned false and the callback ran.
        int callbackCount = 0;

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            TItem item = this[i];
            if(!skipItem(item))
            {
                itemCallback(item);
                callbackCount++;
            }
        }
        return callbackCount;
    }
    public virtual int ForEach(Action<TItem?> itemCallback, Func<TItem?, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));
        if(skipItem == null)
            throw new ArgumentNullException(nameof(skipItem));
        if(breakCondition == null)
            throw new ArgumentNullException(nameof(breakCondition));

        int callbackCount = 0;
        cancelled = false;

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            // The break condition is tested before each item, so cancelled is set only when it
            // fires with items still left. A condition that turns true after the last item leaves
            // it false.
            if(breakCondition())
            {
                cancelled = true;
                break;
            }

            TItem item = this[i];
            if(!skipItem(item))
            {
                itemCallback(item);
                callbackCount++;
            }
        }
        return callbackCount;
    }
    public virtual int ForEach(Action<TItem?> itemCallback, Func<bool> breakCondition, out bool cancelled)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));
        if(breakCondition == null)
            throw new ArgumentNullException(nameof(breakCondition));

        int callbackCount = 0;
        cancelled = false;

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            if(breakCondition())
            {
                cancelled = true;
                break;
            }

            TItem item = this[i];
            itemCallback(item);
            callbackCount++;
        }
        return callbackCount;
    }
    /// <summary>
    /// Here the callback's own result decides what is counted: the return is the number of items
    /// for which it returned true.
    /// </summary>
    public virtual int ForEach(Func<TItem?, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));
        if(breakCondition == null)
            throw new ArgumentNullException(nameof(breakCondition));

        int callbackCount = 0;
        cancelled = false;

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            if(breakCondition())
            {
                cancelled = true;
                break;
            }

            TItem item = this[i];
            if(itemCallback(item))
                callbackCount++;
        }
        return callbackCount;
    }
    public virtual int ForEach(Func<TItem?, bool> itemCallback)
    {
        if(itemCallback == null)
            throw new ArgumentNullException(nameof(itemCallback));

        int callbackCount = 0;

        int count = Count;
        for(int i = 0; i < count; i++)
        {
            TItem item = this[i]!;
            if(itemCallback(item))
                callbackCount++;
        }
        return callbackCount;
    }

    public virtual ICoreArrayList<TItem> GetRange(int index, int count)
    {
        if(index < 0)
            throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
        if(index > Count)
            throw new CoreArgumentValueTooHighException(nameof(index), index, Count);
        if(count < 0)
            throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

        // An index equal to Count passes, and then only a count of 0 is accepted, giving an empty
        // list. For example, Count 10, index 8 and count 3 throw because only 2 items remain.
        int remainingCount = Count - index;
        if(count > remainingCount)
            throw new CoreArgumentValueTooHighException(nameof(count), count, remainingCount);

        // An empty range passes null items instead of allocating a zero-length array. Both paths
        // hand this list's comparer to the new CoreArrayList.
        if(count == 0)
            return new CoreArrayList<TItem>(null, EqualityComparer);

        // The elements are copied into a new array, so the returned list's storage is separate
        // from this list.
        TItem[] items = new TItem[count];
        CopyTo(index, items, 0, count);

        return new CoreArrayList<TItem>(items, EqualityComparer);
    }
}
