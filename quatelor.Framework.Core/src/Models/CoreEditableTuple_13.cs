/*
 * A mutable thirteen-item tuple whose items can be read and written through the typed properties
 * Item1 to Item13 or by zero-based index through the GetItem and SetItem overrides. Item count,
 * item types and type infos are static, so the static constructor computes them once through
 * CoreTupleHelper for each closed generic type, and every instance of that type shares them. Two
 * implicit operators convert to and from the nested System.Tuple form, in which items 8 to 13 sit
 * in a six-item Rest tuple. The parameterless constructor and Clear both put every item at its
 * default value.
 */
using System.Diagnostics;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreEditableTuple{TItem1,TItem2,TItem3,TItem4,TItem5,TItem6,TItem7,TItem8,TItem9,TItem10,TItem11,TItem12,TItem13}" />
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13> : 
	CoreEditableTuple, 
	ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
{
	#region Fields

	/// <summary>
	///		The number of items.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;

	/// <summary>
	///		The types of the items.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;

	/// <summary>
	///		The type infos of the items.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	#endregion

	#region ImplicitOperators

	/// <summary>
	///		Converts <paramref name="tuple" /> to a nested <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/>.
	/// </summary>
	/// <param name="tuple">
	///		The <see cref="CoreEditableTuple{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13}" /> that should be converted to a nested
	///		<see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/>.
	/// </param>
	/// <returns>
	///		The nested <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}"/> or <c>null</c> if <c>tuple</c> is <c>null</c>.
	/// </returns>
	[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(tuple))]
	public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>? (CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>? tuple)
	{
		// A null input gives null, which keeps the NotNullIfNotNull promise that a non-null input
		// always yields a non-null Tuple.
		if (tuple == null) return null;

		// System.Tuple takes seven items plus Rest, so Item8 to Item13 go into a nested six-item
		// tuple as its Item1 to Item6; for example Item10 becomes Rest.Item3. Values are read once
		// here, so later assignments to this instance's Item properties do not show up in the
		// returned Tuple.
		return new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>(
			item1: tuple.Item1,
			item2: tuple.Item2,
			item3: tuple.Item3,
			item4: tuple.Item4,
			item5: tuple.Item5,
			item6: tuple.Item6,
			item7: tuple.Item7,
			rest: new Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>(
				item1: tuple.Item8,
				item2: tuple.Item9,
				item3: tuple.Item10,
				item4: tuple.Item11,
				item5: tuple.Item12,
				item6: tuple.Item13
			)
		);
	}

	/// <summary>
	///		Converts the nested <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}" /> <paramref name="tuple" /> to a
	///		<see cref="CoreEditableTuple{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13}"/>.
	/// </summary>
	/// <param name="tuple">
	///		The nested <see cref="Tuple{T1,T2,T3,T4,T5,T6,T7,TRest}" /> that should be converted to a
	///		<see cref="CoreEditableTuple{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13}"/>.
	/// </param>
	/// <returns>
	///		The <see cref="CoreEditableTuple{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13}"/> or <c>null</c> if <c>tuple</c> is <c>null</c>.
	/// </returns>
	[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(tuple))]
	public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>? (Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>? tuple)
	{
		// A null input gives null, mirroring the conversion in the other direction.
		if (tuple == null) return null;

		// This reverses the nesting: Rest.Item1 to Rest.Item6 become Item8 to Item13, so a
		// conversion to Tuple and back keeps every item in its position.
		return new CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>(
			item1: tuple.Item1,
			item2: tuple.Item2,
			item3: tuple.Item3,
			item4: tuple.Item4,
			item5: tuple.Item5,
			item6: tuple.Item6,
			item7: tuple.Item7,
			item8: tuple.Rest.Item1,
			item9: tuple.Rest.Item2,
			item10: tuple.Rest.Item3,
			item11: tuple.Rest.Item4,
			item12: tuple.Rest.Item5,
			item13: tuple.Rest.Item6
		);
	}
	#endregion

	#region Properties

	/// <inheritdoc />
	public override int ItemCount => _itemCount;

	/// <inheritdoc />
	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	/// <inheritdoc />
	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	/// <inheritdoc />
	public TItem1 Item1 { get; set; }

	/// <inheritdoc />
	public TItem2 Item2 { get; set; }

	/// <inheritdoc />
	public TItem3 Item3 { get; set; }

	/// <inheritdoc />
	public TItem4 Item4 { get; set; }

	/// <inheritdoc />
	public TItem5 Item5 { get; set; }

	/// <inheritdoc />
	public TItem6 Item6 { get; set; }

	/// <inheritdoc />
	public TItem7 Item7 { get; set; }

	/// <inheritdoc />
	public TItem8 Item8 { get; set; }

	/// <inheritdoc />
	public TItem9 Item9 { get; set; }

	/// <inheritdoc />
	public TItem10 Item10 { get; set; }

	/// <inheritdoc />
	public TItem11 Item11 { get; set; }

	/// <inheritdoc />
	public TItem12 Item12 { get; set; }

	/// <inheritdoc />
	public TItem13 Item13 { get; set; }

	#endregion

	#region Constructors

	/// <inheritdoc />
	public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11, TItem12 item12, TItem13 item13)
	{
		// Arguments are stored as given, in declaration order, with no validation, so
		// reference-type items may be null.
		Item1 = item1;
		Item2 = item2;
		Item3 = item3;
		Item4 = item4;
		Item5 = item5;
		Item6 = item6;
		Item7 = item7;
		Item8 = item8;
		Item9 = item9;
		Item10 = item10;
		Item11 = item11;
		Item12 = item12;
		Item13 = item13;
	}

	/// <inheritdoc />
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple()
	{
		// default! silences nullable warnings, so reference-type items start as null and
		// value-type items start at their zero value until they are set.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
		Item5 = default!;
		Item6 = default!;
		Item7 = default!;
		Item8 = default!;
		Item9 = default!;
		Item10 = default!;
		Item11 = default!;
		Item12 = default!;
		Item13 = default!;
	}

	/// <summary>
	///		Initializes the static properties of the <see cref="CoreEditableTuple{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13}"/> class.
	/// </summary>
	static CoreEditableTuple()
	{
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13));
	}
	#endregion

	#region Methods

	/// <inheritdoc />
	public override void Clear()
	{
		// Clear leaves the instance in the same state as the parameterless constructor, and the
		// static type metadata is not changed.
		Item1 = default!;
		Item2 = default!;
		Item3 = default!;
		Item4 = default!;
		Item5 = default!;
		Item6 = default!;
		Item7 = default!;
		Item8 = default!;
		Item9 = default!;
		Item10 = default!;
		Item11 = default!;
		Item12 = default!;
		Item13 = default!;
	}

	/// <inheritdoc />
	protected override object? GetItem(int index)
	{
		// Indexes are zero-based, so index 0 maps to Item1 and index 9 maps to Item10. Value-type
		// items are boxed when they are returned as object.
		switch (index)
		{
			case 00: return Item1;
			case 01: return Item2;
			case 02: return Item3;
			case 03: return Item4;
			case 04: return Item5;
			case 05: return Item6;
			case 06: return Item7;
			case 07: return Item8;
			case 08: return Item9;
			case 09: return Item10;
			case 10: return Item11;
			case 11: return Item12;
			case 12: return Item13;
			default:
				// The default branch handles any index outside 0 to 12. For example, -1 throws the
				// too-low exception with minimum 0, and 13 throws the too-high exception, which
				// reports _itemCount - 1 as the maximum.
				if (index < 00000) throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				else throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
		}
	}

	/// <inheritdoc />
	protected override void SetItem(int index, object? item)
	{
		// Each case casts the object to that slot's item type. A value of the wrong type throws
		// InvalidCastException, and null for a non-nullable value-type slot throws
		// NullReferenceException when it is unboxed.
		switch (index)
		{
			case 00: Item1 = (TItem1)item!; break;
			case 01: Item2 = (TItem2)item!; break;
			case 02: Item3 = (TItem3)item!; break;
			case 03: Item4 = (TItem4)item!; break;
			case 04: Item5 = (TItem5)item!; break;
			case 05: Item6 = (TItem6)item!; break;
			case 06: Item7 = (TItem7)item!; break;
			case 07: Item8 = (TItem8)item!; break;
			case 08: Item9 = (TItem9)item!; break;
			// Index 9 writes Item10, following the same zero-based mapping as GetItem.
			case 09: Item10= (TItem10)item!; break;
			case 10: Item11 = (TItem11)item!; break;
			case 11: Item12 = (TItem12)item!; break;
			case 12: Item13 = (TItem13)item!; break;
			default:
				// This uses the same range check as GetItem, and the exception is thrown before
				// any item is assigned, so an out-of-range index leaves the tuple unchanged.
				if (index < 00000) throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				else throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
		}
	}
	#endregion
}
