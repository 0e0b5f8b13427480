/*
 * Keeps the queue in a circular array, where _head is the slot of the front item and logical index
 * i sits at slot _head + i, wrapped once past the end. Enqueue writes after the last item, Push
 * writes before the front, and removals move the head forward. Resizing copies the items into a
 * new array with the front at slot 0.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <summary>
/// First in, first out queue on a ring buffer that grows as needed.
/// </summary>
public class CoreQueue<TItem> : CoreSequentialCollectionBase<TItem>, ICoreQueue<TItem>
{
	private int _head;

	/// <summary>
	/// Whether a queue of TItem clears removed slots for the given setting.
	/// </summary>
	public static bool GetAutoClear(eCoreTriState autoClear) => CoreArrayHelper.GetAutoClear<TItem>(autoClear);

	public CoreQueue(int? capacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, IEqualityComparer<TItem>? equalityComparer = null)
		: base(capacity, autoClear, equalityComparer)
	{
	}

	private protected override int GetSlot(int index)
	{
		int slot = _head + index;
		// One subtraction is enough because index is below the length: with length 8, head 6 and
		// index 3, slot 9 becomes 1.
		return slot < _array.Length ? slot : slot - _array.Length;
	}

	private protected override void SetCapacity(int capacity)
	{
		if (capacity == _array.Length)
			return;
		var array = new TItem[capacity];
		CopyTo(0, array, 0, _count);
		_array = array;
		_head = 0;
	}

	private protected override void RemoveFront(int count)
	{
		for (int i = 0; AutoClear && i < count; i++)
			_array[GetSlot(i)] = default!;
		// Removing everything resets the head; otherwise the head moves to the first kept item.
		// For example, with length 8, head 6 and count 4, removing 3 gives head 1 and count 1.
		_head = _count == count ? 0 : GetSlot(count);
		_count -= count;
	}

	private protected override void RemoveAtIndex(int index)
	{
		// Later items shift one place toward the front while the head stays put, and the freed
		// last slot is cleared whatever AutoClear says.
		for (int i = index; i < _count - 1; i++)
			_array[GetSlot(i)] = _array[GetSlot(i + 1)];
		_array[GetSlot(_count - 1)] = default!;
		_count--;
	}

	private protected override void OnCleared() => _head = 0;

	public void Enqueue(TItem item)
	{
		EnsureRoom();
		_array[GetSlot(_count)] = item;
		_count++;
		_version++;
	}

	public void Enqueue(IEnumerable<TItem> items)
	{
		ArgumentNullException.ThrowIfNull(items);
		foreach (TItem item in items)
			Enqueue(item);
	}

	public async ValueTask EnqueueAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken)
	{
		ArgumentNullException.ThrowIfNull(items);
		await foreach (TItem item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
			Enqueue(item);
	}

	/// <summary>
	/// Puts the item at the front, so that it is dequeued next.
	/// </summary>
	public void Push(TItem item)
	{
		EnsureRoom();
		// Steps the head back one slot, wrapping from 0 to the last slot.
		_head = _head == 0 ? _array.Length - 1 : _head - 1;
		_array[_head] = item;
		_count++;
		_version++;
	}

	public bool Dequeue(out TItem item) => Take(out item);

	public TItem Dequeue() => Take(out TItem item) ? item : throw new CoreCollectionIsEmptyException();
}
