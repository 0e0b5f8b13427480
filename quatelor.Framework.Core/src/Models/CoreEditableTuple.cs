#nullable enable

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Interfaces;

namespace quatelor.Framework.Models;

/// <summary>
/// Represents an editable tuple of either no, one, two, three, four, five or more objects. Does not implement any preformance enhancing interface like <see cref="ICoreComparable{T}"/>.
/// </summary>
public abstract class CoreEditableTuple : ICoreEditableTuple {
	/// <summary>
	/// Gets the amount of items in the tuple.
	/// </summary>
	public abstract int ItemCount { get; }

	/// <summary>
	/// Gets the types of all items in the tuple.
	/// </summary>
	public abstract IReadOnlyList<Type> ItemTypes { get; }

	/// <summary>
	/// Gets the type informations of all items in the tuple.
	/// </summary>
	public abstract IReadOnlyList<TypeInfo> ItemTypeInfos { get; }

	/// <summary>
	/// Gets or sets the item at the given <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The index.</param>
	/// <returns>The item</returns>
	[IndexerName("Items")]
	public object? this[int index] { get => GetItem(index); set => SetItem(index, value); }

	/// <inheritdoc/>
	public abstract void Clear();

	/// <summary>
	/// Gets the item at the given <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The index.</param>
	/// <returns>The item</returns>
	protected abstract object? GetItem(int index);

	/// <summary>
	/// Sets the item at the given <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The index.</param>
	/// <param name="item">The item.</param>
	protected abstract void SetItem(int index, object? item);

	/// <summary>
	/// Sets a value to all properties at once.
	/// </summary>
	/// <param name="items">The items array that holds the values.</param>
	public void SetAll(params object?[] items) {
		// Checked here because items.Length is read before the shared overload runs its own check.
		if (items is null) {
			throw new ArgumentNullException(nameof(items));
		}

		// The count is the array length, so the array must hold exactly ItemCount values; one more
		// or one fewer is rejected.
		SetAll(items, 0, items.Length);
	}

	/// <summary>
	/// Sets a value to all properties at once.
	/// </summary>
	/// <param name="items">The items array that holds the values.</param>
	/// <param name="arrayIndex">The starting index in the array at which copying will be begin.</param>
	public void SetAll(Array items, int arrayIndex) => SetAll(items, arrayIndex, ItemCount);

	/// <summary>
	/// Sets a value to all properties at once.
	/// </summary>
	/// <param name="items">The items array that holds the values.</param>
	/// <param name="arrayIndex">The starting index in the array at which copying will be begin.</param>
	/// <param name="count">Th amount of elements to copy.</param>
	private void SetAll(Array items, int arrayIndex, int count) {
		// Only the Array overload can reach this with null; the params overload has already
		// checked.
		if (items is null) {
			throw new ArgumentNullException(nameof(items));
		}

		// GetValue(int) works only on one-dimensional arrays, so multi-dimensional input is
		// refused before any item is touched.
		if (items.Rank != 1) {
			throw new CoreInvalidOperationException(this, nameof(SetAll));
		}

		var itemCount = ItemCount;
		// From the params overload count is the array length. From the Array overload it equals
		// ItemCount, so only a short array can fail there.
		if (count < itemCount || items.Length < itemCount) {
			throw new CoreCollectionTooSmallException(nameof(items));
		}

		// Only the params overload can get here: an array longer than the tuple is an error rather
		// than being cut short.
		if (count > itemCount) {
			throw new CoreCollectionTooLargeException(nameof(items));
		}

		if (arrayIndex < 0) {
			throw new CoreArgumentValueTooLowException(nameof(arrayIndex), arrayIndex, 0);
		}

		// Highest start that still leaves count elements. Example: length 5 and three items give 5
		// - 3 = 2, so arrayIndex may be 0, 1 or 2.
		var maxArrayIndex = items.Length - count;
		if (arrayIndex > maxArrayIndex) {
			throw new CoreArgumentValueTooHighException(nameof(arrayIndex), arrayIndex, maxArrayIndex);
		}

		// Items are assigned one at a time. If a cast in SetItem throws, the items before it keep
		// their new values and the rest keep their old ones.
		for (var i = 0; i < count; ++i) {
			var o = arrayIndex + i;
			// GetValue returns each element as object; SetItem casts it back to the item type.
			SetItem(i, items.GetValue(o));
		}
	}
}

/// <summary>
/// Represents an editable tuple of two objects.
/// </summary>
/// <typeparam name="TItem1">The type of the <see cref="Item1"/>.</typeparam>
/// <typeparam name="TItem2">The type of the <see cref="Item2"/>.</typeparam>
public sealed class CoreEditableTuple<TItem1, TItem2> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2>, ICoreTuple<TItem1, TItem2> {
	/// <summary>
	/// Filled once per closed generic type by the static constructor and shared by all its
	/// instances; hidden from the debugger view.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	/// <summary>
	/// Runs once for each combination of type arguments, before first use. ItemCount and the upper
	/// bound in index errors come from this result, not from the switch cases.
	/// </summary>
	static CoreEditableTuple() {
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation([typeof(TItem1), typeof(TItem2)]);
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2}"/>.
	/// </summary>
	/// <param name="item1">The <see cref="Item1"/>.</param>
	/// <param name="item2">The <see cref="Item2"/>.</param>
	public CoreEditableTuple(TItem1 item1, TItem2 item2) {
		Item1 = item1;
		Item2 = item2;
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2}"/>.
	/// </summary>
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple() {
		// default! leaves reference-type items null despite their non-nullable annotation, so
		// readers must expect null until a value is set.
		Item1 = default!;
		Item2 = default!;
	}

	/// <summary>
	/// Sets <see cref="Item1"/> and <see cref="Item2"/> to <c>default</c>.
	/// </summary>
	public override void Clear() {
		// Same values as the parameterless constructor; the tuple stays usable afterwards.
		Item1 = default!;
		Item2 = default!;
	}

	/// <summary>
	/// Gets the amount of items in the tuple.
	/// </summary>
	public override int ItemCount => _itemCount;

	/// <summary>
	/// Gets the types of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	/// <summary>
	/// Gets the type informations of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	/// <summary>
	/// Converts a <see cref="CoreEditableTuple{TItem1, TItem2}"/> to a <see cref="Tuple{TItem1, TItem2}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator Tuple<TItem1, TItem2>?(CoreEditableTuple<TItem1, TItem2>? tuple) => tuple is null ? null : new Tuple<TItem1, TItem2>(tuple.Item1, tuple.Item2);

	/// <summary>
	/// Converts a <see cref="Tuple{TItem1, TItem2}"/> to a <see cref="CoreEditableTuple{T1, T2}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator CoreEditableTuple<TItem1, TItem2>?(Tuple<TItem1, TItem2>? tuple) => tuple is null ? null : new CoreEditableTuple<TItem1, TItem2>(tuple.Item1, tuple.Item2);

	/// <inheritdoc/>
	protected override object? GetItem(int index) =>
		index switch {
			0 => Item1,
			1 => Item2,
			_ when index < 0 => throw new CoreArgumentValueTooLowException(nameof(index), index, 0),
			_ => throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1)
		};

	/// <inheritdoc/>
	protected override void SetItem(int index, object? item) {
		// Index is zero-based: 0 maps to Item1. The cast throws InvalidCastException for a value
		// of the wrong type, and NullReferenceException when null is given for a non-nullable
		// value type.
		switch (index) {
			case 0:
				Item1 = (TItem1)item!;
				break;

			case 1:
				Item2 = (TItem2)item!;
				break;

			default:
				if (index < 0) {
					throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				} else {
					// The reported upper bound is _itemCount - 1, so it follows the count from the
					// helper rather than the cases listed here.
					throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
				}
		}
	}

	/// <summary>
	/// Gets or sets the item 1 of the tuple.
	/// </summary>
	public TItem1 Item1 { get; set; }

	/// <summary>
	/// Gets or sets the item 2 of the tuple.
	/// </summary>
	public TItem2 Item2 { get; set; }
}

/// <summary>
/// Represents a tuple of three objects.
/// </summary>
/// <typeparam name="TItem1">The type of the <see cref="Item1"/>.</typeparam>
/// <typeparam name="TItem2">The type of the <see cref="Item2"/>.</typeparam>
/// <typeparam name="TItem3">The type of the <see cref="Item3"/>.</typeparam>
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3>, ICoreTuple<TItem1, TItem2, TItem3> {
	/// <summary>
	/// Filled once per closed generic type by the static constructor and shared by all instances
	/// with the same type arguments.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	/// <summary>
	/// Runs once per combination of type arguments; ItemCount and the upper bound in index errors
	/// come from this result.
	/// </summary>
	static CoreEditableTuple() {
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation([typeof(TItem1), typeof(TItem2), typeof(TItem3)]);
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3}"/>.
	/// </summary>
	/// <param name="item1">The <see cref="Item1"/>.</param>
	/// <param name="item2">The <see cref="Item2"/>.</param>
	/// <param name="item3">The <see cref="Item3"/>.</param>
	public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3) {
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3}"/>.
	/// </summary>
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple() {
		// Reference-type items start as null despite their non-nullable annotation.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
	}

	/// <summary>
	/// Sets <see cref="Item1"/> to <see cref="Item3"/> to <c>default</c>.
	/// </summary>
	public override void Clear() {
		// Resets to the same values as the parameterless constructor.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
	}

	/// <summary>
	/// Gets the amount of items in the tuple.
	/// </summary>
	public override int ItemCount => _itemCount;

	/// <summary>
	/// Gets the types of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	/// <summary>
	/// Gets the type informations of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	/// <summary>
	/// Converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3}"/> to a <see cref="Tuple{TItem1, TItem2, TItem3}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator Tuple<TItem1, TItem2, TItem3>?(CoreEditableTuple<TItem1, TItem2, TItem3>? tuple) => tuple is null ? null : new Tuple<TItem1, TItem2, TItem3>(tuple.Item1, tuple.Item2, tuple.Item3);

	/// <summary>
	/// Converts a <see cref="Tuple{TItem1, TItem2, TItem3}"/> to a <see cref="CoreEditableTuple{T1, T2, T3}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3>?(Tuple<TItem1, TItem2, TItem3>? tuple) => tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3>(tuple.Item1, tuple.Item2, tuple.Item3);

	/// <inheritdoc/>
	protected override object? GetItem(int index) =>
		index switch {
			0 => Item1,
			1 => Item2,
			2 => Item3,
			_ when index < 0 => throw new CoreArgumentValueTooLowException(nameof(index), index, 0),
			_ => throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1)
		};

	/// <inheritdoc/>
	protected override void SetItem(int index, object? item) {
		// Zero-based: index 2 maps to Item3. A wrong type throws InvalidCastException; null for a
		// non-nullable value type throws NullReferenceException.
		switch (index) {
			case 0:
				Item1 = (TItem1)item!;
				break;

			case 1:
				Item2 = (TItem2)item!;
				break;

			case 2:
				Item3 = (TItem3)item!;
				break;

			default:
				if (index < 0) {
					throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				} else {
					// The bound is _itemCount - 1, taken from the helper's count rather than from
					// the cases above.
					throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
				}
		}
	}

	/// <summary>
	/// Gets or sets the item 1 of the tuple.
	/// </summary>
	public TItem1 Item1 { get; set; }

	/// <summary>
	/// Gets or sets the item 2 of the tuple.
	/// </summary>
	public TItem2 Item2 { get; set; }

	/// <summary>
	/// Gets or sets the item 3 of the tuple.
	/// </summary>
	public TItem3 Item3 { get; set; }
}

/// <summary>
/// Represents a tuple of four objects.
/// </summary>
/// <typeparam name="TItem1">The type of the <see cref="Item1"/>.</typeparam>
/// <typeparam name="TItem2">The type of the <see cref="Item2"/>.</typeparam>
/// <typeparam name="TItem3">The type of the <see cref="Item3"/>.</typeparam>
/// <typeparam name="TItem4">The type of the <see cref="Item4"/>.</typeparam>
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4>, ICoreTuple<TItem1, TItem2, TItem3, TItem4> {
	/// <summary>
	/// Filled once per closed generic type by the static constructor and shared by every instance
	/// with these type arguments.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	/// <summary>
	/// Runs once per combination of type arguments; ItemCount and the upper bound in index errors
	/// depend on what the helper returns here.
	/// </summary>
	static CoreEditableTuple() {
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation([typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4)]);
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4}"/>.
	/// </summary>
	/// <param name="item1">The <see cref="Item1"/>.</param>
	/// <param name="item2">The <see cref="Item2"/>.</param>
	/// <param name="item3">The <see cref="Item3"/>.</param>
	/// <param name="item4">The <see cref="Item4"/>.</param>
	public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4) {
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
		Item4 = item4;
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4}"/>.
	/// </summary>
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple() {
		// Reference-type items start as null despite their non-nullable annotation.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
	}

	/// <summary>
	/// Sets <see cref="Item1"/> to <see cref="Item4"/> to <c>default</c>.
	/// </summary>
	public override void Clear() {
		// Resets to the same values as the parameterless constructor.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
	}

	/// <summary>
	/// Gets the amount of items in the tuple.
	/// </summary>
	public override int ItemCount => _itemCount;

	/// <summary>
	/// Gets the types of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	/// <summary>
	/// Gets the type informations of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	/// <summary>
	/// Converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4}"/> to a <see cref="Tuple{TItem1, TItem2, TItem3, TItem4}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4>?(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>? tuple) => tuple is null ? null : new Tuple<TItem1, TItem2, TItem3, TItem4>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);

	/// <summary>
	/// Converts a <see cref="Tuple{TItem1, TItem2, TItem3, TItem4}"/> to a <see cref="CoreEditableTuple{T1, T2, T3, T4}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>?(Tuple<TItem1, TItem2, TItem3, TItem4>? tuple) => tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);

	/// <inheritdoc/>
	protected override object? GetItem(int index) =>
		index switch {
			0 => Item1,
			1 => Item2,
			2 => Item3,
			3 => Item4,
			_ when index < 0 => throw new CoreArgumentValueTooLowException(nameof(index), index, 0),
			_ => throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1)
		};

	/// <inheritdoc/>
	protected override void SetItem(int index, object? item) {
		// Zero-based: index 3 maps to Item4. The unchecked cast throws InvalidCastException on a
		// type mismatch and NullReferenceException for null into a non-nullable value type.
		switch (index) {
			case 0:
				Item1 = (TItem1)item!;
				break;

			case 1:
				Item2 = (TItem2)item!;
				break;

			case 2:
				Item3 = (TItem3)item!;
				break;

			case 3:
				Item4 = (TItem4)item!;
				break;

			default:
				if (index < 0) {
					throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				} else {
					// The bound is _itemCount - 1, taken from the helper's count rather than from
					// the cases above.
					throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
				}
		}
	}

	/// <summary>
	/// Gets or sets the item 1 of the tuple.
	/// </summary>
	public TItem1 Item1 { get; set; }

	/// <summary>
	/// Gets or sets the item 2 of the tuple.
	/// </summary>
	public TItem2 Item2 { get; set; }

	/// <summary>
	/// Gets or sets the item 3 of the tuple.
	/// </summary>
	public TItem3 Item3 { get; set; }

	/// <summary>
	/// Gets or sets the item 4 of the tuple.
	/// </summary>
	public TItem4 Item4 { get; set; }
}

/// <summary>
/// Represents a tuple of five objects.
/// </summary>
/// <typeparam name="TItem1">The type of the <see cref="Item1"/>.</typeparam>
/// <typeparam name="TItem2">The type of the <see cref="Item2"/>.</typeparam>
/// <typeparam name="TItem3">The type of the <see cref="Item3"/>.</typeparam>
/// <typeparam name="TItem4">The type of the <see cref="Item4"/>.</typeparam>
/// <typeparam name="TItem5">The type of the <see cref="Item5"/>.</typeparam>
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5> : CoreEditableTuple, ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5> {
	/// <summary>
	/// Filled once per closed generic type by the static constructor and shared by every instance
	/// with these type arguments.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	/// <summary>
	/// Runs once per combination of type arguments; ItemCount and the upper bound in index errors
	/// depend on what the helper returns here.
	/// </summary>
	static CoreEditableTuple() {
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation([typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5)]);
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5}"/>.
	/// </summary>
	/// <param name="item1">The <see cref="Item1"/>.</param>
	/// <param name="item2">The <see cref="Item2"/>.</param>
	/// <param name="item3">The <see cref="Item3"/>.</param>
	/// <param name="item4">The <see cref="Item4"/>.</param>
	/// <param name="item5">The <see cref="Item5"/>.</param>
	public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5) {
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
		Item4 = item4;
		Item5 = item5;
	}

	/// <summary>
	/// Initializes a new instance of <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5}"/>.
	/// </summary>
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple() {
		// Reference-type items start as null despite their non-nullable annotation.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
		Item5 = default!;
	}

	/// <summary>
	/// Sets <see cref="Item1"/> to <see cref="Item5"/> to <c>default</c>.
	/// </summary>
	public override void Clear() {
		// Resets to the same values as the parameterless constructor.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
		Item5 = default!;
	}

	/// <summary>
	/// Gets the amount of items in the tuple.
	/// </summary>
	public override int ItemCount => _itemCount;

	/// <summary>
	/// Gets the types of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	/// <summary>
	/// Gets the type informations of all items in the tuple.
	/// </summary>
	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	/// <summary>
	/// Converts a <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5}"/> to a <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5>?(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>? tuple) => tuple is null ? null : new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5);

	/// <summary>
	/// Converts a <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5}"/> to a <see cref="CoreEditableTuple{T1, T2, T3, T4, T5}"/>.
	/// </summary>
	/// <param name="tuple">The value to convert.</param>
	[return: NotNullIfNotNull(nameof(tuple))]
	public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>?(Tuple<TItem1, TItem2, TItem3, TItem4, TItem5>? tuple) => tuple is null ? null : new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5);

	/// <inheritdoc/>
	protected override object? GetItem(int index) =>
		index switch {
			0 => Item1,
			1 => Item2,
			2 => Item3,
			3 => Item4,
			4 => Item5,
			_ when index < 0 => throw new CoreArgumentValueTooLowException(nameof(index), index, 0),
			_ => throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1)
		};

	/// <inheritdoc/>
	protected override void SetItem(int index, object? item) {
		// Zero-based: index 4 maps to Item5. The unchecked cast throws InvalidCastException on a
		// type mismatch and NullReferenceException for null into a non-nullable value type.
		switch (index) {
			case 0:
				Item1 = (TItem1)item!;
				break;

			case 1:
				Item2 = (TItem2)item!;
				break;

			case 2:
				Item3 = (TItem3)item!;
				break;

			case 3:
				Item4 = (TItem4)item!;
				break;

			case 4:
				Item5 = (TItem5)item!;
				break;

			default:
				if (index < 0) {
					throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				} else {
					// The bound is _itemCount - 1, taken from the helper's count rather than from
					// the cases above.
					throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
				}
		}
	}

	/// <summary>
	/// Gets or sets the item 1 of the tuple.
	/// </summary>
	public TItem1 Item1 { get; set; }

	/// <summary>
	/// Gets or sets the item 2 of the tuple.
	/// </summary>
	public TItem2 Item2 { get; set; }

	/// <summary>
	/// Gets or sets the item 3 of the tuple.
	/// </summary>
	public TItem3 Item3 { get; set; }

	/// <summary>
	/// Gets or sets the item 4 of the tuple.
	/// </summary>
	public TItem4 Item4 { get; set; }

	/// <summary>
	/// Gets or sets the item 5 of the tuple.
	/// </summary>
	public TItem5 Item5 { get; set; }
}
