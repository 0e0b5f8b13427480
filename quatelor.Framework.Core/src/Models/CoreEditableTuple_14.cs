/*
 * Holds fourteen values of fixed generic types as settable properties and lets the base class
 * reach them by zero-based position through GetItem and SetItem. The item count and type lists are
 * computed once per closed generic type in the static constructor and shared by every instance of
 * it. An instance is either filled by the parameterized constructor or left empty by the
 * parameterless one, which uses Clear to set default values.
 */
using System.Diagnostics;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <summary>
/// Mutable tuple of fourteen items, as used by dispatcher signals with fourteen parameters.
/// </summary>
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14> :
	CoreEditableTuple,
	ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>
{
	/// <summary>
	/// Filled once by the static constructor. Because the field is static in a generic class, each
	/// distinct combination of type arguments gets its own copy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int _itemCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<Type> _itemTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

	public override int ItemCount => _itemCount;

	public override IReadOnlyList<Type> ItemTypes => _itemTypes;

	public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

	public TItem1 Item1 { get; set; }

	public TItem2 Item2 { get; set; }

	public TItem3 Item3 { get; set; }

	public TItem4 Item4 { get; set; }

	public TItem5 Item5 { get; set; }

	public TItem6 Item6 { get; set; }

	public TItem7 Item7 { get; set; }

	public TItem8 Item8 { get; set; }

	public TItem9 Item9 { get; set; }

	public TItem10 Item10 { get; set; }

	public TItem11 Item11 { get; set; }

	public TItem12 Item12 { get; set; }

	public TItem13 Item13 { get; set; }

	public TItem14 Item14 { get; set; }

	public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11, TItem12 item12, TItem13 item13, TItem14 item14)
	{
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
		Item14 = item14;
	}

	/// <summary>
	/// Parameterless entry point marked for the IOC container. Through Clear, every item starts at
	/// default(T), which is null for reference types and zero for value types.
	/// </summary>
	[Attributes.CoreIOCConstructor]
	public CoreEditableTuple()
	{
		Clear();
	}

	static CoreEditableTuple()
	{
		(_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13), typeof(TItem14));
	}

	public override void Clear()
	{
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
		Item14 = default!;
	}

	/// <summary>
	/// Maps a zero-based index to a property, so index 0 returns Item1 and index 13 returns Item14.
	/// Value-type items come back boxed.
	/// </summary>
	protected override object? GetItem(int index)
	{
		switch (index)
		{
			case 0: return Item1;
			case 1: return Item2;
			case 2: return Item3;
			case 3: return Item4;
			case 4: return Item5;
			case 5: return Item6;
			case 6: return Item7;
			case 7: return Item8;
			case 8: return Item9;
			case 9: return Item10;
			case 10: return Item11;
			case 11: return Item12;
			case 12: return Item13;
			case 13: return Item14;
			default:
				// Out-of-range indexes are split by side: -1 reports a too-low value against 0,
				// while 14 reports a too-high value against _itemCount - 1.
				if (index < 0) throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				else throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
		}
	}

	protected override void SetItem(int index, object? item)
	{
		switch (index)
		{
			// The cast throws InvalidCastException when the object is of another type, and
			// unboxing null into a non-nullable value type throws NullReferenceException. The
			// null-forgiving operator only silences the compiler warning.
			case 0: Item1 = (TItem1)item!; break;
			case 1: Item2 = (TItem2)item!; break;
			case 2: Item3 = (TItem3)item!; break;
			case 3: Item4 = (TItem4)item!; break;
			case 4: Item5 = (TItem5)item!; break;
			case 5: Item6 = (TItem6)item!; break;
			case 6: Item7 = (TItem7)item!; break;
			case 7: Item8 = (TItem8)item!; break;
			case 8: Item9 = (TItem9)item!; break;
			case 9: Item10 = (TItem10)item!; break;
			case 10: Item11 = (TItem11)item!; break;
			case 11: Item12 = (TItem12)item!; break;
			case 12: Item13 = (TItem13)item!; break;
			case 13: Item14 = (TItem14)item!; break;
			default:
				if (index < 0) throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
				else throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
		}
	}
}
