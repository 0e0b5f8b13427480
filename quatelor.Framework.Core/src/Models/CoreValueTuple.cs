namespace quatelor.Framework.Models;

using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem">Type of 1st tuple item.</typeparam>
/// <param name="Item">1st tuple item</param>
public readonly struct CoreValueTuple<TItem> : ICoreTuple<TItem>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 /// <summary>
 /// Hidden from the debugger like _itemCount. The ItemTypes property exposes it, and every instance
 /// of this closed type hands out the same list.
 /// </summary>
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 /// <summary>
 /// Every instance of this closed type shares this list through ItemTypeInfos.
 /// </summary>
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator ValueTuple<TItem>(CoreValueTuple<TItem> tuple)
  => new(tuple.Item);

 /// <summary>
 /// The one-item standard tuple has no literal syntax, so ValueTuple&lt;TItem&gt; is written out.
 /// Both conversions copy the item as is and run no checks.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem>(ValueTuple<TItem> tuple)
  => new(tuple.Item1);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per closed generic type, so each combination of item types gets its own count and
  // type lists. If the helper throws here, every later use of that closed type fails with a
  // TypeInitializationException.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem));

  // Static readonly fields can be assigned only in this constructor, so these three values stay
  // fixed for the life of the closed type.
  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem Item { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem item)
 {
  // The property is get-only and can be set only here. default(CoreValueTuple<TItem>) skips this
  // constructor and leaves Item at its default value.
  this.Item = item;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  switch (index)
  {
   case 0:
    // The result is typed as object, so a value-type item is boxed on every call. Changing the
    // returned box never alters this tuple, and a null item comes back as null.
    return this.Item;
   // The constant case is listed first, but the cases never overlap, so their order does not
   // change the result. Every negative index reports 0 as the lowest allowed value.
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Any index of 1 or more lands here. The reported upper bound is _itemCount - 1, so it names
    // the last valid index, 0, only while the helper reports a count of 1.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2> : ICoreTuple<TItem1, TItem2>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2)(CoreValueTuple<TItem1, TItem2> tuple)
  => new(tuple.Item1, tuple.Item2);

 /// <summary>
 /// Tuple element names exist only at compile time. Any (TItem1, TItem2) value converts here,
 /// whatever names it was declared with.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2>((TItem1 Item1, TItem2 Item2) tuple)
  => new(tuple.Item1, tuple.Item2);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // CoreValueTuple<int, string> and CoreValueTuple<string, int> are separate closed types, so each
  // runs this once with its own statics. The types are passed in item order, the same order
  // GetItem uses for positions.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2)
 {
  // Both items are assigned only here. A defaulted instance holds default(TItem1) and
  // default(TItem2).
  this.Item1 = item1;
  this.Item2 = item2;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Each case maps a zero-based index to an item, so index 0 returns Item1. A new item needs its
  // own case here, or its index falls into the default branch.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 2 or more lands here. With a count of 2 from the helper, the exception names 1 as the
    // highest allowed index.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <typeparam name="TItem3">Type of 3rd tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
/// <param name="Item3">3rd tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2, TItem3> : ICoreTuple<TItem1, TItem2, TItem3>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2, TItem3 Item3)(CoreValueTuple<TItem1, TItem2, TItem3> tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3);

 /// <summary>
 /// Copies all three items without checks. Element names on the source tuple do not matter.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2, TItem3>((TItem1 Item1, TItem2 Item2, TItem3 Item3) tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per ordered set of three item types, with the types passed in item order.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 /// <inheritdoc />
 public TItem3 Item3 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2, TItem3 item3)
 {
  this.Item1 = item1;
  this.Item2 = item2;
  this.Item3 = item3;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Indexes 0 to 2 map to Item1 to Item3. Each item is boxed when its type is a value type.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case 2:
    return this.Item3;
   // Every negative index reports 0 as the minimum.
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 3 or more lands here. With a count of 3 from the helper, the exception names 2 as the
    // maximum.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <typeparam name="TItem3">Type of 3rd tuple item.</typeparam>
/// <typeparam name="TItem4">Type of 4th tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
/// <param name="Item3">3rd tuple item</param>
/// <param name="Item4">4th tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2, TItem3, TItem4>
 : ICoreTuple<TItem1, TItem2, TItem3, TItem4>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4)(CoreValueTuple<TItem1, TItem2, TItem3, TItem4> tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);

 /// <summary>
 /// Copies all four items without checks. Element names on the source tuple do not matter.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2, TItem3, TItem4>((TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4) tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per ordered set of four item types. A failure here makes every use of this closed
  // type throw.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 /// <inheritdoc />
 public TItem3 Item3 { get; }

 /// <inheritdoc />
 public TItem4 Item4 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4)
 {
  // The get-only items can be set only in this constructor.
  this.Item1 = item1;
  this.Item2 = item2;
  this.Item3 = item3;
  this.Item4 = item4;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Indexes 0 to 3 map to Item1 to Item4. Any other value reaches one of the two throwing
  // branches.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case 2:
    return this.Item3;
   case 3:
    return this.Item4;
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 4 or more lands here. With a count of 4 from the helper, the reported maximum is 3.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <typeparam name="TItem3">Type of 3rd tuple item.</typeparam>
/// <typeparam name="TItem4">Type of 4th tuple item.</typeparam>
/// <typeparam name="TItem5">Type of 5th tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
/// <param name="Item3">3rd tuple item</param>
/// <param name="Item4">4th tuple item</param>
/// <param name="Item5">5th tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5>
 : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5)(CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5> tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5);

 /// <summary>
 /// Copies all five items without checks.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5>((TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5) tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per ordered set of five item types, with the types passed in item order.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 /// <inheritdoc />
 public TItem3 Item3 { get; }

 /// <inheritdoc />
 public TItem4 Item4 { get; }

 /// <inheritdoc />
 public TItem5 Item5 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5)
 {
  this.Item1 = item1;
  this.Item2 = item2;
  this.Item3 = item3;
  this.Item4 = item4;
  this.Item5 = item5;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Indexes 0 to 4 map to Item1 to Item5. Value-type items are boxed on return.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case 2:
    return this.Item3;
   case 3:
    return this.Item4;
   case 4:
    return this.Item5;
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 5 or more lands here. With a count of 5 from the helper, the reported maximum is 4.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <typeparam name="TItem3">Type of 3rd tuple item.</typeparam>
/// <typeparam name="TItem4">Type of 4th tuple item.</typeparam>
/// <typeparam name="TItem5">Type of 5th tuple item.</typeparam>
/// <typeparam name="TItem6">Type of 6th tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
/// <param name="Item3">3rd tuple item</param>
/// <param name="Item4">4th tuple item</param>
/// <param name="Item5">5th tuple item</param>
/// <param name="Item6">6th tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
 : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5, TItem6 Item6)(CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6);

 /// <summary>
 /// Copies all six items without checks.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>((TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5, TItem6 Item6) tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per ordered set of six item types, with the types passed in item order.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 /// <inheritdoc />
 public TItem3 Item3 { get; }

 /// <inheritdoc />
 public TItem4 Item4 { get; }

 /// <inheritdoc />
 public TItem5 Item5 { get; }

 /// <inheritdoc />
 public TItem6 Item6 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6)
 {
  this.Item1 = item1;
  this.Item2 = item2;
  this.Item3 = item3;
  this.Item4 = item4;
  this.Item5 = item5;
  this.Item6 = item6;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Indexes 0 to 5 map to Item1 to Item6. Value-type items are boxed on return.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case 2:
    return this.Item3;
   case 3:
    return this.Item4;
   case 4:
    return this.Item5;
   case 5:
    return this.Item6;
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 6 or more lands here. With a count of 6 from the helper, the reported maximum is 5.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}

/// <summary>
/// Defines a tuple utilizing .NETs ValueTuple and the TupleElementNamesAttribute.
/// Introduced with .NET 8.
/// </summary>
/// <typeparam name="TItem1">Type of 1st tuple item.</typeparam>
/// <typeparam name="TItem2">Type of 2nd tuple item.</typeparam>
/// <typeparam name="TItem3">Type of 3rd tuple item.</typeparam>
/// <typeparam name="TItem4">Type of 4th tuple item.</typeparam>
/// <typeparam name="TItem5">Type of 5th tuple item.</typeparam>
/// <typeparam name="TItem6">Type of 6th tuple item.</typeparam>
/// <typeparam name="TItem7">Type of 7th tuple item.</typeparam>
/// <param name="Item1">1st tuple item</param>
/// <param name="Item2">2nd tuple item</param>
/// <param name="Item3">3rd tuple item</param>
/// <param name="Item4">4th tuple item</param>
/// <param name="Item5">5th tuple item</param>
/// <param name="Item6">6th tuple item</param>
/// <param name="Item7">7th tuple item</param>
public readonly struct CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
 : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
{
 // #################
 // ### Constants ###
 // #################

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly int _itemCount;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<Type> _itemTypes;

 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

 // ########################
 // ### Casting operator ###
 // ########################

 public static implicit operator (TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5, TItem6 Item6, TItem7 Item7)(CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);

 /// <summary>
 /// Seven is the largest standard tuple that stays flat. An eighth item would nest inside a TRest
 /// field, so seven is the last arity mirrored directly.
 /// </summary>
 public static implicit operator CoreValueTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>((TItem1 Item1, TItem2 Item2, TItem3 Item3, TItem4 Item4, TItem5 Item5, TItem6 Item6, TItem7 Item7) tuple)
  => new(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5, tuple.Item6, tuple.Item7);

 // ######################
 // ### Initialization ###
 // ######################

 static CoreValueTuple()
 {
  // Runs once per ordered set of seven item types, with the types passed in item order.
  var typeInformation = CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7));

  _itemCount = typeInformation.ItemCount;
  _itemTypes = typeInformation.ItemTypes;
  _itemTypeInfos = typeInformation.ItemTypeInfos;
 }

 // ##################################
 // ### ICoreTuple Property Members ###
 // ##################################

 /// <inheritdoc />
 public int ItemCount
  => _itemCount;

 /// <inheritdoc />
 public IReadOnlyList<Type> ItemTypes
  => _itemTypes;

 /// <inheritdoc />
 public IReadOnlyList<TypeInfo> ItemTypeInfos
  => _itemTypeInfos;

 // #############
 // ### Items ###
 // #############

 /// <summary>
 /// Indexer for accessing the items of the tuple.
 /// </summary>
 /// <param name="index">Zero-based index of the item to access.</param>
 /// <returns>Tuple item of the specified index.</returns>
 [IndexerName("Items")]
 public object this[int index]
  => this.GetItem(index);

 /// <inheritdoc />
 public TItem1 Item1 { get; }

 /// <inheritdoc />
 public TItem2 Item2 { get; }

 /// <inheritdoc />
 public TItem3 Item3 { get; }

 /// <inheritdoc />
 public TItem4 Item4 { get; }

 /// <inheritdoc />
 public TItem5 Item5 { get; }

 /// <inheritdoc />
 public TItem6 Item6 { get; }

 /// <inheritdoc />
 public TItem7 Item7 { get; }

 // ####################
 // ### Constructors ###
 // ####################

 public CoreValueTuple(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7)
 {
  // The get-only items can be set only here. A defaulted instance holds the default of each item
  // type.
  this.Item1 = item1;
  this.Item2 = item2;
  this.Item3 = item3;
  this.Item4 = item4;
  this.Item5 = item5;
  this.Item6 = item6;
  this.Item7 = item7;
 }

 // #####################
 // ### Other Members ###
 // #####################

 /// <summary>
 /// Gets an item of the tuple via index.
 /// </summary>
 /// <param name="index">Index for which item to retrieve.</param>
 /// <exception cref="Exceptions.CoreArgumentException">
 /// Desired index is invalid.
 /// </exception>
 private object GetItem(int index)
 {
  // Indexes 0 to 6 map to Item1 to Item7. Value-type items are boxed on return.
  switch (index)
  {
   case 0:
    return this.Item1;
   case 1:
    return this.Item2;
   case 2:
    return this.Item3;
   case 3:
    return this.Item4;
   case 4:
    return this.Item5;
   case 5:
    return this.Item6;
   case 6:
    return this.Item7;
   // Every negative index, including int.MinValue, reports 0 as the minimum.
   case < 0:
    throw new CoreArgumentValueTooLowException(
                nameof(index), index, 0);
   default:
    // Index 7 or more lands here. With a count of 7 from the helper, the reported maximum is 6.
    throw new CoreArgumentValueTooHighException(
                nameof(index), index, _itemCount - 1);
  }
 }

 // #####################

}
