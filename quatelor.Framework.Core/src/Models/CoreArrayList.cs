/*
 * A growable list of objects kept in an array that is only allocated when first needed:
 * `_baseArray` stays null until then, and `_count` marks how many leading slots hold live items.
 * Add and insert paths call `GetBaseArray`, which allocates or grows the array before they write
 * and bump `_count`. Removals shift later items down and null the freed slots, so every slot at or
 * past `Count` stays null. Searches and removals by value use the equality comparer held by the
 * base class. Copy, sort and enumerate touch only the first `Count` slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using JetBrains.Annotations;

// ReSharper disable SuggestBaseTypeForParameter
// ReSharper disable NotResolvedInText

// ReSharper disable once AllowPublicAPI

namespace quatelor.Framework.Models
{
	/// <summary>
	///     Provides an array list which offers basic services.
	/// </summary>
	public class CoreArrayList : CoreListBase<object>, ICoreArrayList<object>, ICoreGetRange<object>, ICoreCloneable<ICoreArrayList<object>>, ICoreCloneable<CoreArrayList>, ICloneable
	{
		/// <summary>
		///     The initial capacity.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal const int InitialCapacity = 8;

		/// <summary>
		///     The count.
		/// </summary>
		private int _count;

		/// <summary>
		///     The base array.
		/// </summary>
		private object[] _baseArray;

		/// <summary>
		///     Wraps the equality comparer.
		/// </summary>
		private static IEqualityComparer<object> WrapEqualityComparer([CanBeNull] IEqualityComparer comparer)
		{
			// A comparer that already implements `IEqualityComparer<object>` is used as is, a
			// plain `IEqualityComparer` is wrapped, and null is passed on as null.
			return comparer != null
				? comparer as IEqualityComparer<object> ?? new EqualityComparerWrapper(comparer)
				: null;
		}

		/// <summary>
		///     Gets or sets the capacity.
		/// </summary>
		public int Capacity
		{
			// While no array has been allocated, `Capacity` reports 0.
			get => _baseArray?.Length ?? 0;
			// Setting goes through `Trim`, so a value below `Count` is raised to `Count`. For
			// example, with `Count` 5, setting 2 gives an array of 5, and setting 0 on an empty
			// list releases the array.
			set => Trim(value);
		}

		/// <summary>
		///     Gets the count.
		/// </summary>
		public override int Count => _count;

		/// <summary>
		///     Gets a value indicating whether this instance is full.
		/// </summary>
		public bool IsFull => _count == Capacity;

		/// <summary>
		///     Gets or sets the item with the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public override object this[int index]
		{
			// This throws `CoreInvalidOperationException` only while no array exists. Otherwise
			// range checking is left to the array access itself.
			get => (_baseArray ?? throw new CoreInvalidOperationException(this, "Item"))[index];
			set => (_baseArray ?? throw new CoreInvalidOperationException(this, "Item"))[index] = value;
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="CoreArrayList" /> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		/// <param name="equalityComparer">The equality comparer.</param>
		public CoreArrayList(int capacity = 0, [CanBeNull] IEqualityComparer equalityComparer = null)
			: base(WrapEqualityComparer(equalityComparer))
		{
			// A capacity of zero or less leaves the array null, and the first add allocates it
			// through `GetBaseArray`.
			_baseArray = capacity > 0 ? new object[capacity] : null;
			_count = 0;
		}

		/// <summary>
		/// `Clone` uses this constructor to install a ready array and count as given. It takes the
		/// comparer already in generic form, so it is not wrapped a second time.
		/// </summary>
		private CoreArrayList(int count, [CanBeNull] object[] baseArray, [CanBeNull] IEqualityComparer<object> equalityComparer = null)
			: base(equalityComparer)
		{
			_count = count;
			_baseArray = baseArray;
		}

		/// <inheritdoc cref="ICoreCloneable{TBase}.Clone" />
		public CoreArrayList Clone()
		{
			// With no array the clone also starts with none and a `Count` of 0.
			object[] clonedBaseArray = null;
			if (_baseArray != null)
			{
				// The whole array is copied, not just `Count` items, so the clone keeps the same
				// `Capacity`. Element references are shared with this list.
				clonedBaseArray = new object[_baseArray.Length];
				Array.Copy(_baseArray, 0, clonedBaseArray, 0, _baseArray.Length);
			}

			return new CoreArrayList(_count, clonedBaseArray, EqualityComparer);
		}

		/// <summary>
		/// This explicit interface member forwards to the public `Clone`.
		/// </summary>
		ICoreArrayList<object> ICoreCloneable<ICoreArrayList<object>>.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		///     Creates the read only list.
		/// </summary>
		protected sealed override ICoreReadOnlyList<object> CreateReadOnlyList()
		{
			// The read-only list is built by passing this instance to `CoreReadOnlyArrayList`.
			return new CoreReadOnlyArrayList(this);
		}

		/// <inheritdoc cref="IEnumerable{T}.GetEnumerator" />
		[NotNull]
		public override IEnumerator<object> GetEnumerator()
		{
			// `Take(_count)` stops before the spare capacity, and a null array gives an empty
			// enumerator instead of throwing.
			return _baseArray?.Take(_count).GetEnumerator() ?? Enumerable.Empty<object>().GetEnumerator();
		}

		#region Implementation of ICoreCopyArrayTo<out object>

		/// <inheritdoc cref="ICoreCopyArrayTo{T}.CopyTo(T[],int)" />
		public override void CopyTo(object[] array, int arrayIndex)
		{
			// Each `CopyTo` overload throws while no array is allocated, even though `Count` is
			// then 0. For example, a list made with capacity 0 and never added to throws here.
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			// Exactly `Count` items go to the destination starting at `arrayIndex`, and
			// `Array.Copy` checks that they fit.
			Array.Copy(_baseArray, 0, array, arrayIndex, _count);
		}

		#endregion

		#region Implementation of ICoreCopyArrayTo

		/// <inheritdoc cref="ICoreCopyArrayTo.CopyTo(int,object[],int,int)" />
		public override void CopyTo(int index, object[] array, int arrayIndex, int count)
		{
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			// `index` and `count` go straight to `Array.Copy`, which checks them against the
			// backing array's length.
			Array.Copy(_baseArray, index, array, arrayIndex, count);
		}

		/// <inheritdoc cref="ICoreCopyArrayTo.CopyTo(object[])" />
		public override void CopyTo(object[] array)
		{
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			Array.Copy(_baseArray, 0, array, 0, _count);
		}

		/// <inheritdoc cref="ICoreCopyArrayTo.CopyTo(int,Array,int,int)" />
		public override void CopyTo(int index, Array array, int arrayIndex, int count)
		{
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			// The same copy is used for a non-generic destination, where `Array.Copy` also rejects
			// element types that cannot be stored.
			Array.Copy(_baseArray, index, array, arrayIndex, count);
		}

		/// <inheritdoc cref="ICoreCopyArrayTo.CopyTo(Array,int)" />
		public override void CopyTo(Array array, int arrayIndex)
		{
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			Array.Copy(_baseArray, 0, array, arrayIndex, _count);
		}

		/// <inheritdoc cref="ICoreCopyArrayTo.CopyTo(Array)" />
		public override void CopyTo(Array array)
		{
			if (_baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.CopyTo));

			Array.Copy(_baseArray, 0, array, 0, _count);
		}

		#endregion

		#region Implementation of ICoreGetRange<out object>

		/// <inheritdoc cref="ICoreGetRange{T}.GetRange(int,int)" />
		ICoreArrayList<object> ICoreGetRange<object>.GetRange(int index, int count)
		{
			// This explicit interface member forwards to `GetRange`.
			return GetRange(index, count);
		}

		#endregion

		#region Implementation of IList<object>

		/// <inheritdoc cref="IList{T}.IndexOf(T)" />
		public override int IndexOf(object item)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (_baseArray == null)
				return -1;

			// The search runs from the start, so with duplicates the lowest matching index is
			// returned, and Remove therefore takes out the first equal item.
			for (int i = 0; i < _count; i++)
				if (EqualityComparer.Equals(item, _baseArray[i]))
					return i;

			// The search also ends here when `Count` is 0.
			return -1;
		}

		#endregion

		#region Implementation of ICoreClear

		/// <inheritdoc cref="ICollection{T}.Clear" />
		public override void Clear()
		{
			if (_baseArray == null)
				return;

			// Only the live slots need clearing, because slots past `Count` are already null. The
			// array and its `Capacity` are kept.
			Array.Clear(_baseArray, 0, _count);
			_count = 0;
		}

		#endregion

		#region Implementation of ICoreTrim

		/// <inheritdoc cref="ICoreTrim.Trim" />
		public void Trim() => Trim(_count);

		/// <inheritdoc cref="ICoreTrimSpecificCapacity.Trim(int)" />
		public void Trim(int minimumCapacity)
		{
			// The capacity never drops below `Count`, and it can grow. For example, with `Count`
			// 3, `Trim(0)` gives 3 and `Trim(10)` gives 10.
			int newCapacity = Math.Max(minimumCapacity, _count);

			// This can only happen when the list is empty and the requested minimum is 0, so the
			// array is released.
			if (newCapacity == 0)
			{
				_baseArray = null;
				return;
			}

			object[] currentBaseArray = _baseArray;
			// `Count` is 0 whenever the array is null, so a fresh array needs nothing copied into
			// it.
			if (currentBaseArray == null)
			{
				_baseArray = new object[newCapacity];
				return;
			}

			int capacity = currentBaseArray.Length;

			// A matching size keeps the current array and skips the copy.
			if (newCapacity == capacity)
				return;

			object[] newBaseArray = new object[newCapacity];
			// Only the live items are copied, and the rest of the new array stays null.
			Array.Copy(currentBaseArray, 0, newBaseArray, 0, _count);
			_baseArray = newBaseArray;
		}

		#endregion

		/// <summary>
		///     Gets the base array synchronized with the specified additional capacity.
		/// </summary>
		/// <param name="additionalCapacity">The additional capacity.</param>
		private object[] GetBaseArray(int additionalCapacity)
		{
			// `GetBaseArray` returns an array with room for `additionalCapacity` more items after
			// `Count`. It leaves `_count` alone, and callers write the items and then raise it.
			int requiredCapacity = _count + additionalCapacity;
			object[] result = _baseArray;
			// The first allocation is at least `InitialCapacity`. For example, a first `Add` gives
			// 8 slots, while a first `AddRange` of 20 items gives 20.
			if (result == null)
				result = _baseArray = new object[Math.Max(requiredCapacity, InitialCapacity)];
			else if (result.Length < requiredCapacity)
			{
				// Growth takes the larger of the need and double the current length. With 8 of 8
				// used, `Add` gives 16, while adding 20 gives 28. The field is replaced before the
				// copy.
				object[] newBaseArray = _baseArray = new object[Math.Max(requiredCapacity, result.Length * 2)];
				Array.Copy(result, newBaseArray, _count);
				result = newBaseArray;
			}

			return result;
		}

		#region Implementation of ICoreAddRemoveServicesBase<object>

		/// <inheritdoc cref="ICoreAddRemoveServicesBase{T}.Add" />
		public override int Add(object item)
		{
			// The array is sized before writing, so slot `_count` always exists.
			object[] baseArray = GetBaseArray(1);

			// The returned index is the old `Count`, which is where the item lands.
			int result = _count;
			baseArray[result] = item;
			_count++;

			return result;
		}

		#endregion

		#region Implementation of ICoreAddRange<out object>

		/// <inheritdoc cref="ICoreAddRange{T}.AddRange(IEnumerable{T})" />
		public sealed override void AddRange(IEnumerable<object> items)
		{
			// This routes to the non-generic overload so both share one path. That overload is
			// virtual, and this one is sealed.
			AddRange(items as IEnumerable);
		}

		/// <inheritdoc cref="ICoreAddRange{T}.AddRange(IEnumerable{T})" />
		public virtual void AddRange(IEnumerable items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			// The cases are tried in order. A generic `ICollection` copies straight into the
			// backing array, a read-only list copies by index, and a non-generic `ICollection`
			// uses its own `CopyTo`. Anything else is enumerated and added one at a time.
			switch (items)
			{
				case ICollection<object> collection:
				{
					int newItemsCount = collection.Count;
					// An empty source returns early so that no array is allocated for nothing.
					if (newItemsCount == 0)
						break;

					object[] baseArray = GetBaseArray(newItemsCount);
					// The collection writes directly into the backing array at position `_count`,
					// and `Count` grows only after the copy finishes.
					collection.CopyTo(baseArray, _count);
					_count += newItemsCount;
					break;
				}
				case IReadOnlyList<object> readOnlyList:
				{
					int newItemsCount = readOnlyList.Count;
					if (newItemsCount == 0)
						break;

					object[] baseArray = GetBaseArray(newItemsCount);
					for (int i = 0; i < newItemsCount; i++)
						baseArray[_count + i] = readOnlyList[i];

					_count += newItemsCount;
					break;
				}
				case ICollection collection:
				{
					int newItemsCount = collection.Count;
					if (newItemsCount == 0)
						break;

					object[] baseArray = GetBaseArray(newItemsCount);
					collection.CopyTo(baseArray, _count);
					_count += newItemsCount;
					break;
				}
				default:
				{
					// Each `Add` may trigger growth separately, because the total count is not
					// known in advance.
					foreach (object item in items)
						Add(item);

					break;
				}
			}
		}

		#endregion

		#region Implementation of ICoreInsertRange<out object>

		/// <inheritdoc cref="ICoreInsertRange{T}.Insert" />
		public override void Insert(int index, object item)
		{
			// Valid positions run from 0 to `Count`, and `Count` itself means append.
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);

			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);

			if (index == _count)
			{
				Add(item);
				return;
			}

			object[] baseArray = GetBaseArray(1);
			// The array is grown first so the shift has room. For example, with `Count` 4 and
			// `index` 1, items 1 to 3 move to 2 to 4, and `Array.Copy` handles the overlap.
			Array.Copy(baseArray, index, baseArray, index + 1, _count - index);

			baseArray[index] = item;
			_count++;
		}

		/// <inheritdoc cref="ICoreInsertRange{T}.InsertRange(int,IEnumerable{T})" />
		public sealed override void InsertRange(int index, IEnumerable<object> items)
		{
			InsertRange(index, items as IEnumerable);
		}

		/// <inheritdoc cref="ICoreInsertRange{T}.InsertRange(int,IEnumerable{T})" />
		public void InsertRange(int index, IEnumerable items)
		{
			// Both index checks come before the null check on `items`, so a bad index is reported
			// first.
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);

			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);

			if (items == null)
				throw new ArgumentNullException(nameof(items));

			// Inserting at `Count` is an append and reuses `AddRange`.
			if (index == _count)
			{
				AddRange(items);
				return;
			}

			switch (items)
			{
				case ICollection<object> collection:
				{
					int newItemsCount = collection.Count;
					object[] baseArray = GetBaseArray(newItemsCount);
					// This opens a gap of `newItemsCount` slots. For example, with `Count` 5,
					// `index` 2 and 3 new items, slots 2 to 4 move to 5 to 7 and the new items
					// fill 2 to 4. A zero count shifts nothing.
					Array.Copy(baseArray, index, baseArray, index + newItemsCount, _count - index);
					collection.CopyTo(baseArray, index);
					_count += newItemsCount;
					break;
				}
				case IReadOnlyList<object> readOnlyList:
				{
					int newItemsCount = readOnlyList.Count;
					object[] baseArray = GetBaseArray(newItemsCount);
					Array.Copy(baseArray, index, baseArray, index + newItemsCount, _count - index);
					for (int i = 0; i < newItemsCount; i++)
						baseArray[index + i] = readOnlyList[i];

					_count += newItemsCount;
					break;
				}
				case ICollection collection:
				{
					int newItemsCount = collection.Count;
					object[] baseArray = GetBaseArray(newItemsCount);
					Array.Copy(baseArray, index, baseArray, index + newItemsCount, _count - index);
					collection.CopyTo(baseArray, index);
					_count += newItemsCount;
					break;
				}
				default:
				{
					// Inserting one at a time while advancing `index` keeps the source order. Each
					// call shifts the tail again.
					foreach (object item in items)
					{
						Insert(index, item);
						index++;
					}

					break;
				}
			}
		}

		#endregion

		#region Implementation of ICoreRemoveFirst<object>

		/// <inheritdoc cref="ICollection{T}.Remove" />
		public override bool Remove(object item)
		{
			// Only the first equal item is removed.
			int index = IndexOf(item);
			if (index == -1)
				return false;

			RemoveAt(index);
			return true;
		}

		/// <inheritdoc cref="IList{T}.RemoveAt" />
		public override void RemoveAt(int index)
		{
			object[] baseArray = _baseArray;
			// An empty list throws `CoreInvalidOperationException` before any index check.
			if (baseArray == null || _count == 0)
				throw new CoreInvalidOperationException(this, nameof(this.RemoveAt));

			// The reported upper bound is the last valid index, `Count - 1`.
			if (index >= _count)
				throw new CoreArgumentValueTooHighException("index", index, _count - 1);

			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);

			// Removing the last item needs no shift. Nulling the slot keeps every slot past
			// `Count` empty.
			if (index == _count - 1)
				baseArray[index] = null;
			else
			{
				// Later items shift down one place. For example, with `Count` 5 and `index` 1,
				// slots 2 to 4 move to 1 to 3, and slot 4 is then nulled.
				Array.Copy(baseArray, index + 1, baseArray, index, _count - index - 1);
				baseArray[_count - 1] = null;
			}

			_count--;
		}

		#endregion

		#region Implementation of ICoreRemoveLast<object>

		/// <inheritdoc cref="ICoreRemoveLast{T}.RemoveRange(int,int)" />
		public override void RemoveRange(int index, int count)
		{
			if (index < 0)
				throw new CoreArgumentValueTooLowException("index", index, 0);

			// An `index` equal to `Count` is accepted only with a `count` of 0, which the next
			// check enforces.
			if (index > _count)
				throw new CoreArgumentValueTooHighException("index", index, _count);

			if (count < 0)
				throw new CoreArgumentValueTooLowException("count", count, 0);

			int maxCount = _count - index;
			if (count > maxCount)
				throw new CoreArgumentValueTooHighException("count", count, maxCount);

			// A zero count returns before the array check, so `(0, 0)` on a list with no array
			// does not throw.
			if (count == 0)
				return;

			object[] baseArray = _baseArray;
			if (baseArray == null)
				throw new CoreInvalidOperationException(this, nameof(this.RemoveRange));

			// For example, with `Count` 10, `index` 2 and `count` 3, five items move from 5 to 9
			// into 2 to 6, and slots 7 to 9 are cleared.
			int numberOfItemsToKeep = _count - index - count;
			Array.Copy(baseArray, index + count, baseArray, index, numberOfItemsToKeep);
			Array.Clear(baseArray, index + numberOfItemsToKeep, count);
			_count -= count;
		}

		#endregion

		#region Implementation of ICoreRemoveRange<out object>

		/// <inheritdoc cref="ICoreRemoveRange{T}.RemoveRange(IEnumerable{T})" />
		public override int RemoveRange(IEnumerable<object> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			// Each source element removes at most one matching occurrence, so duplicates in
			// `items` remove that many matches. The result counts successful removals.
			switch (items)
			{
				case IList<object> list:
				{
					int result = 0;
					// The source count is read once before the loop starts.
					for (int i = 0, j = list.Count; i < j; i++)
						if (Remove(list[i]))
							result++;

					return result;
				}
				case IReadOnlyList<object> readOnlyList:
				{
					int result = 0;
					for (int i = 0, j = readOnlyList.Count; i < j; i++)
						if (Remove(readOnlyList[i]))
							result++;

					return result;
				}
				case IList list:
				{
					int result = 0;
					for (int i = 0, j = list.Count; i < j; i++)
						if (Remove(list[i]))
							result++;

					return result;
				}
				default:
					// `Count` with `Remove` as the predicate runs `Remove` for every element and
					// counts the true results.
					return items.Count(Remove);
			}
		}

		#endregion

		#region Implementation of ICoreRemoveAll<object>

		/// <inheritdoc cref="ICoreRemoveAll{T}.RemoveAll" />
		public override int RemoveAll(Predicate<object> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException(nameof(predicate));

			object[] baseArray = _baseArray;
			if (baseArray == null)
				return 0;

			int result = 0;
			// Walking backwards means each `RemoveAt` shifts only items that have already been
			// tested, so no item is skipped.
			for (int i = _count - 1; i >= 0; i--)
				if (predicate(baseArray[i]))
				{
					RemoveAt(i);
					result++;
				}

			return result;
		}

		#endregion

		#region Implementation of ICoreSort<in object>

		/// <inheritdoc cref="ICoreSort{T}.Sort" />
		public void Sort()
		{
			if (_baseArray == null || IsEmpty)
				return;

			// With no comparer, `Array.Sort` uses the items' own `IComparable`, and only the first
			// `Count` slots are sorted.
			Array.Sort(_baseArray, 0, _count);
		}

		/// <inheritdoc cref="ICoreSort{T}.Sort(IComparer{T})" />
		public void Sort(IComparer<object> comparer)
		{
			// A null comparer throws even when the list is empty.
			if (comparer == null)
				throw new ArgumentNullException(nameof(comparer));

			if (_baseArray == null || IsEmpty)
				return;

			Array.Sort(_baseArray, 0, _count, comparer);
		}

		/// <inheritdoc cref="ICoreSort{T}.Sort(IComparer{T})" />
		public void Sort(Comparison<object> comparison)
		{
			if (comparison == null)
				throw new ArgumentNullException(nameof(comparison));

			if (_baseArray == null || IsEmpty)
				return;

			// The delegate is wrapped as an `IComparer` through `Comparer<object>.Create`.
			Array.Sort(_baseArray, 0, _count, Comparer<object>.Create(comparison));
		}

		#endregion

		#region Implementation of ICoreSortRange<in object>

		/// <inheritdoc cref="ICoreSortRange{T}.Sort(int,int)" />
		public void Sort(int startIndex, int count)
		{
			// The range rules match `RemoveRange(int, int)`: `startIndex` runs from 0 to `Count`,
			// and `count` may not pass `Count`.
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);

			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, _count);

			if (count < 0)
				throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

			int maxCount = _count - startIndex;
			if (count > maxCount)
				throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);

			if (_baseArray == null || count == 0)
				return;

			Array.Sort(_baseArray, startIndex, count);
		}

		/// <inheritdoc cref="ICoreSortRange{T}.Sort(int,int,IComparer{T})" />
		public void Sort(int startIndex, int count, IComparer<object> comparer)
		{
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);

			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, _count);

			if (count < 0)
				throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

			int maxCount = _count - startIndex;
			if (count > maxCount)
				throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);

			// The comparer is checked only after the range checks, so a bad range is reported
			// first.
			if (comparer == null)
				throw new ArgumentNullException(nameof(comparer));

			if (_baseArray == null || count == 0)
				return;

			Array.Sort(_baseArray, startIndex, count, comparer);
		}

		/// <inheritdoc cref="ICoreSortRange{T}.Sort(int,int,IComparer{T})" />
		public void Sort(int startIndex, int count, Comparison<object> comparison)
		{
			if (startIndex < 0)
				throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);

			if (startIndex > _count)
				throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, _count);

			if (count < 0)
				throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

			int maxCount = _count - startIndex;
			if (count > maxCount)
				throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);

			// The comparison is likewise checked after the range checks.
			if (comparison == null)
				throw new ArgumentNullException(nameof(comparison));

			if (_baseArray == null || count == 0)
				return;

			Array.Sort(_baseArray, startIndex, count, Comparer<object>.Create(comparison));
		}

		#endregion

		#region Nested Type: EqualityComparerWrapper

		/// <summary>
		///     Provides an equality comparer wrapper.
		/// </summary>
		private sealed class EqualityComparerWrapper : EqualityComparer<object>
		{
			/// <summary>
			///     The equality comparer.
			/// </summary>
			private readonly IEqualityComparer _baseComparer;

			/// <summary>
			///     Initializes a new instance of the <see cref="EqualityComparerWrapper" /> class.
			/// </summary>
			/// <param name="baseComparer">The equality comparer.</param>
			internal EqualityComparerWrapper(IEqualityComparer baseComparer)
			{
				// The wrapper adapts a non-generic comparer to `EqualityComparer<object>`,
				// forwarding both equality and hashing to it.
				_baseComparer = baseComparer;
			}

			/// <inheritdoc cref="EqualityComparer{T}.Equals(T, T)" />
			public override bool Equals(object x, object y)
			{
				// The base comparer decides equality with no extra null handling here.
				return _baseComparer.Equals(x, y);
			}

			/// <inheritdoc cref="EqualityComparer{T}.GetHashCode(T)" />
			public override int GetHashCode(object obj)
			{
				return _baseComparer.GetHashCode(obj);
			}
		}

		#endregion
	}
}
