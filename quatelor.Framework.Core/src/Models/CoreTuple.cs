/*
 * Abstract base for the generic tuples: each subclass supplies its item count, item types and
 * GetItem, and the Items indexer forwards every read to GetItem.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace quatelor.Framework.Models;

public abstract class CoreTuple : ICoreTuple
{
  public abstract int ItemCount { get; }

  public abstract IReadOnlyList<Type> ItemTypes { get; }

  public abstract IReadOnlyList<TypeInfo> ItemTypeInfos { get; }

  protected CoreTuple() {}

  protected abstract object GetItem(int index);

  [IndexerName("Items")]
  public object this[int index] => GetItem(index);
}
