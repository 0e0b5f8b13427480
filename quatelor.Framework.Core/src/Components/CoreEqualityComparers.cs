using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using quatelor.Framework.Attributes;
using quatelor.Framework.Interfaces;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Provides a implementation of <see cref="IEqualityComparer{T}"/> for arrays.
	/// </summary>
	public sealed class CoreArrayEqualityComparer<TItem>
		: EqualityComparer<TItem[]>, IEqualityComparer<ImmutableArray<TItem>>, IEqualityComparer<ArraySegment<TItem>>
	{
		/// <summary>
		/// Lazy builds the shared instance on first use of Default; each closed TItem gets its own
		/// instance.
		/// </summary>
		private static readonly Lazy<CoreArrayEqualityComparer<TItem>> _default = new(CreateDefaultInstance);
		private readonly IEqualityComparer<TItem> _itemComparer;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreArrayEqualityComparer{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreArrayEqualityComparer<TItem> Default
			=> _default.Value;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreArrayEqualityComparer{TItem}"/> as <see cref="IEqualityComparer{T}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<TItem[]> DefaultArray
			=> Default;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreArrayEqualityComparer{TItem}"/> as <see cref="IEqualityComparer{T}"/>
		/// of <see cref="ImmutableArray{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<ImmutableArray<TItem>> DefaultImmutableArray
			=> Default;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreArrayEqualityComparer{TItem}"/> as <see cref="IEqualityComparer{T}"/>
		/// of <see cref="ArraySegment{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<ArraySegment<TItem>> DefaultArraySegment
			=> Default;

		private static CoreArrayEqualityComparer<TItem> CreateDefaultInstance()
			=> new();

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreArrayEqualityComparer{TItem}"/> class.
		/// </summary>
		[CoreIOCConstructor]
		public CoreArrayEqualityComparer()
			: this(CoreItemEqualityComparer<TItem>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreArrayEqualityComparer{TItem}"/> class.
		/// </summary>
		public CoreArrayEqualityComparer(IEqualityComparer<TItem> itemComparer)
		{
			if (itemComparer == null)
				throw new ArgumentNullException(nameof(itemComparer));

			_itemComparer = itemComparer;
		}

		/// <inheritdoc />
		public override bool Equals(TItem[]? x, TItem[]? y)
		{
			// Two null arrays count as equal, and null never equals a non-null array; GetHashCode
			// returns 0 for null to match.
			if (x == null)
			// Assumption that in most cases it is not 'y == null'
				return y == null;

			if (y == null)
				return false;

			// Same instance short-cuts the per-item loop; the result is the same as comparing
			// every item.
			if (x == y)
				return true;

			var xLength = x.Length;
			var yLength = y.Length;

			// Lengths must match first; otherwise indexing y inside the loop could run past its
			// end.
			if (xLength != yLength)
				return false;

			for (var index = 0; index < xLength; index++)
			{
				var xItem = x[index];
				var yItem = y[index];

				if (!_itemComparer.Equals(xItem, yItem))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public bool Equals(ImmutableArray<TItem> x, ImmutableArray<TItem> y)
		{
			// ImmutableArray.Equals compares the wrapped array by reference, so only the same
			// underlying array returns true here, never equal contents in a different array.
			if (x.Equals(y))
				return true;

			// A default (uninitialized) array and an empty array are treated as equal, and
			// GetHashCode returns 0 for both.
			if (x.IsDefaultOrEmpty)
			// Assumption that in most cases it is not 'y == null'
				return y.IsDefaultOrEmpty;

			if (y.IsDefaultOrEmpty)
				return false;

			var xLength = x.Length;
			var yLength = y.Length;

			if (xLength != yLength)
				return false;

			for (var index = 0; index < xLength; index++)
			{
				var xItem = x[index];
				var yItem = y[index];

				if (!_itemComparer.Equals(xItem, yItem))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Explicit implementation: reached only through
		/// IEqualityComparer&lt;ArraySegment&lt;TItem&gt;&gt;, such as DefaultArraySegment. Items
		/// are compared by position within each segment, not within the backing array.
		/// </summary>
		bool IEqualityComparer<ArraySegment<TItem>>.Equals(ArraySegment<TItem> x, ArraySegment<TItem> y)
		{
			// ArraySegment.Equals matches the same array, offset and count, so overlapping views
			// of one array return true here without the loop.
			if (x.Equals(y))
				return true;

			var xLength = x.Count;
			var yLength = y.Count;

			if (xLength != yLength)
				return false;

			for (var index = 0; index < xLength; index++)
			{
				var xItem = x[index];
				var yItem = y[index];

				if (!_itemComparer.Equals(xItem, yItem))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public override int GetHashCode(TItem[]? obj)
		{
			if (obj == null)
				return 0;

			var objLength = obj.Length;

			// The length is hashed first, so sequences whose items hash alike but whose lengths
			// differ still tend to get different codes. For example, {1, 2} and a separate array
			// {1, 2} give the same code because both hash 2, then 1, then 2.
			var hashcode = CoreHashCode.New.AppendItem(objLength);

			for (var index = 0; index < objLength; index++)
			{
				var objItem = obj[index];

				// Items are hashed with the same comparer used by Equals; this keeps equal arrays
				// giving equal hash codes.
				hashcode = hashcode.AppendItem(objItem, _itemComparer);
			}

			return hashcode.GetHashCode();
		}

		/// <inheritdoc />
		public int GetHashCode(ImmutableArray<TItem> obj)
		{
			if (obj.IsDefaultOrEmpty)
				return 0;

			var objLength = obj.Length;

			var hashcode = CoreHashCode.New.AppendItem(objLength);

			for (var index = 0; index < objLength; index++)
			{
				var objItem = obj[index];

				hashcode = hashcode.AppendItem(objItem, _itemComparer);
			}

			return hashcode.GetHashCode();
		}

		/// <summary>
		/// Unlike the other overloads there is no null case: a default segment has Count 0 and
		/// hashes only its length.
		/// </summary>
		int IEqualityComparer<ArraySegment<TItem>>.GetHashCode(ArraySegment<TItem> obj)
		{
			var objLength = obj.Count;

			var hashcode = CoreHashCode.New.AppendItem(objLength);

			for (var index = 0; index < objLength; index++)
			{
				var objItem = obj[index];

				hashcode = hashcode.AppendItem(objItem, _itemComparer);
			}

			return hashcode.GetHashCode();
		}
	}

	/// <summary>
	/// Provides a implementation of <see cref="IEqualityComparer{T}"/> for <see cref="IDictionary{TKey, TValue}"/> and
	/// <see cref="IReadOnlyDictionary{TKey, TValue}"/> types.
	/// </summary>
	public sealed class CoreDictionaryEqualityComparer<TKey, TValue>
		: EqualityComparer<IDictionary<TKey, TValue>>, IEqualityComparer<IReadOnlyDictionary<TKey, TValue>>
	{
		private static readonly Lazy<CoreDictionaryEqualityComparer<TKey, TValue>> _default = new(CreateDefaultInstance);
		/// <summary>
		/// The key equality comparer builds the hash code, and the key comparer gives the order of
		/// entries while hashing.
		/// </summary>
		private readonly IEqualityComparer<TKey> _keyEqualityComparer;
		private readonly IComparer<TKey> _keyComparer;
		private readonly IEqualityComparer<TValue> _valueEqualityComparer;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreDictionaryEqualityComparer{TKey, TValue}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreDictionaryEqualityComparer<TKey, TValue> Default
			=> _default.Value;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreDictionaryEqualityComparer{TKey, TValue}"/> as <see cref="IEqualityComparer{T}"/> with
		/// <see cref="IDictionary{TKey, TValue}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<IDictionary<TKey, TValue>> DefaultDictionary
			=> Default;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreDictionaryEqualityComparer{TKey, TValue}"/> as <see cref="IEqualityComparer{T}"/> with
		/// <see cref="IReadOnlyDictionary{TKey, TValue}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<IReadOnlyDictionary<TKey, TValue>> DefaultReadOnlyDictionary
			=> Default;

		private static CoreDictionaryEqualityComparer<TKey, TValue> CreateDefaultInstance()
			=> new();

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreDictionaryEqualityComparer{TKey, TValue}"/> class.
		/// </summary>
		public CoreDictionaryEqualityComparer()
			: this(NCObject.Null, keyEqualityComparer: CoreItemEqualityComparer<TKey>.Default, keyComparer: CoreItemComparer<TKey>.Default, valueEqualityComparer: CoreItemEqualityComparer<TValue>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreDictionaryEqualityComparer{TKey, TValue}"/> class.
		/// </summary>
		public CoreDictionaryEqualityComparer(NCObject? a = null, IEqualityComparer<TKey>? keyEqualityComparer = null, IComparer<TKey>? keyComparer = null, IEqualityComparer<TValue>? valueEqualityComparer = null)
		{
			// When only one key comparer is given, it is reused for the other role if it
			// implements both interfaces; otherwise the framework defaults fill in.
			if (keyEqualityComparer == null)
				keyEqualityComparer = keyComparer as IEqualityComparer<TKey> ?? EqualityComparer<TKey>.Default;

			if (keyComparer == null)
				keyComparer = keyEqualityComparer as IComparer<TKey> ?? Comparer<TKey>.Default;

			if (valueEqualityComparer == null)
				valueEqualityComparer = CoreItemEqualityComparer<TValue>.Default;

			_keyEqualityComparer = keyEqualityComparer;
			_keyComparer = keyComparer;
			_valueEqualityComparer = valueEqualityComparer;
		}

		/// <inheritdoc />
		public override bool Equals(IDictionary<TKey, TValue>? x, IDictionary<TKey, TValue>? y)
		{
			if (x == null)
			// Assumption that in most cases it is not 'y == null'
				return y == null;

			if (y == null)
				return false;

			if (x == y)
				return true;

			// Counts must match; after that, every key of x found in y with an equal value is
			// enough, because y cannot hold extra keys.
			var numberOfItems = x.Count;

			if (numberOfItems != y.Count)
				return false;

			foreach (var pair in x)
			{
				// Lookup uses y's own key comparer, not _keyEqualityComparer, so key matching
				// follows how y was built.
				if (!y.TryGetValue(pair.Key, out var valueOfY) || !_valueEqualityComparer.Equals(pair.Value, valueOfY))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public bool Equals(IReadOnlyDictionary<TKey, TValue>? x, IReadOnlyDictionary<TKey, TValue>? y)
		{
			// Same rules as the IDictionary overload, kept as a separate method because
			// IReadOnlyDictionary is a separate interface.
			if (x == null)
			// Assumption that in most cases it is not 'y == null'
				return y == null;

			if (y == null)
				return false;

			if (x == y)
				return true;

			var numberOfItems = x.Count;

			if (numberOfItems != y.Count)
				return false;

			foreach (var pair in x)
			{
				if (!y.TryGetValue(pair.Key, out var valueOfY) || !_valueEqualityComparer.Equals(pair.Value, valueOfY))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public override int GetHashCode(IDictionary<TKey, TValue>? obj)
			=> obj != null
				? GetHashCodeInternal(obj.Count, obj)
				: 0;

		/// <inheritdoc />
		public int GetHashCode(IReadOnlyDictionary<TKey, TValue>? obj)
			=> obj != null
				? GetHashCodeInternal(obj.Count, obj!)
				: 0;

		/// <summary>
		/// Entries are hashed in key order so that two dictionaries with the same pairs give the
		/// same code whatever their insertion or enumeration order.
		/// </summary>
		private int GetHashCodeInternal(int numberOfItems, IEnumerable<KeyValuePair<TKey, TValue>> dictionary)
		{
			var hashcode = CoreHashCode.New.AppendItem(numberOfItems);

			// A SortedList using _keyComparer is already in key order, so its Keys and Values are
			// read by index and no sort is needed.
			if (dictionary is SortedList<TKey, TValue> sortedlist && object.Equals(sortedlist.Comparer, _keyComparer))
				for (var index = 0; index < numberOfItems; index++)
				{
					var itemKey = sortedlist.Keys[index];
					var itemValue = sortedlist.Values[index];

					hashcode = hashcode
						.AppendItem(itemKey, _keyEqualityComparer)
						.AppendItem(itemValue, _valueEqualityComparer);
				}
			else
			{
				// A SortedDictionary using _keyComparer and IOrderedEnumerable inputs are enumerated
				// as they are; any other dictionary is sorted by key with _keyComparer. For example,
				// {b:2, a:1} and {a:1, b:2} both hash count 2, then a, 1, b, 2.
				IEnumerable<KeyValuePair<TKey, TValue>> orderedItems = dictionary is SortedDictionary<TKey, TValue> sorteddictionary && object.Equals(sorteddictionary.Comparer, _keyComparer)
					? sorteddictionary
					: dictionary as IOrderedEnumerable<KeyValuePair<TKey, TValue>>
						// Create as much identical hashcode of both types of dictionaries
						?? dictionary.OrderBy(x => x.Key, _keyComparer);

				foreach (var pair in orderedItems)
				{
					var itemKey = pair.Key;
					var itemValue = pair.Value;

					hashcode = hashcode
						.AppendItem(itemKey, _keyEqualityComparer)
						.AppendItem(itemValue, _valueEqualityComparer);
				}
			}

			return hashcode.GetHashCode();
		}
	}

	/// <summary>
	/// Provides a simple flexible standard actions for <see cref="IComparer{T}"/> interface with fewer Nulls handling.
	/// </summary>
	/// <typeparam name="TItem">The original type of <see cref="IComparer{T}"/> to simplify nullable handling.</typeparam>
	public sealed class CoreItemComparer<TItem> : Comparer<TItem>
	{
		/// <summary>
		/// Gets the default instance of the <see cref="CoreItemComparer{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreItemComparer<TItem> Default
			=> _default.Value;

		private static readonly Lazy<CoreItemComparer<TItem>> _default = new(CreateDefaultInstance);
		private readonly IComparer<TItem> _itemComparer;

		private static CoreItemComparer<TItem> CreateDefaultInstance()
			=> new();

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreItemComparer{TItem}"/> class.
		/// </summary>
		[CoreIOCConstructor]
		public CoreItemComparer()
			: this(Comparer<TItem>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreItemComparer{TItem}"/> class.
		/// </summary>
		public CoreItemComparer(IComparer<TItem> itemComparer)
		{
			if (itemComparer == null)
				throw new ArgumentNullException(nameof(itemComparer));

			_itemComparer = itemComparer;
		}

		/// <inheritdoc />
		public override int Compare(TItem? x, TItem? y)
		{
			// Null sorts before any non-null value, and two nulls compare as 0, so their relative
			// order is left to the sort.
			if (x == null)
			{
				// Assumption that in most cases it is not that y is not null
				if (y != null)
					return -1;

				// Don't affect the relative order
				return 0;
			}

			if (y == null)
				return 1;

			// The cast to object compares references; the same instance returns 0 without calling
			// the inner comparer. For value types, boxing makes two separate objects, so this
			// check does not short-cut them.
			if ((object)x == (object)y)
				return 0;

			return _itemComparer.Compare(x, y);
		}
	}

	/// <summary>
	/// Provides a simple flexible standard actions for <see cref="IEqualityComparer{T}"/> interface with fewer Nulls handling.
	/// </summary>
	/// <typeparam name="TItem">The original type of <see cref="IEqualityComparer{T}"/> to simplify nullable handling.</typeparam>
	public sealed class CoreItemEqualityComparer<TItem> : EqualityComparer<TItem>
	{
		/// <summary>
		/// Gets the default instance of the <see cref="CoreItemEqualityComparer{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreItemEqualityComparer<TItem> Default
			=> _default.Value;

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreItemEqualityComparer{TItem}"/> class.
		/// </summary>
		[CoreIOCConstructor]
		public CoreItemEqualityComparer()
			: this(EqualityComparer<TItem>.Default)
		{
		}

		private static readonly Lazy<CoreItemEqualityComparer<TItem>> _default = new(CreateDefaultInstance);
		private readonly IEqualityComparer<TItem> _itemComparer;

		private static CoreItemEqualityComparer<TItem> CreateDefaultInstance()
			=> new();

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreItemEqualityComparer{TItem}"/> class.
		/// </summary>
		public CoreItemEqualityComparer(IEqualityComparer<TItem> itemComparer)
		{
			if (itemComparer == null)
				throw new ArgumentNullException(nameof(itemComparer));

			_itemComparer = itemComparer;
		}

		/// <inheritdoc />
		public override bool Equals(TItem? x, TItem? y)
		{
			// Nulls are handled here, so the inner comparer only ever receives two non-null items.
			if (x == null)
				// Assumption that in most cases it is not y == null
				return y == null;

			if (y == null)
				return false;

			if ((object)x == (object)y)
				return true;

			return _itemComparer.Equals(x, y);
		}

		/// <inheritdoc />
		public override int GetHashCode(TItem? obj)
			=> obj != null
				? _itemComparer.GetHashCode(obj)
				: 0;
	}

	/// <summary>
	/// Provides a implementation of <see cref="IEqualityComparer{T}"/> for <see cref="IList{T}"/> and
	/// <see cref="IReadOnlyList{T}"/> types.
	/// </summary>
	public sealed class CoreListEqualityComparer<TItem>
		: EqualityComparer<IList<TItem>>, IEqualityComparer<IReadOnlyList<TItem>>
	{
		private static readonly Lazy<CoreListEqualityComparer<TItem>> _default = new(CreateDefaultInstance);
		private readonly IEqualityComparer<TItem> _itemComparer;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreListEqualityComparer{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreListEqualityComparer<TItem> Default
			=> _default.Value;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreListEqualityComparer{TItem}"/> as <see cref="IEqualityComparer{T}"/> with
		/// <see cref="IList{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<IList<TItem>> DefaultList
			=> Default;

		/// <summary>
		/// Gets the default instance of the <see cref="CoreListEqualityComparer{TItem}"/> as <see cref="IEqualityComparer{T}"/> with
		/// <see cref="IReadOnlyList{TItem}"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static IEqualityComparer<IReadOnlyList<TItem>> DefaultReadOnlyList
			=> Default;

		private static CoreListEqualityComparer<TItem> CreateDefaultInstance()
			=> new();

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreListEqualityComparer{TItem}"/> class.
		/// </summary>
		[CoreIOCConstructor]
		public CoreListEqualityComparer()
			: this(CoreItemEqualityComparer<TItem>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreListEqualityComparer{TItem}"/> class.
		/// </summary>
		public CoreListEqualityComparer(IEqualityComparer<TItem> itemComparer)
		{
			if (itemComparer == null)
				throw new ArgumentNullException(nameof(itemComparer));

			_itemComparer = itemComparer;
		}

		/// <inheritdoc />
		public override bool Equals(IList<TItem>? x, IList<TItem>? y)
		{
			if (x == null)
			// Assumption that in most cases it is not 'y == null'
				return y == null;

			if (y == null)
				return false;

			// The same list instance is equal without comparing items. Otherwise items are
			// compared by position, so the same items in a different order are not equal.
			if (x == y)
				return true;

			var xLength = x.Count;
			var yLength = y.Count;

			if (xLength != yLength)
				return false;

			for (var index = 0; index < xLength; index++)
			{
				var xItem = x[index];
				var yItem = y[index];

				if (!_itemComparer.Equals(xItem, yItem))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public bool Equals(IReadOnlyList<TItem>? x, IReadOnlyList<TItem>? y)
		{
			if (x == null)
			// Assumption that in most cases it is not 'y == null'
				return y == null;

			if (y == null)
				return false;

			if (x == y)
				return true;

			var xLength = x.Count;
			var yLength = y.Count;

			if (xLength != yLength)
				return false;

			for (var index = 0; index < xLength; index++)
			{
				var xItem = x[index];
				var yItem = y[index];

				if (!_itemComparer.Equals(xItem, yItem))
					return false;
			}

			return true;
		}

		/// <inheritdoc />
		public override int GetHashCode(IList<TItem>? obj)
		{
			if (obj == null)
				return 0;

			var hashcode = CoreHashCode.New;

			var objLength = obj.Count;
			// The count is hashed before the items, the same as for arrays, so a list and an array
			// with equal contents get the same code.
			hashcode = hashcode.AppendItem(objLength);

			for (var index = 0; index < objLength; index++)
			{
				var objItem = obj[index];

				hashcode = hashcode.AppendItem(objItem, _itemComparer);
			}

			return hashcode.GetHashCode();
		}

		/// <inheritdoc />
		public int GetHashCode(IReadOnlyList<TItem>? obj)
		{
			// Mirrors the IList overload so that either view of the same list gives the same hash
			// code.
			if (obj == null)
				return 0;

			var hashcode = CoreHashCode.New;

			var objLength = obj.Count;
			hashcode = hashcode.AppendItem(objLength);

			for (var index = 0; index < objLength; index++)
			{
				var objItem = obj[index];

				hashcode = hashcode.AppendItem(objItem, _itemComparer);
			}

			return hashcode.GetHashCode();
		}
	}
}
