using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Last in, first out stack on an array that grows as needed.
/// </summary>
public class CoreStack<TItem> : CoreSequentialCollectionBase<TItem>, ICoreStack<TItem>
{
	public CoreStack(int? capacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, IEqualityComparer<TItem>? equalityComparer = null)
		: base(capacity, autoClear, equalityComparer)
	{
	}

	private protected override int GetSlot(int index) => _count - 1 - index;

	private protected override void SetCapacity(int capacity)
	{
		if (capacity != _array.Length)
			Array.Resize(ref _array, capacity);
	}

	private protected override void RemoveFront(int count)
	{
		_count -= count;
		if (AutoClear)
			Array.Clear(_array, _count, count);
	}

	private protected override void RemoveAtIndex(int index)
	{
		int slot = GetSlot(index);
		Array.Copy(_array, slot + 1, _array, slot, _count - slot - 1);
		_count--;
		_array[_count] = default!;
	}

	public void Push(TItem item)
	{
		EnsureRoom();
		_array[_count++] = item;
		_version++;
	}

	/// <summary>
	/// Pushes the items in their order; the items of another stack keep their order, so its top
	/// stays on top.
	/// </summary>
	public void Push(IEnumerable<TItem> items)
	{
		ArgumentNullException.ThrowIfNull(items);
		if (items is CoreStack<TItem> stack)
		{
			for (int i = stack._count - 1; i >= 0; i--)
				Push(stack.GetAt(i));
			return;
		}
		foreach (TItem item in items)
			Push(item);
	}

	public bool Pop(out TItem item) => Take(out item);

	public TItem Pop() => Take(out TItem item) ? item : throw new CoreCollectionIsEmptyException();
}
