using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// List of strongly typed objects that can be accessed by index.<br />
	/// </summary>
	/// <typeparam name="TItem">Specifies the type of elements.</typeparam>
    public class CoreArrayList<TItem> : CoreListBase<TItem>, ICoreArrayList<TItem>, ICloneable
	{
		#region Private fields

		private int _count;
		private TItem[]? _baseArray;

		#endregion


		#region Public properties

		/// <summary>
		/// Gets or sets the capacity of the underlying array.
		/// </summary>
		[XmlIgnore]
        public int Capacity
		{
			get
			{
				TItem[] baseArray = _baseArray;
				if (baseArray == null)
					return 0;
				return baseArray.Length;
			}
			// Setting Capacity goes through Trim, so a value below Count is raised to Count rather
			// than rejected.
			set => Trim(value);
		}

		/// <summary>
		/// Gets the number of stored elements.
		/// </summary>
		[XmlIgnore]
        public override int Count
		{
			get { return _count; }
		}

		/// <summary>
		/// Gets a value indicating whether the underlying array is full.
		/// </summary>
		[XmlIgnore]
        public bool IsFull
		{
			// A list with no array has Capacity 0 and Count 0, so it reports full, and the next
			// Add allocates.
			get { return _count == Capacity; }
		}

		/// <summary>
		/// Gets or sets an object of type <typeparamref name="TItem"/> at the specified position.
		/// </summary>
		/// <param name="index">Position of the object that shall be gotten or set.</param>
		/// <returns>
		/// Object at the specified position.
		/// </returns>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="index"/> is lower than 0.</exception>
		/// <exception cref="CoreCollectionTooSmallException">Collection is empty.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="index"/> is greater than <see cref="Count"/> - 1</exception>
		public override TItem this[int index]
		{
			get
			{
				// A list without an array throws an invalid-operation error before any index
				// check, so index errors apply only once storage exists.
				TItem[] baseArray = _baseArray;
				if (baseArray == null)
					throw new CoreInvalidOperationException(this, "Item");
				if (index < 0)
					throw new CoreArgumentValueTooLowException("index", index, 0);
				// An empty list with an array reports the collection as too small rather than an
				// index above the allowed maximum.
				if (_count == 0)
					throw new CoreCollectionTooSmallException();
				if (index >= _count)
					throw new CoreArgumentValueTooHighException("index", index, _count - 1);
				return baseArray[index];
			}
			set
			{
				TItem[] baseArray = _baseArray;
				if (baseArray == null)
					throw new CoreInvalidOperationException(this, "Item");
				if (index < 0)
					throw new CoreArgumentValueTooLowException("index", index, 0);
				if (_count == 0)
					throw new CoreCollectionTooSmallException();
				if (index >= _count)
					throw new CoreArgumentValueTooHighException("index", index, _count - 1);
				baseArray[index] = value;
			}
		}

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreArrayList{TItem}"/> class.
		/// </summary>
		/// <param name="capacity">Initial capacity of the list.</param>
		/// <param name="equalityComparer">IEqualityComparer to use when comparison objects each other.</param>
		public CoreArrayList(int capacity = 0, IEqualityComparer<TItem>? equalityComparer = null)
			: base(equalityComparer)
		{
			// A capacity of zero or less allocates nothing; the first Add creates the array.
			_baseArray = capacity > 0 ? new TItem[capacity] : null;
			_count = 0;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="CoreArrayList{TItem}"/> class.
		/// </summary>
		/// <param name="baseArray">Base array to use.</param>
		/// <param name="equalityComparer">IEqualityComparer to use when comparison objects each other.</param>
		public CoreArrayList(TItem[] baseArray, IEqualityComparer<TItem>? equalityComparer = null)
			: base(equalityComparer)
		{
			// The given array is used directly as storage and every slot counts as an element, so
			// the list starts full. Later writes through either reference affect the other until
			// growth replaces the array.
			_baseArray = baseArray;
			// A null array yields an empty list with no storage, like capacity 0.
			_count = baseArray != null ? baseArray.Length : 0;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="CoreArrayList{TItem}"/> class.
		/// </summary>
		/// <param name="count">The number of objects currently stored in the underlying array.</param>
		/// <param name="baseArray">Base array to use.</param>
		/// <param name="equalityComparer">IEqualityComparer to use when comparison objects each other.</param>
		private CoreArrayList(int count, TItem[]? baseArray, IEqualityComparer<TItem>? equalityComparer = null)
			: base(equalityComparer)
		{
			// Used by Clone to keep the source's Count together with its copied array, including
			// spare capacity.
			_count = count;
			_baseArray = baseArray;
		}

		#endregion


		#region ICloneable methods

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public CoreArrayList<TItem> Clone()
		{
			TItem[]? array = null;
			if (_baseArray != null)
			{
				// The whole backing array is copied, so the clone keeps the same capacity.
				// Elements themselves are copied by value, so reference-type items are shared with
				// the original.
				array = new TItem[_baseArray.Length];
				Array.Copy(_baseArray, 0, array, 0, _baseArray.Length);
			}
			return new CoreArrayList<TItem>(_count, array, EqualityComparer);
		}

		/// <summary>
		/// Explicit interface implementations forward to the public Clone so every clone path
		/// yields the same independent copy.
		/// </summary>
		ICoreArrayList<TItem> ICoreCloneable<ICoreArrayList<TItem>>.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion


		#region ICoreList<> methods

		/// <summary>
		/// Creates a read-only wrapper for the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <returns>
		/// A read-only list that wraps the current instance.
		/// </returns>
		protected sealed override ICoreReadOnlyList<TItem> CreateReadOnlyList()
		{
			return new CoreReadOnlyArrayList<TItem>(this);
		}

		/// <summary>
		/// Returns a <see cref="System.Collections.Generic.IEnumerator{T}"/> for the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.Collections.Generic.IEnumerator{T}"/> for the <see cref="CoreArrayList{TItem}"/>.
		/// </returns>
		public override IEnumerator<TItem> GetEnumerator()
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				return Enumerable.Empty<TItem>().GetEnumerator();
			// Take limits enumeration to the first Count slots, so spare capacity is never
			// yielded.
			return baseArray.Take(_count).GetEnumerator();
		}

		/// <summary>
		/// Copies a range of elements from a <see cref="CoreArrayList{TItem}"/> to an <see cref="System.Array"/>, starting at a particular <see cref="System.Array"/> index.
		/// </summary>
		/// <param name="index">The zero-based index in the source <see cref="CoreArrayList{TItem}"/> at which copying begins.</param>
		/// <param name="array">The <see cref="System.Array"/> that is the destination of the elements copied from <see cref="CoreArrayList{TItem}"/>. The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(int index, Array array, int arrayIndex, int count)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			// Range and destination checks here are left to Array.Copy, which throws its own
			// exceptions for bad arguments.
			Array.Copy(baseArray, index, array, arrayIndex, count);
		}
		/// <summary>
		/// Copies the elements of a <see cref="CoreArrayList{TItem}"/> to an <see cref="System.Array"/>, starting at a particular <see cref="System.Array"/> index.
		/// </summary>
		/// <param name="array">The <see cref="System.Array"/> that is the destination of the elements copied from <see cref="CoreArrayList{TItem}"/>. The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(Array array, int arrayIndex)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			// Only Count items are copied, so the destination needs room for Count items from
			// arrayIndex, not for the full capacity.
			Array.Copy(baseArray, 0, array, arrayIndex, _count);
		}
		/// <summary>
		/// Copies the elements of the <see cref="CoreArrayList{TItem}"/> to a specified <see cref="System.Array"/>, starting at index 0 of the target <see cref="System.Array"/>.
		/// </summary>
		/// <param name="array">The destination <see cref="System.Array"/> that the elements copied from <see cref="CoreArrayList{TItem}"/> is copied to. The Array must have zero-based indexing.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(Array array)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			Array.Copy(baseArray, 0, array, 0, _count);
		}
		/// <summary>
		/// Copies the elements of a <see cref="CoreArrayList{TItem}"/> to an array, starting at a particular array index.
		/// </summary>
		/// <param name="array">The array that is the destination of the elements copied from <see cref="CoreArrayList{TItem}"/>. The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(TItem[] array, int arrayIndex)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			Array.Copy(baseArray, 0, array, arrayIndex, _count);
		}
		/// <summary>
		/// Copies a range of elements from a <see cref="CoreArrayList{TItem}"/> to an array, starting at a particular array index.
		/// </summary>
		/// <param name="index">The zero-based index in the source <see cref="CoreArrayList{TItem}"/> at which copying begins.</param>
		/// <param name="array">The array that is the destination of the elements copied from <see cref="CoreArrayList{TItem}"/>. The Array must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(int index, TItem[] array, int arrayIndex, int count)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			Array.Copy(baseArray, index, array, arrayIndex, count);
		}
		/// <summary>
		/// Copies the elements of the <see cref="CoreArrayList{TItem}"/> to a specified array, starting at index 0 of the target array.
		/// </summary>
		/// <param name="array">The destination array that the elements copied from <see cref="CoreArrayList{TItem}"/> is copied to. The Array must have zero-based indexing.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		public override void CopyTo(TItem[] array)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "CopyTo");
			Array.Copy(baseArray, 0, array, 0, _count);
		}

		/// <summary>
		/// Returns the backing array, ensuring room for at least additionalCapacity more items past
		/// Count. A missing array is created with at least 8 slots. A full one is replaced by one
		/// twice as long, or exactly as long as needed if that is larger. For example, Count 8 and
		/// Length 8 plus 1 gives 16, while Count 3 and Length 4 plus 10 gives 13.
		/// </summary>
		private TItem[] GetBaseArray(int additionalCapacity)
		{
			int minCapacity = _count + additionalCapacity;
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				baseArray = _baseArray = new TItem[Math.Max(minCapacity, 8)];
			else if (baseArray.Length < minCapacity)
			{
				// The field is reassigned before copying, so callers must use the returned array
				// rather than one read earlier.
				var oldBase = baseArray;
				// Only the first _count slots are copied, because slots past Count hold nothing
				// the list exposes.
				baseArray = _baseArray = new TItem[Math.Max(minCapacity, oldBase.Length * 2)];
				Array.Copy(oldBase, baseArray, _count);
			}
			return baseArray;
		}
		/// <summary>
		/// Searches for the specified object and returns the zero-based index of its first occurrence in the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="item">The object to locate in the <see cref="CoreArrayList{TItem}"/>. The value can be <see langword="null"/> for reference types.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="item" /> in the <see cref="CoreArrayList{TItem}"/>, if found; otherwise, –1.
		/// </returns>
		public override int IndexOf(TItem item)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				return -1;
			for (int j = 0; j < _count; j++)
			{
				if (EqualityComparer.Equals(item, baseArray[j]))
					return j;
			}
			return -1;
		}

		/// <summary>
		/// Removes all elements from the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		public override void Clear()
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				return;
			// Only the used slots are reset so they release their references; the array and its
			// capacity are kept for reuse.
			Array.Clear(baseArray, 0, _count);
			_count = 0;
		}

		/// <summary>
		/// Sets the capacity of the underlying array to the number of stored elements.
		/// </summary>
		public void Trim()
		{
			Trim(_count);
		}
		/// <summary>
		/// Sets the capacity of the underlying array to the specified value, but not below the number of stored elements.
		/// </summary>
		/// <param name="minimumCapacity">The requested capacity.</param>
		public void Trim(int minimumCapacity)
		{
			// The capacity is never set below Count, so no stored item is lost. A result of 0
			// drops the array entirely, and an existing array of the same length is kept as is.
			// For example, Count 5 with Trim(2) sets the capacity to 5.
			int capacity = Math.Max(minimumCapacity, _count);
			if (capacity == 0)
			{
				_baseArray = null;
				return;
			}
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
			{
				_baseArray = new TItem[capacity];
				return;
			}
			if (capacity == baseArray.Length)
				return;
			TItem[] newArray = new TItem[capacity];
			Array.Copy(baseArray, 0, newArray, 0, _count);
			_baseArray = newArray;
		}

		/// <summary>
		/// Adds an object to the end of the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>
		/// The index at which the object has been added.
		/// </returns>
		public override int Add(TItem item)
		{
			TItem[] baseArray = GetBaseArray(1);
			int index = _count;
			baseArray[index] = item;
			_count++;
			return index;
		}

		/// <summary>
		/// Adds the elements of the specified collection to the end of the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="items">The elements to add.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public override void AddRange(IEnumerable<TItem> items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			// Known-count sources grow the array once and then copy straight into the slots after
			// Count. Count is raised only after the copy, so a throwing copy leaves Count
			// unchanged.
			if (items is ICollection<TItem> collection)
			{
				int count = collection.Count;
				// Empty input returns before GetBaseArray, so no array is allocated for it.
				if (count == 0)
					return;
				TItem[] baseArray = GetBaseArray(count);
				collection.CopyTo(baseArray, _count);
				_count += count;
			}
			else if (items is IReadOnlyList<TItem> readOnlyList)
			{
				int count = readOnlyList.Count;
				if (count == 0)
					return;
				TItem[] baseArray = GetBaseArray(count);
				for (int i = 0; i < count; i++)
					baseArray[_count + i] = readOnlyList[i];
				_count += count;
			}
			else if (items is IList list)
			{
				int count = list.Count;
				if (count == 0)
					return;
				TItem[] baseArray = GetBaseArray(count);
				list.CopyTo(baseArray, _count);
				_count += count;
			}
			else
				foreach (TItem item in items)
					Add(item);
		}

		/// <summary>
		/// Inserts an element into the <see cref="CoreArrayList{TItem}"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the element should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="index"/> is less than 0.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="index"/> is greater than <see cref="Count"/>.</exception>
		public override void Insert(int index, TItem item)
		{
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);
			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);
			if (index == _count)
			{
				Add(item);
				return;
			}
			// Appending at index == Count is handled above, so from here on there is always at
			// least one item to shift.
			TItem[] baseArray = GetBaseArray(1);
			// Array.Copy handles the overlapping source and destination, so the tail moves one
			// slot right without being overwritten. The growth happens first so that slot index +
			// 1 exists.
			Array.Copy(baseArray, index, baseArray, index + 1, _count - index);
			baseArray[index] = item;
			_count++;
		}

		/// <summary>
		/// Inserts the elements of a collection into the <see cref="CoreArrayList{TItem}"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="items">The elements to insert.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="index"/> is less than 0.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="index"/> is greater than <see cref="Count"/>.</exception>
		/// <exception cref="ArgumentNullException"></exception>
		public override void InsertRange(int index, IEnumerable<TItem> items)
		{
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);
			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);
			if (items == null)
				throw new ArgumentNullException("items");
			// Inserting at the end is an append, which also lets AddRange skip empty input without
			// touching the array.
			if (index == _count)
			{
				AddRange(items);
				return;
			}

			if (items is ICollection<TItem> collection)
			{
				int count = collection.Count;
				TItem[] baseArray = GetBaseArray(count);
				// The tail is shifted right by count first, opening a gap that CopyTo then fills.
				// The count is read once, so it must not change between these steps.
				Array.Copy(baseArray, index, baseArray, index + count, _count - index);
				collection.CopyTo(baseArray, index);
				_count += count;
			}
			else if (items is IReadOnlyList<TItem> readOnlyList)
			{
				int count = readOnlyList.Count;
				TItem[] baseArray = GetBaseArray(count);
				Array.Copy(baseArray, index, baseArray, index + count, _count - index);
				for (int i = 0; i < count; i++)
					baseArray[index + i] = readOnlyList[i];
				_count += count;
			}
			else if (items is IList list)
			{
				int count = list.Count;
				TItem[] baseArray = GetBaseArray(count);
				Array.Copy(baseArray, index, baseArray, index + count, _count - index);
				list.CopyTo(baseArray, index);
				_count += count;
			}
			else
				foreach (TItem item in items)
				{
					Insert(index, item);
					index++;
				}
		}

		/// <summary>
		/// Removes the first occurrence of the specified object from the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		/// <returns>
		/// <see langword="true"/> if the object has been removed; otherwise, <see langword="false"/>.
		/// </returns>
		public override bool Remove(TItem item)
		{
			int index = IndexOf(item);
			if (index == -1)
				return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="index" /> is less than 0.</exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="index" /> is greater than or equal to <see cref="Count" />.</exception>
		public override void RemoveAt(int index)
		{
			TItem[] baseArray = _baseArray;
			if (baseArray == null || _count == 0)
				throw new CoreInvalidOperationException(this, "RemoveAt");
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);
			if (index >= _count)
				throw new CoreArgumentValueTooHighException("index", index, _count - 1);
			// Items after index move one slot left and the vacated last slot is reset to default.
			// Without that reset the old reference would stay reachable from the spare capacity.
			// For example, with Count 5 and index 1, the items at 2..4 move to 1..3 and slot 4 is
			// cleared.
			if (index != _count - 1)
			{
				Array.Copy(baseArray, index + 1, baseArray, index, _count - index - 1);
				baseArray[_count - 1] = default;
			}
			else
				baseArray[index] = default;
			_count--;
		}

		/// <summary>
		/// Removes from <see cref="CoreArrayList{TItem}"/> as many items from the specified <see cref="System.Collections.IEnumerable"/> as match the conditions of the specified <see cref="System.Collections.Generic.IEqualityComparer{T}"/>.
		/// </summary>
		/// <param name="items">A <see cref="System.Collections.IEnumerable"/> that contains the items to remove.</param>
		/// <returns>
		/// The number of removed items.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		public override int RemoveRange(IEnumerable<TItem> items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			// Each entry removes at most one matching item, its first occurrence. Duplicates in
			// items therefore remove that many matches, and the return value counts only removals
			// that happened.
			if (items is IList<TItem> list)
			{
				int removed = 0;
				for (int i = 0, l = list.Count; i < l; ++i)
					if (Remove(list[i]))
						removed++;
				return removed;
			}
			else if (items is IReadOnlyList<TItem> readOnlyList)
			{
				int removed = 0;
				for (int i = 0, l = readOnlyList.Count; i < l; ++i)
					if (Remove(readOnlyList[i]))
						removed++;
				return removed;
			}
			else if (items is IList list1)
			{
				int removed = 0;
				for (int i = 0, l = list1.Count; i < l; ++i)
					if (Remove((TItem)list1[i]))
						removed++;
				return removed;
			}
			else
				return items.Count(x => Remove(x));
		}

		/// <summary>
		/// Removes a range of elements from the <see cref="CoreArrayList{TItem}"/>.
		/// </summary>
		/// <param name="index">The zero-based index range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="index"/> is less than 0.- -or - <paramref name="count"/> is less than 0.</exception>
		/// <exception cref="CoreInvalidOperationException"></exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="index"/> + offset lead to many removable items.- -or - <paramref name="count"/> to many removable items.</exception>
		public override void RemoveRange(int index, int count)
		{
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);
			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);
			// Negative count is reported before the upper bound, since available below would be compared
			// against it.
			if (count < 0)
				throw new CoreArgumentValueTooLowException("index", count, 0);
			int available = _count - index;
			if (count > available)
				throw new CoreArgumentValueTooHighException("count", count, available);
			// A zero count returns before the array check, so removing nothing from a list with no
			// array does not throw.
			if (count == 0)
				return;
			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, "RemoveRange");

			// trailingCount is how many items follow the removed block. For example, Count 10, index 2 and
			// count 3 give trailingCount = 5: items 5..9 move to 2..6, and slots 7..9 are cleared.
			int trailingCount = _count - (index + count);
			Array.Copy(baseArray, index + count, baseArray, index, trailingCount);
			Array.Clear(baseArray, index + trailingCount, count);
			_count -= count;
		}
		/// <summary>
		/// Removes all objects that match the specified predicate.
		/// </summary>
		/// <param name="predicate">The predicate that decides which elements should be removed.</param>
		/// <returns>
		/// The number of removed objects.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		public override int RemoveAll(Predicate<TItem> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate");

			TItem[] baseArray = _baseArray;
			if (baseArray == null)
				return 0;

			int removed = 0;
			// Iterating from the end keeps indices still to be visited stable while RemoveAt
			// shifts later items left.
			for (int i = _count - 1; i >= 0; i--)
				if (predicate(baseArray[i]))
				{
					RemoveAt(i);
					removed++;
				}
			return removed;
		}

		/// <summary>
		/// Sorts the elements in the <see cref="CoreArrayList{TItem}"/> using the default comparer.
		/// </summary>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort()
		{
			if (_baseArray == null || IsEmpty)
				return;
			// Sorting is limited to the first Count slots, so default values in the spare capacity
			// never join the sort.
			Array.Sort(_baseArray, 0, _count);
		}
		/// <summary>
		/// Sorts the elements in the <see cref="CoreArrayList{TItem}"/> using the specified comparer.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort(IComparer<TItem> comparer)
		{
			if (comparer == null)
				throw new ArgumentNullException("comparer");
			if (_baseArray == null || IsEmpty)
				return;
			Array.Sort(_baseArray, 0, _count, comparer);
		}
		/// <summary>
		/// Sorts the elements in the <see cref="CoreArrayList{TItem}"/> using the specified <see cref="System.Comparison{T}"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort(Comparison<TItem> comparison)
		{
			if (comparison == null)
				throw new ArgumentNullException("comparison");
			if (_baseArray == null || IsEmpty)
				return;
			// The comparison is wrapped in a comparer so that the same range-limited Array.Sort
			// overload can be used.
			Array.Sort(_baseArray, 0, _count, Comparer<TItem>.Create(comparison));
		}
		/// <summary>
		/// Sorts the elements in the <see cref="CoreArrayList{TItem}"/> using the default comparer.
		/// </summary>
		/// <param name="startIndex">The zero-based index of the first element to sort.</param>
		/// <param name="count">The number of elements to sort.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="startIndex"/> is less than 0.- - or - <paramref name="count"/> is less than 0.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="startIndex"/> + count is greater than <see cref="Count"/>.</exception>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort(int startIndex, int count)
		{
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException("startIndex", startIndex, 0);
			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException("startIndex", startIndex, _count);
			if (count < 0)
				throw new CoreArgumentValueTooLowException("count", count, 0);
			// available is the number of items from startIndex to the end. For example, Count 10 and
			// startIndex 4 allow count up to 6.
			int available = _count - startIndex;
			if (count > available)
				throw new CoreArgumentValueTooHighException("count", count, available);
			// Arguments are validated before this point, so a bad range throws even when the list
			// has no array.
			if (_baseArray == null || count == 0)
				return;
			Array.Sort(_baseArray, startIndex, count);
		}
		/// <summary>
		/// Sorts the elements in a range of elements in <see cref="CoreArrayList{TItem}"/> using the specified comparer.
		/// </summary>
		/// <param name="startIndex">The zero-based index of the first element to sort.</param>
		/// <param name="count">The number of elements to sort.</param>
		/// <param name="comparer">The <see cref="System.Collections.Generic.IComparer{T}"/> implementation to use when comparing elements.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="startIndex"/> is less than 0.- - or - <paramref name="count"/> is less than 0.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="startIndex"/> + count is greater than <see cref="Count"/>.</exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort(int startIndex, int count, IComparer<TItem> comparer)
		{
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException("startIndex", startIndex, 0);
			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException("startIndex", startIndex, _count);
			if (count < 0)
				throw new CoreArgumentValueTooLowException("count", count, 0);
			int available = _count - startIndex;
			if (count > available)
				throw new CoreArgumentValueTooHighException("count", count, available);
			// The comparer is checked after the range, so a bad range is reported before a null
			// comparer.
			if (comparer == null)
				throw new ArgumentNullException("comparer");

			if (_baseArray == null || count == 0)
				return;
			Array.Sort(_baseArray, startIndex, count, comparer);
		}
		/// <summary>
		/// Sorts the elements in a range of elements in <see cref="CoreArrayList{TItem}"/> using the specified <see cref="System.Comparison{T}"/>.
		/// </summary>
		/// <param name="startIndex">The zero-based index of the first element to sort.</param>
		/// <param name="count">The number of elements to sort.</param>
		/// <param name="comparison">The <see cref="System.Comparison{T}"/> to use when comparing elements.</param>
		/// <exception cref="CoreArgumentValueTooLowException"><paramref name="startIndex"/> is less than 0.- - or - <paramref name="count"/> is less than 0.</exception>
		/// <exception cref="CoreArgumentValueTooHighException"><paramref name="startIndex"/> + count is greater than <see cref="Count"/>.</exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public void Sort(int startIndex, int count, Comparison<TItem> comparison)
		{
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException("startIndex", startIndex, 0);
			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException("startIndex", startIndex, _count);
			if (count < 0)
				throw new CoreArgumentValueTooLowException("count", count, 0);
			int available = _count - startIndex;
			if (count > available)
				throw new CoreArgumentValueTooHighException("count", count, available);
			if (comparison == null)
				throw new ArgumentNullException("comparison");

			if (_baseArray == null || count == 0)
				return;
			Array.Sort(_baseArray, startIndex, count, Comparer<TItem>.Create(comparison));
		}

		#endregion
	}
}
