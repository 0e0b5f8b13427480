/*
 * Presents a list of a concrete item type through a list API typed by an interface or base type.
 * Items are stored in a List<TItemClass> held by a state object, which the caller may supply. A
 * static cache hands out one factory per (class, interface) type pair. The factory picks a
 * reference or value variant based on whether the class type is a value type, and that variant
 * supplies the enumerator and the comparer adapters. Interface-typed input passes through a
 * cast-or-convert delegate before it reaches the list. The backing list is created lazily, so most
 * members treat a null ClassList as an empty list.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace quatelor.Framework.Models
{
	internal sealed class CorePolymorphList
	{
		/// <summary>
		/// Holds factories keyed by the type pair. GetOrAdd may run CreateCollectionFactory more
		/// than once under concurrent first calls, but only one stored factory is ever returned for
		/// a key.
		/// </summary>
		private static readonly ConcurrentDictionary<(Type TypeOfItemClass, Type TypeOfItemInterface), CollectionFactory> _collectionFactoryByTypeKey = new ConcurrentDictionary<(Type TypeOfItemClass, Type TypeOfItemInterface), CollectionFactory>();

		internal static CollectionFactory<TItemClass, TItemInterface> GetCollectionFactory<TItemClass, TItemInterface>()
			where TItemClass : TItemInterface
		{
			// The cast holds because CreateCollectionFactory builds its factory from exactly these
			// two type arguments taken from the key.
			return (CollectionFactory<TItemClass, TItemInterface>)_collectionFactoryByTypeKey.GetOrAdd((typeof(TItemClass), typeof(TItemInterface)), CreateCollectionFactory);
		}

		private static CollectionFactory CreateCollectionFactory((Type TypeOfItemClass, Type TypeOfItemInterface) typeKey)
		{
			(Type typeOfItemClass, Type typeOfItemInterface) = (typeKey.TypeOfItemClass, typeKey.TypeOfItemInterface);

			// For example, (int, IComparable) builds ValueCollectionFactory<int, IComparable>,
			// while (string, IComparable) builds ReferenceCollectionFactory<string, IComparable>.
			// Each generic type's struct or class constraint matches the branch chosen here.
			return (CollectionFactory)CoreActivatorExtensions.CreateInstance((typeOfItemClass.IsValueType ? typeof(ValueCollectionFactory<,>) : typeof(ReferenceCollectionFactory<,>)).MakeGenericType(typeOfItemClass, typeOfItemInterface));
		}

		/// <summary>
		/// Keeps no items of its own. Every operation reads or writes State.ClassList, and a null
		/// list stands for an empty collection.
		/// </summary>
		internal abstract class Collection<TItemClass, TItemInterface> : CoreListBase<TItemInterface>, ICorePolymorphList<TItemClass, TItemInterface>, ICoreArrayList<TItemInterface>
			where TItemClass : TItemInterface
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly Type _typeOfItemClass = typeof(TItemClass);
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly TypeInfo _typeInfoOfItemClass = _typeOfItemClass.GetTypeInfo();
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly Type _typeOfItemInterface = typeof(TItemInterface);
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly TypeInfo _typeInfoOfItemInterface = _typeOfItemInterface.GetTypeInfo();

			/// <summary>
			/// Turns each interface-typed argument into the stored class type before any list
			/// operation, so searches and inserts work on TItemClass values.
			/// </summary>
			private readonly Func<TItemInterface, TItemClass> _castOrConvert;

			public abstract override IEnumerator<TItemInterface> GetEnumerator();

			/// <summary>
			/// The subclasses adapt interface-typed comparers to the class type, because
			/// List&lt;TItemClass&gt;.Sort only accepts comparers over TItemClass.
			/// </summary>
			protected abstract IComparer<TItemClass> GetComparer(IComparer<TItemInterface> comparer);
			protected abstract IComparer<TItemClass> GetComparer(Comparison<TItemInterface> comparison);
			protected abstract Comparison<TItemClass> GetComparison(Comparison<TItemInterface> comparison);

			[return: NotNullIfNotNull("item")]
			private static TItemClass CastOrConvert(TItemInterface item) => (TItemClass)(object)item;

			public Type TypeOfItemClass => _typeOfItemClass;
			public TypeInfo TypeInfoOfItemClass => _typeInfoOfItemClass;
			public Type TypeOfItemInterface => _typeOfItemInterface;
			public TypeInfo TypeInfoOfItemInterface => _typeInfoOfItemInterface;

			public ICorePolymorphListState<TItemClass> State { get; }
			ICorePolymorphListState ICorePolymorphList.State => State;

			/// <summary>
			/// Reports 0 while no list exists. Setting 0 in that state allocates nothing, while any
			/// positive value creates the list with that capacity.
			/// </summary>
			public int Capacity
			{
				get => ClassList?.Capacity ?? 0;
				set
				{
					if (value < 0)
					{
						throw new CoreArgumentValueTooLowException(nameof(value), value, 0);
					}

					if (ClassList is not null)
					{
						ClassList.Capacity = value;
					}
					else if (value != 0)
					{
						ClassList = new List<TItemClass>(value);
					}
				}
			}

			public override int Count => ClassList?.Count ?? 0;
			/// <summary>
			/// Also true when no list exists, since both sides are then 0.
			/// </summary>
			public bool IsFull => this.Count == this.Capacity;

			public List<TItemClass>? ClassList
			{
				get => State.ClassList;
				set => State.ClassList = value;
			}

			IList? ICorePolymorphList.ClassList { get => State.ClassList; set => ((ICorePolymorphListState)State).ClassList = value; }
			public ICoreArrayList<TItemInterface> InterfaceList => this;
			IList ICorePolymorphList.InterfaceList => this;

			public override TItemInterface this[int index]
			{
				// Without a list this throws IndexOutOfRangeException. With a list, a bad index
				// gets the exception from List's own indexer.
				get => (ClassList ?? throw new IndexOutOfRangeException())[index]!;
				set
				{
					// Null is mapped straight to default, so the converter never sees null in this
					// setter.
					TItemClass classItem = (value is null) ? default! : _castOrConvert(value);
					List<TItemClass>? classList = ClassList;

					if (classList is null)
					{
						throw new IndexOutOfRangeException();
					}

					classList[index] = classItem;
				}
			}

			/// <summary>
			/// A null state gets a fresh state object, and a null converter falls back to the plain
			/// cast in CastOrConvert.
			/// </summary>
			protected Collection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert) : base()
			{
				this.State = state ?? new CorePolymorphListState<TItemClass>();
				this._castOrConvert = castOrConvert ?? CastOrConvert;
			}

			/// <summary>
			/// Produces a plain CoreArrayList of interface items, not another polymorph collection.
			/// It keeps the current capacity and equality comparer and fills the copy by
			/// enumerating this list.
			/// </summary>
			public ICoreArrayList<TItemInterface> Clone()
			{
				CoreArrayList<TItemInterface> clone = new CoreArrayList<TItemInterface>(this.Capacity, this.EqualityComparer);
				clone.AddRange(this);
				return clone;
			}

			public override void CopyTo(int index, TItemInterface[]? array, int arrayIndex, int count)
			{
				if (TryCopyTo(index, array, arrayIndex, count) is false)
				{
					base.CopyTo(index, array, arrayIndex, count);
				}
			}
			public override void CopyTo(int index, Array? array, int arrayIndex, int count)
			{
				if (TryCopyTo(index, array, arrayIndex, count) is false)
				{
					// Reached when the array is not a TItemClass[], so the cast to
					// TItemInterface[] must succeed or it throws InvalidCastException.
					base.CopyTo(index, (TItemInterface[]?)array, arrayIndex, count);
				}
			}
			/// <summary>
			/// Fast path for copying into a TItemClass[] directly from the backing list. It returns
			/// false for any other array type so that the caller falls back to the base copy.
			/// </summary>
			private bool TryCopyTo(int index, Array? array, int arrayIndex, int count)
			{
				if (array is not TItemClass[] classArray)
				{
					return false;
				}

				// Validates the arguments against this list's element count and throws before
				// anything is copied.
				Exception? exception = CoreArrayHelper.CheckCopyToParameters(0, this.Count, array, arrayIndex, count);
				if (exception is not null)
				{
					throw exception;
				}
				this.ClassList?.CopyTo(index, classArray, arrayIndex, count);

				return true;
			}

			public override bool Contains(TItemInterface item)
			{
				// Converts first, so matching uses List's default equality for TItemClass.
				TItemClass classItem = this._castOrConvert(item);
				return this.ClassList?.Contains(classItem) is true;
			}
			public override int IndexOf(TItemInterface item)
			{
				TItemClass classItem = this._castOrConvert(item);
				return this.ClassList?.IndexOf(classItem) ?? -1;
			}

			public override void Clear()
			{
				this.ClassList?.Clear();
			}
			/// <summary>
			/// Shrinks capacity to the current count. With no list and a count of 0, no list gets
			/// allocated.
			/// </summary>
			public void Trim()
			{
				this.Capacity = this.Count;
			}
			/// <summary>
			/// For example, Count 3 with minimum 10 sets capacity 10, while Count 12 with minimum
			/// 10 sets 12.
			/// </summary>
			public void Trim(int minimumCapacity)
			{
				this.Capacity = Math.Max(minimumCapacity, this.Count);
			}

			public override int Add(TItemInterface item)
			{
				TItemClass classItem = this._castOrConvert(item);
				// The list is created on the first add. Inserting at the old Count appends, and
				// that old Count is the returned index.
				List<TItemClass> classList = this.ClassList ?? (this.ClassList = new List<TItemClass>());
				int index = classList.Count;

				classList.Insert(index, classItem);
				return index;
			}
			public override void AddRange(IEnumerable<TItemInterface> items)
			{
				// Input that already enumerates TItemClass is added as is, which skips the
				// converter. Anything else is converted item by item as List consumes it.
				IEnumerable<TItemClass> classList = (items is IEnumerable<TItemClass> classList1) ? classList1 : items.Select(this._castOrConvert);
				(this.ClassList ?? (this.ClassList = new List<TItemClass>())).AddRange(classList);
			}

			/// <summary>
			/// With no list, only index 0 is valid, because the list would be empty. Any other
			/// index throws.
			/// </summary>
			public override void Insert(int index, TItemInterface item)
			{
				TItemClass classItem = this._castOrConvert(item);
				List<TItemClass>? classList = this.ClassList;

				if (classList is not null)
				{
					classList.Insert(index, classItem);
				}
				else if (index == 0)
				{
					this.ClassList = classList = new List<TItemClass>();
					classList.Insert(0, classItem);
				}
				else
				{
					throw new IndexOutOfRangeException();
				}
			}
			public override void InsertRange(int index, IEnumerable<TItemInterface> items)
			{
				// Creates the list if needed, so with no prior list only index 0 passes List's own
				// range check.
				IEnumerable<TItemClass> classList = (items is IEnumerable<TItemClass> classList1) ? classList1 : items.Select(this._castOrConvert);
				(this.ClassList ?? (this.ClassList = new List<TItemClass>())).InsertRange(index, classList);
			}

			/// <summary>
			/// Removes the first item equal to the converted value. It returns false when there is
			/// no list.
			/// </summary>
			public override bool Remove(TItemInterface item)
			{
				TItemClass classItem = this._castOrConvert(item);
				return this.ClassList?.Remove(classItem) is true;
			}

			public override void RemoveAt(int index)
			{
				List<TItemClass>? classList = this.ClassList;
				if (classList is not null)
				{
					classList.RemoveAt(index);
				}
				else
				{
					throw new IndexOutOfRangeException();
				}
			}
			/// <summary>
			/// With no list, a zero count is a no-op and any other count throws.
			/// </summary>
			public override void RemoveRange(int index, int count)
			{
				List<TItemClass>? classList = this.ClassList;
				if (classList is not null)
				{
					classList.RemoveRange(index, count);
				}
				else if (count != 0)
				{
					throw new IndexOutOfRangeException();
				}
			}

			/// <summary>
			/// Uses TItemClass's default ordering. With no list it does nothing.
			/// </summary>
			public void Sort()
			{
				this.ClassList?.Sort();
			}
			public void Sort(IComparer<TItemInterface> comparer)
			{
				this.ClassList?.Sort(GetComparer(comparer));
			}
			public void Sort(Comparison<TItemInterface> comparison)
			{
				this.ClassList?.Sort(GetComparison(comparison));
			}

			/// <summary>
			/// With no list the only valid count is 0. Any other count throws, reporting 0 as the
			/// upper bound.
			/// </summary>
			public void Sort(int startIndex, int count)
			{
				List<TItemClass>? classList = this.ClassList;
				if (classList is not null)
				{
					classList.Sort(startIndex, count, Comparer<TItemClass>.Default);
				}
				else if (count != 0)
				{
					throw new CoreArgumentValueTooHighException("count", count, 0);
				}
			}
			public void Sort(int startIndex, int count, IComparer<TItemInterface> comparer)
			{
				List<TItemClass>? classList = this.ClassList;
				if (classList is not null)
				{
					classList.Sort(startIndex, count, GetComparer(comparer));
				}
				else if (count != 0)
				{
					throw new CoreArgumentValueTooHighException("count", count, 0);
				}
			}
			public void Sort(int startIndex, int count, Comparison<TItemInterface> comparison)
			{
				List<TItemClass>? classList = this.ClassList;
				if (classList is not null)
				{
					classList.Sort(startIndex, count, GetComparer(comparison));
				}
				else if (count != 0)
				{
					throw new CoreArgumentValueTooHighException("count", count, 0);
				}
			}
		}
		/// <summary>
		/// Because TItemClass is a reference type, contravariance lets interface comparers and
		/// comparisons serve the class type as they are. Covariance likewise lets the list's
		/// enumerator be returned directly.
		/// </summary>
		private sealed class ReferenceCollection<TItemClass, TItemInterface> : Collection<TItemClass, TItemInterface>
			where TItemClass : class, TItemInterface
		{
			internal ReferenceCollection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert) : base(state, castOrConvert)
			{
			}

			public override IEnumerator<TItemInterface> GetEnumerator() => (this.ClassList ?? Enumerable.Empty<TItemClass>()).GetEnumerator();

			protected override IComparer<TItemClass> GetComparer(IComparer<TItemInterface> comparer) => comparer;
			/// <summary>
			/// Comparer.Create wraps the delegate, since a Comparison cannot itself serve as an
			/// IComparer.
			/// </summary>
			protected override IComparer<TItemClass> GetComparer(Comparison<TItemInterface> comparison) => Comparer<TItemClass>.Create(comparison);
			protected override Comparison<TItemClass> GetComparison(Comparison<TItemInterface> comparison) => comparison;
		}
		/// <summary>
		/// Variance does not apply to value types, so this variant boxes items through wrapper
		/// classes and Cast.
		/// </summary>
		private sealed class ValueCollection<TItemClass, TItemInterface> : Collection<TItemClass, TItemInterface>
			where TItemClass : struct, TItemInterface
		{
			/// <summary>
			/// Adapts an interface comparer by boxing both structs to TItemInterface on each
			/// comparison.
			/// </summary>
			private sealed class ComparerWrapper : Comparer<TItemClass>
			{
				private readonly IComparer<TItemInterface> _baseComparer;

				internal ComparerWrapper(IComparer<TItemInterface> baseComparer) : base()
				{
					this._baseComparer = baseComparer;
				}

				public override int Compare(TItemClass x, TItemClass y) => this._baseComparer.Compare(x, y);
			}
			private sealed class ComparisonWrapper : Comparer<TItemClass>
			{
				private readonly Comparison<TItemInterface> _baseComparison;

				internal ComparisonWrapper(Comparison<TItemInterface> baseComparison) : base()
				{
					this._baseComparison = baseComparison;
				}

				public override int Compare(TItemClass x, TItemClass y) => this._baseComparison(x, y);
			}

			internal ValueCollection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert) : base(state, castOrConvert)
			{
			}

			/// <summary>
			/// Cast boxes each struct element to TItemInterface as it is enumerated.
			/// </summary>
			public override IEnumerator<TItemInterface> GetEnumerator() => (this.ClassList ?? Enumerable.Empty<TItemClass>()).Cast<TItemInterface>().GetEnumerator();

			/// <summary>
			/// Reuses the comparer when it also implements IComparer&lt;TItemClass&gt;, which
			/// avoids boxing.
			/// </summary>
			protected override IComparer<TItemClass> GetComparer(IComparer<TItemInterface> comparer) => (comparer as IComparer<TItemClass>) ?? new ComparerWrapper(comparer);
			protected override IComparer<TItemClass> GetComparer(Comparison<TItemInterface> comparison) => new ComparisonWrapper(comparison);
			/// <summary>
			/// The wrapper's Compare method, bound as a delegate, gives the Comparison form that
			/// the Sort overload needs.
			/// </summary>
			protected override Comparison<TItemClass> GetComparison(Comparison<TItemInterface> comparison) => new ComparisonWrapper(comparison).Compare;
		}

		/// <summary>
		/// Non-generic base that lets the one static cache hold factories for any type pair.
		/// </summary>
		internal abstract class CollectionFactory
		{
			protected CollectionFactory()
			{
			}
		}
		internal abstract class CollectionFactory<TItemClass, TItemInterface> : CollectionFactory
			where TItemClass : TItemInterface
		{
			/// <summary>
			/// Each overload passes null for any argument it lacks, and the Collection constructor
			/// then supplies a default state or cast.
			/// </summary>
			internal abstract Collection<TItemClass, TItemInterface> CreateCollection();
			internal abstract Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state);
			internal abstract Collection<TItemClass, TItemInterface> CreateCollection(Func<TItemInterface, TItemClass>? castOrConvert);
			internal abstract Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert);
		}
		private sealed class ReferenceCollectionFactory<TItemClass, TItemInterface> : CollectionFactory<TItemClass, TItemInterface>
			where TItemClass : class, TItemInterface
		{
			internal override Collection<TItemClass, TItemInterface> CreateCollection() => new ReferenceCollection<TItemClass, TItemInterface>(null, null);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state) => new ReferenceCollection<TItemClass, TItemInterface>(state, null);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(Func<TItemInterface, TItemClass>? castOrConvert) => new ReferenceCollection<TItemClass, TItemInterface>(null, castOrConvert);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert) => new ReferenceCollection<TItemClass, TItemInterface>(state, castOrConvert);
		}
		private sealed class ValueCollectionFactory<TItemClass, TItemInterface> : CollectionFactory<TItemClass, TItemInterface>
			where TItemClass : struct, TItemInterface
		{
			internal override Collection<TItemClass, TItemInterface> CreateCollection() => new ValueCollection<TItemClass, TItemInterface>(null, null);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state) => new ValueCollection<TItemClass, TItemInterface>(state, null);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(Func<TItemInterface, TItemClass>? castOrConvert) => new ValueCollection<TItemClass, TItemInterface>(null, castOrConvert);
			internal override Collection<TItemClass, TItemInterface> CreateCollection(ICorePolymorphListState<TItemClass>? state, Func<TItemInterface, TItemClass>? castOrConvert) => new ValueCollection<TItemClass, TItemInterface>(state, castOrConvert);
		}
	}
}
