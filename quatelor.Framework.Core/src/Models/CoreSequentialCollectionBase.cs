/*
 * Keeps items in an array with a count and a version, and builds reading, copying, removal,
 * enumeration and ForEach on index order, where index 0 is the next item out. The derived class
 * supplies the slot mapping, the resizing, removal from the front and removal at an index, and
 * every read here reaches the array through GetSlot. The removing methods here bump _version, and
 * the enumerator compares it before each item so that it fails when the collection changed under
 * it.
 */
using System.Collections;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Array-backed base of <see cref="CoreQueue{TItem}"/> and <see cref="CoreStack{TItem}"/>. Index 0
/// is always the item read next; the derived class maps indices to slots of the array.
/// </summary>
public abstract class CoreSequentialCollectionBase<TItem> : IEnumerable<TItem>, ICoreForEach<TItem>, ICoreCopyArrayTo<TItem>
{
	private protected TItem[] _array;
	private protected int _count;
	private protected int _version;

	public bool AutoClear { get; }

	public IEqualityComparer<TItem> EqualityComparer { get; }

	public int Count => _count;

	public bool IsEmpty => _count == 0;

	public int Capacity => _array.Length;

	public bool IsFull => _count == _array.Length;

	/// <summary>
	/// A null capacity passes the check, because a lifted comparison with null is false, and like 0
	/// it gives an empty array; only a negative value throws.
	/// </summary>
	private protected CoreSequentialCollectionBase(int? capacity, eCoreTriState autoClear, IEqualityComparer<TItem>? equalityComparer)
	{
		if (capacity < 0)
			throw new CoreArgumentValueTooLowException(nameof(capacity), capacity, 0);
		_array = capacity > 0 ? new TItem[capacity.Value] : [];
		AutoClear = CoreArrayHelper.GetAutoClear<TItem>(autoClear);
		EqualityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;
	}

	/// <summary>The slot of the item at index (0 is read next).</summary>
	private protected abstract int GetSlot(int index);

	/// <summary>Moves the items into a new array of the given length.</summary>
	private protected abstract void SetCapacity(int capacity);

	/// <summary>Removes count items from index 0 on.</summary>
	private protected abstract void RemoveFront(int count);

	/// <summary>Removes the item at index; the items behind it close the gap.</summary>
	private protected abstract void RemoveAtIndex(int index);

	private protected TItem GetAt(int index) => _array[GetSlot(index)];

	/// <summary>
	/// Grows only when full, doubling with a floor of 4, so an empty array goes 0, 4, 8, 16.
	/// </summary>
	private protected void EnsureRoom()
	{
		if (_count == _array.Length)
			SetCapacity(Math.Max(4, _array.Length * 2));
	}

	public void Trim() => SetCapacity(_count);

	/// <summary>
	/// Never shrinks below the item count: 10 items with minimumCapacity 4 keep capacity 10.
	/// </summary>
	public void Trim(int minimumCapacity) => SetCapacity(Math.Max(_count, minimumCapacity));

	public void Clear()
	{
		// Without AutoClear only the count is reset, and the old items stay in the array until
		// they are overwritten. OnCleared runs last, after the count and version are reset.
		if (AutoClear)
			Array.Clear(_array);
		_count = 0;
		_version++;
		OnCleared();
	}

	private protected virtual void OnCleared()
	{
	}

	public bool Peek(out TItem item)
	{
		if (_count == 0)
		{
			item = default!;
			return false;
		}
		item = GetAt(0);
		return true;
	}

	public TItem Peek() => Peek(out TItem item) ? item : throw new CoreCollectionIsEmptyException();

	/// <summary>
	/// Copies up to count items in read order without removing them; returns how many were copied.
	/// </summary>
	public int Peek(TItem[] buffer, int offset, int count)
	{
		if (CoreArrayHelper.CheckCopyToParameters(0, _count, buffer, offset, count, nameof(buffer), true) is Exception exception)
			throw exception;
		// Copies at most the stored items: asking for 10 with 3 stored copies 3 and returns 3.
		int n = Math.Min(count, _count);
		for (int i = 0; i < n; i++)
			buffer[offset + i] = GetAt(i);
		return n;
	}

	public int Skip(int count)
	{
		// Clamping makes a negative count skip nothing and a large one skip all, so Skip(5) on 3
		// items removes 3. _version changes only when something was removed.
		int n = Math.Clamp(count, 0, _count);
		if (n != 0)
		{
			RemoveFront(n);
			_version++;
		}
		return n;
	}

	public bool Skip() => Skip(1) != 0;

	internal bool Take(out TItem item)
	{
		if (!Peek(out item))
			return false;
		RemoveFront(1);
		_version++;
		return true;
	}

	public bool Remove(TItem item)
	{
		// Removes only the first equal item in read order, compared with the collection's
		// EqualityComparer.
		for (int i = 0; i < _count; i++)
			if (EqualityComparer.Equals(GetAt(i), item))
				return RemoveAt(i);
		return false;
	}

	public bool RemoveFirst(Predicate<TItem> predicate)
	{
		ArgumentNullException.ThrowIfNull(predicate);
		for (int i = 0; i < _count; i++)
			if (predicate(GetAt(i)))
				return RemoveAt(i);
		return false;
	}

	public bool RemoveLast(Predicate<TItem> predicate)
	{
		ArgumentNullException.ThrowIfNull(predicate);
		for (int i = _count - 1; i >= 0; i--)
			if (predicate(GetAt(i)))
				return RemoveAt(i);
		return false;
	}

	public int RemoveAll(Predicate<TItem> predicate)
	{
		ArgumentNullException.ThrowIfNull(predicate);
		int removed = 0;
		// Walks from the back, so closing the gap at i moves only items already checked and leaves
		// the lower indices in place.
		for (int i = _count - 1; i >= 0; i--)
			if (predicate(GetAt(i)))
			{
				RemoveAt(i);
				removed++;
			}
		return removed;
	}

	private bool RemoveAt(int index)
	{
		RemoveAtIndex(index);
		_version++;
		return true;
	}

	public IEnumerator<TItem> GetEnumerator()
	{
		// The version is captured once and checked before each yield, so a removal or clear
		// between steps throws CoreCollectionChangedException.
		int version = _version;
		for (int i = 0; i < _count; i++)
		{
			if (version != _version)
				throw new CoreCollectionChangedException();
			yield return GetAt(i);
		}
	}

	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	public void CopyTo(int index, TItem[] array, int arrayIndex, int count)
	{
		if (CoreArrayHelper.CheckCopyToParameters(index, _count, array, arrayIndex, count) is Exception exception)
			throw exception;
		for (int i = 0; i < count; i++)
			array[arrayIndex + i] = GetAt(index + i);
	}

	public void CopyTo(TItem[] array) => CopyTo(0, array, 0, _count);

	public void CopyTo(TItem[] array, int arrayIndex) => CopyTo(0, array, arrayIndex, _count);

	/// <summary>
	/// The non-generic members cast the Array to TItem[], so an array that does not convert to
	/// TItem[] throws InvalidCastException.
	/// </summary>
	void ICoreCopyArrayTo.CopyTo(int index, Array array, int arrayIndex, int count) => CopyTo(index, (TItem[])array, arrayIndex, count);

	void ICoreCopyArrayTo.CopyTo(Array array, int arrayIndex) => CopyTo(0, (TItem[])array, arrayIndex, _count);

	void ICoreCopyArrayTo.CopyTo(Array array) => CopyTo(0, (TItem[])array, 0, _count);

	public int ForEach(Action<TItem> itemCallback) => ForEach(itemCallback, null, null, out _);

	public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem) => ForEach(itemCallback, skipItem ?? throw new ArgumentNullException(nameof(skipItem)), null, out _);

	public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled) => ForEach(itemCallback, null, breakCondition ?? throw new ArgumentNullException(nameof(breakCondition)), out cancelled);

	public int ForEach(Action<TItem> itemCallback, Func<TItem, bool>? skipItem, Func<bool>? breakCondition, out bool cancelled)
	{
		ArgumentNullException.ThrowIfNull(itemCallback);
		int result = 0;
		cancelled = false;
		// n is read once. breakCondition runs before each item, and the result counts only the
		// items handed to itemCallback, so 5 items with 2 skipped give 3.
		for (int i = 0, n = _count; i < n; i++)
		{
			if (breakCondition?.Invoke() == true)
			{
				cancelled = true;
				break;
			}
			TItem item = GetAt(i);
			if (skipItem?.Invoke(item) == true)
				continue;
			itemCallback(item);
			result++;
		}
		return result;
	}

	/// <summary>
	/// The break condition is always false, so every item is visited.
	/// </summary>
	public int ForEach(Func<TItem, bool> itemCallback) => ForEach(itemCallback, () => false, out _);

	/// <summary>
	/// Counts the items for which itemCallback returns true.
	/// </summary>
	public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
	{
		ArgumentNullException.ThrowIfNull(itemCallback);
		ArgumentNullException.ThrowIfNull(breakCondition);
		int result = 0;
		cancelled = false;
		for (int i = 0, n = _count; i < n; i++)
		{
			if (breakCondition())
			{
				cancelled = true;
				break;
			}
			if (itemCallback(GetAt(i)))
				result++;
		}
		return result;
	}
}
