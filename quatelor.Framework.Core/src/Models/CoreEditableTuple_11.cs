using System.Diagnostics;

using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;

using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace quatelor.Framework.Models;

/// <summary>
/// Editable tuple variant containing 11 (possibly distinct) items presented via <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item1"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item2"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item3"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item4"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item5"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item6"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item7"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item8"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item9"/>, 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item10"/> and 
/// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item11"/> properties.
/// </summary>
/// <typeparam name="TItem1">
/// Value type of item 1.
/// </typeparam>
/// <typeparam name="TItem2">
/// Value type of item 2.
/// </typeparam>
/// <typeparam name="TItem3">
/// Value type of item 3.
/// </typeparam>
/// <typeparam name="TItem4">
/// Value type of item 4.
/// </typeparam>
/// <typeparam name="TItem5">
/// Value type of item 5.
/// </typeparam>
/// <typeparam name="TItem6">
/// Value type of item 6.
/// </typeparam>
/// <typeparam name="TItem7">
/// Value type of item 7.
/// </typeparam>
/// <typeparam name="TItem8">
/// Value type of item 8.
/// </typeparam>
/// <typeparam name="TItem9">
/// Value type of item 9.
/// </typeparam>
/// <typeparam name="TItem10">
/// Value type of item 10.
/// </typeparam>
/// <typeparam name="TItem11">
/// Value type of item 11.
/// </typeparam>
public sealed class CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> :
    CoreEditableTuple,
    ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>
{
    /// <summary>
    /// Number of contained items (shim to prevent <see cref="ItemCount"/> from (re)evaluating <see cref="TItem1"/> -- <see cref="TItem11"/>,
    /// which are in turn represented by <see cref="Type"/> <see cref="Array"/> <see cref="ReadOnlySpan{T}"/> <see cref="ItemTypes"/>;
    /// backing <see cref="ItemCount"/>).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly int _itemCount;

    /// <summary>
    /// Contained types (shim to prevent <see cref="ItemTypes"/> from (re)evaluating <see cref="TItem1"/> -- <see cref="TItem11"/> on every call).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<Type> _itemTypes;

    /// <summary>
    /// Contained type information (shim to prevent <see cref="ItemTypeInfos"/> from (re)evaluating <see cref="TItem1"/> -- <see cref="TItem11"/> on every call).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

    /// <summary>
    /// Casting operator from <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}"/> to <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, T, Tuple&lt;TItem8, TItem9, TItem10, TItem11&gt;}"/>.
    /// </summary>
    /// <param name="tuple">
    /// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}"/> instance to cast from.
    /// </param>
    /// <returns>
    /// <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, T, Tuple&lt;TItem8, TItem9, TItem10, TItem11&gt;}"/> instance that casting <paramref name="tuple"/> has been converted to;
    /// <see langword="null"/>, in case <paramref name="tuple"/> was <see langword="null"/>.
    /// </returns>
    [return: NotNullIfNotNull(nameof(tuple))]
    public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11>>?(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>? tuple)
    {
        // A null editable tuple maps to a null Tuple rather than throwing, which is what the
        // NotNullIfNotNull attribute promises callers.
        if (tuple == null)
        {
            return null;
        }

        // Tuple allows at most seven direct items, so items 8 to 11 go into a nested four-item
        // Tuple in the Rest slot. Example: items 1..11 become (1, 2, 3, 4, 5, 6, 7, (8, 9, 10,
        // 11)).
        return new(
            tuple.Item1,
            tuple.Item2,
            tuple.Item3,
            tuple.Item4,
            tuple.Item5,
            tuple.Item6,
            tuple.Item7,
            new Tuple<TItem8, TItem9, TItem10, TItem11>(
                tuple.Item8,
                tuple.Item9,
                tuple.Item10,
                tuple.Item11));
    }

    /// <summary>
    /// Casting operator from <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, T, Tuple&lt;TItem8, TItem9, TItem10, TItem11&gt;}"/> to <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}"/>.
    /// </summary>
    /// <param name="tuple">
    /// <see cref="Tuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, T, Tuple&lt;TItem8, TItem9, TItem10, TItem11&gt;}"/> instance to cast from.
    /// </param>
    /// <returns>
    /// <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}"/> instance that casting <paramref name="tuple"/> has been converted to;
    /// <see langword="null"/>, in case <paramref name="tuple"/> was <see langword="null"/>.
    /// </returns>
    [return: NotNullIfNotNull(nameof(tuple))]
    public static implicit operator CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>?(Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, Tuple<TItem8, TItem9, TItem10, TItem11>
    >? tuple)
    {
        // A null Tuple yields a null editable tuple, keeping the round trip symmetric with the
        // opposite conversion.
        if (tuple == null)
        {
            return null;
        }

        // Items 8 to 11 are read from Rest.Item1 to Rest.Item4, matching the nesting produced by
        // the opposite conversion.
        return new(
            tuple.Item1,
            tuple.Item2,
            tuple.Item3,
            tuple.Item4,
            tuple.Item5,
            tuple.Item6,
            tuple.Item7,
            tuple.Rest.Item1,
            tuple.Rest.Item2,
            tuple.Rest.Item3,
            tuple.Rest.Item4);
    }

    /// <summary>
    /// Type constructor.
    /// </summary>
    static CoreEditableTuple()
    {
        (_itemCount, _itemTypes, _itemTypeInfos) =
            Helpers.CoreTupleHelper
            .GetTypeInformation(
                [
                    typeof(TItem1),
                    typeof(TItem2),
                    typeof(TItem3),
                    typeof(TItem4),
                    typeof(TItem5),
                    typeof(TItem6),
                    typeof(TItem7),
                    typeof(TItem8),
                    typeof(TItem9),
                    typeof(TItem10),
                    typeof(TItem11),
                ]);
    }

    /// <inheritdoc/>
    public override int ItemCount
    {
        get
        {
            // The count is computed once per closed generic type in the static constructor and
            // shared by all instances.
            return _itemCount;
        }
    }

    /// <inheritdoc/>
    public override IReadOnlyList<Type> ItemTypes
    {
        get
        {
            // The same cached list is returned on every call and shared by all instances of this
            // closed generic type.
            return _itemTypes;
        }
    }

    /// <inheritdoc/>
    public override IReadOnlyList<TypeInfo> ItemTypeInfos
    {
        get
        {
            // Shared across all instances of this closed generic type, like the type list.
            return _itemTypeInfos;
        }
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item1"/>
    public TItem1 Item1
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item1"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item2"/>
    public TItem2 Item2
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item2"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item3"/>
    public TItem3 Item3
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item3"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item4"/>
    public TItem4 Item4
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item4"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item5"/>
    public TItem5 Item5
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item5"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item6"/>
    public TItem6 Item6
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item6"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item7"/>
    public TItem7 Item7
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item7"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item8"/>
    public TItem8 Item8
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item8"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item9"/>
    public TItem9 Item9
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item9"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item10"/>
    public TItem10 Item10
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item10"/>
        set;
    }

    /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item11"/>
    public TItem11 Item11
    {
        get;

        /// <inheritdoc cref="ICoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item11"/>
        set;
    }

    /// <inheritdoc cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}()"/>
    /// <param name="item1">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item1"/> with.
    /// </param>
    /// <param name="item2">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item2"/> with.
    /// </param>
    /// <param name="item3">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item3"/> with.
    /// </param>
    /// <param name="item4">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item4"/> with.
    /// </param>
    /// <param name="item5">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item5"/> with.
    /// </param>
    /// <param name="item6">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item6"/> with.
    /// </param>
    /// <param name="item7">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item7"/> with.
    /// </param>
    /// <param name="item8">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item8"/> with.
    /// </param>
    /// <param name="item9">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item9"/> with.
    /// </param>
    /// <param name="item10">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item10"/> with.
    /// </param>
    /// <param name="item11">
    /// Value to initialize <see cref="CoreEditableTuple{TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}.Item11"/> with.
    /// </param>
    public CoreEditableTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11)
    {
        // Assignment order follows parameter order and carries no dependency between items.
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
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    [CoreIOCConstructor]
    public CoreEditableTuple()
    {
        // Every item starts at default, which is null for reference types despite the non-nullable
        // declarations; the null-forgiving operator only silences the compiler warning.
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
    }

    /// <inheritdoc/>
    public override void Clear()
    {
        // Resets each item to the same state as the default constructor produces.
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
    }

    /// <inheritdoc/>
    protected override object? GetItem(int index)
    {
        // Positions are zero-based: index 0 is Item1 and index 10 is Item11.
        switch (index)
        {
            case 0:
                return Item1;

            case 1:
                return Item2;

            case 2:
                return Item3;

            case 3:
                return Item4;

            case 4:
                return Item5;

            case 5:
                return Item6;

            case 6:
                return Item7;

            case 7:
                return Item8;

            case 8:
                return Item9;

            case 9:
                return Item10;

            case 10:
                return Item11;

            default:
                // Negative indexes report a lower bound of 0; indexes above 10 report an upper
                // bound of the item count minus one, which is 10 here.
                if (index < 0)
                {
                    throw new CoreArgumentValueTooLowException(
                        nameof(index),
                        index,
                        0);
                }

                throw new CoreArgumentValueTooHighException(
                    nameof(index),
                    index,
                    _itemCount - 1);
        }
    }

    /// <inheritdoc/>
    protected override void SetItem(int index, object? item)
    {
        // Positions are zero-based as in GetItem, so SetItem(10, value) writes Item11.
        switch (index)
        {
            case 0:
                // The cast throws InvalidCastException for a value of the wrong type; null for a
                // value-type slot fails at unboxing, while null for a reference type is stored as
                // is.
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

            case 5:
                Item6 = (TItem6)item!;
                break;

            case 6:
                Item7 = (TItem7)item!;
                break;

            case 7:
                Item8 = (TItem8)item!;
                break;

            case 8:
                Item9 = (TItem9)item!;
                break;

            case 9:
                Item10 = (TItem10)item!;
                break;

            case 10:
                Item11 = (TItem11)item!;
                break;

            default:
                // Out-of-range handling matches GetItem, and no item changes when it throws.
                if (index < 0)
                {
                    throw new CoreArgumentValueTooLowException(
                        nameof(index),
                        index,
                        0);
                }

                throw new CoreArgumentValueTooHighException(
                    nameof(index),
                    index,
                    _itemCount - 1);
        }
    }
}
