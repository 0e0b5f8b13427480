using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Reflection;
using quatelor.Framework.Helpers;


namespace quatelor.Framework.Models;


/// <summary>
/// Describes a special purpose tuple type comparable to <see cref="Tuple{T1, T2, T3, T4, T5, T6, T7}"/>.
/// </summary>
/// <typeparam name="TItem1">The type of the first item.</typeparam>
/// <typeparam name="TItem2">The type of the second item.</typeparam>
/// <typeparam name="TItem3">The type of the third item.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item.</typeparam>
/// <typeparam name="TItem5">The type of the fifth item.</typeparam>
/// <typeparam name="TItem6">The type of the sixth item.</typeparam>
/// <typeparam name="TItem7">The type of the seventh item.</typeparam>
public sealed class CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
    : CoreTuple, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
{
    /// <summary>
    /// Represents the amount of items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly int _itemCount;


    /// <summary>
    /// Represents types of all items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<Type> _itemTypes;


    /// <summary>
    /// Represents type informations of all items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;


    /// <summary>
    /// Maps a null CoreTuple to a null Tuple, so the conversion can be applied to nullable values
    /// without a separate check; the attribute lets the compiler treat the result as non-null
    /// whenever the argument is non-null.
    /// </summary>
    [return: NotNullIfNotNull("tuple")]
    public static implicit operator Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? (CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? tuple)
    {
        // Null maps straight to null rather than to a tuple of default values.
        if (tuple is null) { return null; }

        // Seven items is the largest flat Tuple, so this is the last size that converts without
        // nesting; the order of the items is kept.
        return new Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);
    }


    /// <summary>
    /// The reverse conversion follows the same null rule, so a round trip keeps null as null.
    /// </summary>
    [return: NotNullIfNotNull("tuple")]
    public static implicit operator CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? (Tuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>? tuple)
    {
        // Null input gives null output instead of an exception.
        if (tuple is null) { return null; }

        // Goes through the public constructor, so the result is a new immutable instance.
        return new CoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);
    }


    /// <summary>
    /// Represents the amount of items.
    /// </summary>
    public override int ItemCount => _itemCount;


    /// <summary>
    /// Represents types of all items.
    /// </summary>
    public override IReadOnlyList<Type> ItemTypes => _itemTypes;


    /// <summary>
    /// Represents type informations of all items.
    /// </summary>
    public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;


    /// <summary>
    /// Gets the first item.
    /// </summary>
    public TItem1 Item1 { get; }


    /// <summary>
    /// Gets the second item.
    /// </summary>
    public TItem2 Item2 { get; }


    /// <summary>
    /// Gets the third item.
    /// </summary>
    public TItem3 Item3 { get; }


    /// <summary>
    /// Gets the fourth item.
    /// </summary>
    public TItem4 Item4 { get; }


    /// <summary>
    /// Gets the fifth item.
    /// </summary>
    public TItem5 Item5 { get; }


    /// <summary>
    /// Gets the sixth item.
    /// </summary>
    public TItem6 Item6 { get; }


    /// <summary>
    /// Gets the seventh item.
    /// </summary>
    public TItem7 Item7 { get; }


    /// <summary>
    /// A static constructor runs once per closed generic type, so the count and type lists are
    /// built once per combination of the seven item types and shared by every instance of it.
    /// </summary>
    static CoreTuple()
    {
        (var itemCount, var itemTypes, var itemTypeInfos) = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7));
        // The readonly static fields can only be assigned here, which keeps them fixed after the
        // first use of this closed type.
        _itemCount = itemCount;
        _itemTypes = itemTypes;
        _itemTypeInfos = itemTypeInfos;
    }


    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="item1">The first item.</param>
    /// <param name="item2">The second item.</param>
    /// <param name="item3">The third item.</param>
    /// <param name="item4">The fourth item.</param>
    /// <param name="item5">The fifth item.</param>
    /// <param name="item6">The sixth item.</param>
    /// <param name="item7">The seventh item.</param>
    public CoreTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7)
    {
        // The items have only getters, so these assignments are the only place they are ever set.
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
        Item4 = item4;
        Item5 = item5;
        Item6 = item6;
        Item7 = item7;
    }


    /// <summary>
    /// Positions are zero-based: 0 is Item1 and 6 is Item7. A negative index throws the too-low
    /// error with a minimum of 0. Any other unmatched index throws the too-high error with a
    /// maximum of _itemCount - 1; for example, if _itemCount is 7, index 7 reports a maximum of 6.
    /// </summary>
    protected override Object? GetItem(Int32 index)

        => index switch
        {
            0 => Item1,
            1 => Item2,
            2 => Item3,
            3 => Item4,
            4 => Item5,
            5 => Item6,
            6 => Item7,

            _ => (index < 0
                ? throw new Exceptions.CoreArgumentValueTooLowException(nameof(index), index, 0)
                : throw new Exceptions.CoreArgumentValueTooHighException(nameof(index), index, (_itemCount - 1)))
        };
}
