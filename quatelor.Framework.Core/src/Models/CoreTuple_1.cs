/*
 * Single-item tuple that converts implicitly to and from Tuple<TItem>, mapping null to null, and
 * shares type metadata computed once per item type in its static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

public sealed class CoreTuple<TItem> : CoreTuple, ICoreTuple<TItem>
{
  /// <summary>
  /// Copies the item into a new Tuple, so each conversion allocates a new object.
  /// </summary>
  [return: NotNullIfNotNull(nameof(tuple))]
  public static implicit operator Tuple<TItem>?(CoreTuple<TItem>? tuple)
  {
    if (tuple == null) {
      return null;
    }


    return new Tuple<TItem>(tuple.Item);
  }

  [return: NotNullIfNotNull(nameof(tuple))]
  public static implicit operator CoreTuple<TItem>?(Tuple<TItem>? tuple)
  {
    if (tuple == null) {
      return null;
    }


    return new CoreTuple<TItem>(tuple.Item1);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly int _itemCount;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly IReadOnlyList<Type> _itemTypes;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

  /// <summary>
  /// Runs once per closed generic type, so every CoreTuple with the same TItem shares these values
  /// from CoreTupleHelper.
  /// </summary>
  static CoreTuple()
  {
    (_itemCount, _itemTypes, _itemTypeInfos) = CoreTupleHelper.GetTypeInformation(typeof(TItem));
  }

  public override int ItemCount => _itemCount;

  public override IReadOnlyList<Type> ItemTypes => _itemTypes;

  public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

  public TItem Item { get; }

  /// <summary>
  ///   <inheritdoc cref="ITuple" path="/summary" />
  /// </summary>
  public CoreTuple(TItem item) => Item = item;

  protected override object GetItem(int index)
  {
    if (index == 0) {
      // A value-type item is boxed here; a null reference item comes back as null despite the
      // non-nullable return type.
      return Item!;
    }

    // Index -1 lands here and reports 0 as the lowest allowed index.
    if (index < 0) {
      throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
    }

    // Any index above 0 reaches this line; the reported upper bound is derived from the helper's
    // count.
    throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
  }
}
