/*
 * Keeps a min-heap in the base class's _array and _count, with slot i stored at index i, its
 * children at 2i + 1 and 2i + 2, and its parent at (i - 1) / 2. Add places the item at the end and
 * sifts it up. Removal moves the last item into the gap and restores order, and RemoveFront
 * repeatedly removes the root.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Binary min-heap: Peek and Pop give the smallest item by the comparer. Enumeration follows the
/// array, not the sort order.
/// </summary>
public class CoreBinaryHeap<TItem> : CoreSequentialCollectionBase<TItem>, ICoreBinaryHeap<TItem>
{
	private readonly IComparer<TItem> _comparer;

	public CoreBinaryHeap(int? capacity = null, IComparer<TItem>? comparer = null, eCoreTriState autoClear = eCoreTriState.UseDefault)
		: base(capacity, autoClear, null)
	{
		_comparer = comparer ?? Comparer<TItem>.Default;
	}

	private protected override int GetSlot(int index) => index;

	private protected override void SetCapacity(int capacity)
	{
		// Array.Resize copies the items, so it only runs when the size actually changes.
		if (capacity != _array.Length)
			Array.Resize(ref _array, capacity);
	}

	/// <summary>
	/// The root is always the smallest item, so removing index 0 count times removes the count
	/// smallest items, each costing O(log n).
	/// </summary>
	private protected override void RemoveFront(int count)
	{
		for (int i = 0; i < count; i++)
			RemoveAtIndex(0);
	}

	/// <summary>
	/// Moves the last item into the gap and sifts it down or up until the heap order holds again.
	/// </summary>
	private protected override void RemoveAtIndex(int index)
	{
		// The count is decremented first, so last is the index of the final item, and that slot is
		// cleared whatever AutoClear is set to.
		int last = --_count;
		TItem item = _array[last];
		_array[last] = default!;
		// Removing the final slot itself leaves the heap order intact.
		if (index == last)
			return;
		_array[index] = item;
		// The moved item may be larger than its new children or smaller than its new parent, so
		// both sifts run and at most one of them moves it. Example: removing index 4 from [1, 10,
		// 2, 11, 12, 3, 4] puts 4 there; SiftDown stops because there are no children, and SiftUp
		// swaps it above 10, giving [1, 4, 2, 11, 10, 3].
		SiftDown(index);
		SiftUp(index);
	}

	/// <summary>
	/// The item is held aside while parents move down into the hole, and it is written once at the
	/// end. An equal parent stops the climb, so equal items are not swapped.
	/// </summary>
	private void SiftUp(int index)
	{
		TItem item = _array[index];
		while (index > 0)
		{
			int parent = (index - 1) / 2;
			if (_comparer.Compare(item, _array[parent]) >= 0)
				break;
			_array[index] = _array[parent];
			index = parent;
		}
		_array[index] = item;
	}

	private void SiftDown(int index)
	{
		TItem item = _array[index];
		while (true)
		{
			int child = 2 * index + 1;
			if (child >= _count)
				break;
			// The smaller child is chosen, and on a tie the left one wins, so the item moves down
			// only past something strictly smaller.
			if (child + 1 < _count && _comparer.Compare(_array[child + 1], _array[child]) < 0)
				child++;
			if (_comparer.Compare(_array[child], item) >= 0)
				break;
			_array[index] = _array[child];
			index = child;
		}
		_array[index] = item;
	}

	public void Add(TItem item)
	{
		EnsureRoom();
		_array[_count] = item;
		// _count++ passes the old count, which is the new item's index, and the count already
		// includes the new item.
		SiftUp(_count++);
		_version++;
	}

	public void AddRange(IEnumerable<TItem> items)
	{
		ArgumentNullException.ThrowIfNull(items);
		foreach (TItem item in items)
			Add(item);
	}

	public async ValueTask AddRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken)
	{
		ArgumentNullException.ThrowIfNull(items);
		await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
			Add(item);
	}

	public bool Pop(out TItem item) => Take(out item);

	public TItem Pop() => Take(out TItem item) ? item : throw new CoreCollectionIsEmptyException();

	/// <summary>
	/// Heap order does not help with equality, so Contains scans every stored item.
	/// </summary>
	public bool Contains(TItem item)
	{
		for (int i = 0; i < _count; i++)
			if (EqualityComparer.Equals(_array[i], item))
				return true;
		return false;
	}

	/// <summary>
	/// The result counts only the items that Remove reports as found.
	/// </summary>
	public int RemoveRange(IEnumerable<TItem> items)
	{
		ArgumentNullException.ThrowIfNull(items);
		int removed = 0;
		foreach (TItem item in items)
			if (Remove(item))
				removed++;
		return removed;
	}

	public async ValueTask<int> RemoveRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken)
	{
		ArgumentNullException.ThrowIfNull(items);
		int removed = 0;
		await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
			if (Remove(item))
				removed++;
		return removed;
	}

	/// <summary>
	/// An independent heap with the same items, order and comparer.
	/// </summary>
	public ICoreBinaryHeap<TItem> Clone()
	{
		// AutoClear is passed as an explicit True or False, so the clone keeps the setting already
		// in effect. Only the first _count slots are copied, and the items themselves are shared,
		// not duplicated.
		var clone = new CoreBinaryHeap<TItem>(_array.Length, _comparer, AutoClear ? eCoreTriState.True : eCoreTriState.False);
		Array.Copy(_array, clone._array, _count);
		clone._count = _count;
		return clone;
	}
}
