/*
 * Two-item tuple that converts implicitly to and from Tuple<TItem1, TItem2>, mapping null to null,
 * and exposes its items through Item1, Item2 and the base indexer. Item count and type lists are
 * computed once per pair of item types and shared by all instances.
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

public sealed class CoreTuple<TItem1, TItem2> : CoreTuple, ICoreTuple<TItem1, TItem2>
{
  /// <summary>
  /// Builds a new Tuple from both items in order; a null CoreTuple gives null instead of throwing.
  /// </summary>
  [return: NotNullIfNotNull(nameof(tuple))]
  public static implicit operator Tuple<TItem1, TItem2>?(CoreTuple<TItem1, TItem2>? tuple)
  {
    if (tuple == null) {
      return null;
    }


    return new Tuple<TItem1, TItem2>(tuple.Item1, tuple.Item2);
  }

  /// <summary>
  /// Same null handling as the opposite conversion, written as an expression.
  /// </summary>
  [return: NotNullIfNotNull(nameof(tuple))]
  public static implicit operator CoreTuple<TItem1, TItem2>?(Tuple<TItem1, TItem2>? tuple) =>
    tuple == null ? null : new CoreTuple<TItem1, TItem2>(tuple.Item1, tuple.Item2);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly int _itemCount;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly IReadOnlyList<Type> _itemTypes;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly IReadOnlyList<TypeInfo> _itemTypeInfos;

  /// <summary>
  /// Called once per closed generic type, with the item types in declaration order, so _itemTypes
  /// lines up with the index used by GetItem.
  /// </summary>
  static CoreTuple()
  {
    (_itemCount, _itemTypes, _itemTypeInfos) =
      CoreTupleHelper.GetTypeInformation(typeof(TItem1), typeof(TItem2));
  }

  public override int ItemCount => _itemCount;

  public override IReadOnlyList<Type> ItemTypes => _itemTypes;

  public override IReadOnlyList<TypeInfo> ItemTypeInfos => _itemTypeInfos;

  /// <summary>
  ///   <inheritdoc cref="ITuple.Item1" path="/summary" />
  /// </summary>
  public TItem1 Item1 { get; }

  /// <summary>
  ///   <inheritdoc cref="ITuple.Item2" path="/summary" />
  /// </summary>
  public TItem2 Item2 { get; }

  /// <summary>
  ///   <inheritdoc cref="ITuple" path="/summary" />
  /// </summary>
  public CoreTuple(TItem1 item1, TItem2 item2)
  {
    Item1 = item1;
    Item2 = item2;
  }

  protected override object GetItem(int index)
  {
    // Index 0 gives Item1 and index 1 gives Item2; value-type items are boxed on return.
    switch (index) {
      case 0: {
        return Item1!;
      }
      case 1: {
        return Item2!;
      }
      // Reached for every index other than 0 and 1: -1 is reported as too low against 0, and 2 as
      // too high against _itemCount - 1.
      default: {
        if (index < 0) {
          throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
        }

        throw new CoreArgumentValueTooHighException(nameof(index), index, _itemCount - 1);
      }
    }
  }
}
