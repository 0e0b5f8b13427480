using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Default implementation of <see cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory"/>.
  /// </summary>
  public sealed class CoreTupleComparerFactory : ICoreTupleComparerFactory
  {
    /// <summary>
    /// Stores a reference to an implementation of <see cref="quatelor.Framework.Interfaces.ICoreReflectionHelper"/>.
    /// </summary>
    private readonly ICoreReflectionHelper _reflectionHelper;

    /// <summary>
    /// Maps tuple types to their ranks.
    /// </summary>
    private readonly Dictionary<Type, int> _tupleRankByTupleType;

    /// <summary>
    /// Maps tuple ranks to generic <see cref="CoreTupleReferenceEqualityComparer{TTuple, TItem1}"/> types.
    /// </summary>
    private readonly Type[] _referenceEqualityComparerTypes;

    /// <summary>
    /// Maps tuple ranks to generic <see cref="CoreTupleValueEqualityComparer{TTuple, TItem1}"/> types.
    /// </summary>
    private readonly Type[] _valueEqualityComparerTypes;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreTupleComparerFactory" /> class.
    /// </summary>
    /// <param name="reflectionHelper">The reflection helper.</param>
    public CoreTupleComparerFactory(ICoreReflectionHelper reflectionHelper)
    {
      // The reflection helper is required because every rank lookup enumerates interfaces through
      // it.
      if (reflectionHelper is null)
        throw new ArgumentNullException(nameof(reflectionHelper));
      _reflectionHelper = reflectionHelper;
      var tupleTypes = new[]
      {
        typeof(ICoreTuple<>), typeof(ICoreTuple<,>), typeof(ICoreTuple<,,>), typeof(ICoreTuple<,,,>), typeof(ICoreTuple<,,,,>),
        typeof(ICoreTuple<,,,,,>), typeof(ICoreTuple<,,,,,,>), typeof(ICoreTuple<,,,,,,,>), typeof(ICoreTuple<,,,,,,,,>),
        typeof(ICoreTuple<,,,,,,,,,>), typeof(ICoreTuple<,,,,,,,,,,>), typeof(ICoreTuple<,,,,,,,,,,,>), typeof(ICoreTuple<,,,,,,,,,,,,>),
        typeof(ICoreTuple<,,,,,,,,,,,,,>), typeof(ICoreTuple<,,,,,,,,,,,,,,>), typeof(ICoreTuple<,,,,,,,,,,,,,,,>)
      };
      // Each open tuple interface maps to its item count, which is its array index plus one. For
      // example, ICoreTuple<> maps to 1 and ICoreTuple<,,> maps to 3. The array order of
      // tupleTypes therefore defines the rank and must not be rearranged.
      _tupleRankByTupleType = tupleTypes.Select(static (x, i) => (x, i + 1)).ToDictionary(x => x.Item1, x => x.Item2);
      // Entry rank - 1 must be the reference comparer whose generic arity is rank + 1, one slot
      // for the tuple type plus one per item. For example, index 0 holds
      // CoreTupleReferenceEqualityComparer<,> for single-item tuples. The entry order must match
      // the ranks produced from tupleTypes.
      _referenceEqualityComparerTypes =
      [
        typeof(CoreTupleReferenceEqualityComparer<,>),
        typeof(CoreTupleReferenceEqualityComparer<,,>), typeof(CoreTupleReferenceEqualityComparer<,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,>),
        typeof(CoreTupleReferenceEqualityComparer<,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,>),
        typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,>),
        typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,,,>),
        typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,,,,,>), typeof(CoreTupleReferenceEqualityComparer<,,,,,,,,,,,,,,,,>)
      ];
      // This array has the same layout as the reference comparer array. Entry rank - 1 is the
      // value comparer with rank + 1 type arguments, and both arrays need all 16 entries so that
      // any rank from the lookup can be indexed.
      _valueEqualityComparerTypes =
      [
        typeof(CoreTupleValueEqualityComparer<,>),
        typeof(CoreTupleValueEqualityComparer<,,>), typeof(CoreTupleValueEqualityComparer<,,,>), typeof(CoreTupleValueEqualityComparer<,,,,>),
        typeof(CoreTupleValueEqualityComparer<,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,>),
        typeof(CoreTupleValueEqualityComparer<,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,>),
        typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,,,>),
        typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,,,,,>), typeof(CoreTupleValueEqualityComparer<,,,,,,,,,,,,,,,,>)
      ];
    }

    /// <summary>
    /// Tries to parse a type that is assignable to <see cref="ICoreTuple" /> and return its rank and item types.
    /// </summary>
    /// <param name="typeOfTuple">The type that should be parsed.</param>
    /// <param name="rank">If successful, contains the rank of the tuple.</param>
    /// <param name="itemTypes">If successful, contains the types of the tuple items.</param>
    /// <returns><see langword="true" /> if parsing was successful, <see langword="false" /> otherwise.</returns>
    private bool TryGetTupleRank([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfTuple, out int rank, [NotNullWhen(true)] out Type[]? itemTypes)
    {
      //Try to parse a generic type assignable to Te2.Framework.Models.ICoreTuple(`N).
      var tupleBaseType = typeof(ICoreTuple);
      // Only generic interfaces that are assignable to ICoreTuple are considered. The first one
      // whose open definition is among the sixteen known tuple interfaces decides the rank and
      // item types, in the order the helper returns the interfaces.
      foreach (var findType in _reflectionHelper.GetAllImplementedInterfaces(typeOfTuple, null, true))
        if (findType.IsGenericType && tupleBaseType.IsAssignableFrom(findType))
        {
          // The lookup is keyed by open generic definitions, so the closed interface is reduced to
          // its definition first. A closed type would never match a dictionary key.
          var generictTupleType = findType.GetGenericTypeDefinition();
          if (_tupleRankByTupleType.TryGetValue(generictTupleType, out rank))
          {
            // The interface's generic arguments are the item types in position order. Their count
            // equals the rank taken from the dictionary.
            itemTypes = findType.GenericTypeArguments;
            return true;
          }
        }
      //If unsuccessful, return false.
      rank = 0;
      // On failure, itemTypes is null and rank is 0. This matches the NotNullWhen(true) contract,
      // so callers must not use either value unless the method returned true.
      itemTypes = null;
      return false;
    }

    /// <summary>
    /// Creates and initializes an instance of an equality comparer for an object that implements <see cref="ICoreTuple" />.
    /// </summary>
    /// <typeparam name="TTuple">The tuple type.</typeparam>
    /// <param name="rank">The rank of the tuple.</param>
    /// <param name="itemTypes">Types of the tuple items.</param>
    /// <param name="equalityComparerByIndex">An optional delegate that can be used to retrieve an item equality comparer by position.</param>
    /// <param name="equalityComparerByType">An optional delegate that can be used to retrieve an item equality comparer by type.</param>
    /// <param name="equalityComparers">An optional collection that refers to the item equality comparers in order of their position.</param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    /// <exception cref="CoreTypeNotSupportedException"></exception>
    private IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple>(int rank, Type[] itemTypes, Func<int, object?>? equalityComparerByIndex, Func<Type, object?>? equalityComparerByType, params object?[]? equalityComparers) where TTuple : ICoreTuple
      => (IEqualityComparer<TTuple>)CreateEqualityComparer(typeof(TTuple), rank, itemTypes, equalityComparerByIndex, equalityComparerByType, equalityComparers);

    /// <summary>
    /// Creates and initializes an instance of an equality comparer for an object that implements <see cref="ICoreTuple" />.
    /// </summary>
    /// <param name="typeOfTuple">The type of the tuple.</param>
    /// <param name="rank">The rank of the tuple.</param>
    /// <param name="itemTypes">Types of the tuple items.</param>
    /// <param name="equalityComparerByIndex">An optional delegate that can be used to retrieve an item equality comparer by position.</param>
    /// <param name="equalityComparerByType">An optional delegate that can be used to retrieve an item equality comparer by type.</param>
    /// <param name="equalityComparers">An optional collection that refers to the item equality comparers in order of their position.</param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    /// <exception cref="CoreTypeNotSupportedException"></exception>
    private object CreateEqualityComparer([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfTuple, int rank, Type[] itemTypes, Func<int, object?>? equalityComparerByIndex, Func<Type, object?>? equalityComparerByType, params object?[]? equalityComparers)
    {
      // Each item's comparer is taken from the first source that yields a non-null value. The
      // order is the positional list, then the by-index delegate, then the by-type delegate. If a
      // source returns null, the next source is tried, and no later source is consulted once one
      // supplies a comparer.
      var arguments = new object?[rank];
      for (var i = 0; i < rank; i++)
      {
        var itemType = itemTypes[i];
        // A supplied comparer must be an instance of IEqualityComparer for this item type.
        // IEqualityComparer is contravariant, so for a reference item type a comparer written for
        // a base type also passes. For example, an IEqualityComparer<object> is accepted for a
        // string item.
        var itemEqualityComparerType = typeof(IEqualityComparer<>).MakeGenericType(itemType);
        if (equalityComparers is not null)
        {
          // The list is indexed by item position, so a non-null list is read for every position
          // from 0 to rank - 1. A null entry does not fail. It falls through to the delegates for
          // that position.
          var itemEqualityComparer = equalityComparers[i];
          if (itemEqualityComparer is not null)
          {
            // A comparer for the wrong item type is rejected here with its actual type and the
            // expected type. A later source is not used as a substitute.
            if (!itemEqualityComparerType.IsInstanceOfType(itemEqualityComparer))
              throw new CoreTypeNotSupportedException(itemEqualityComparer.GetType(), itemEqualityComparerType);
            arguments[i] = itemEqualityComparer;
            continue;
          }
        }
        if (equalityComparerByIndex is not null)
        {
          // The by-index delegate receives the zero-based item position. It is called only for
          // positions the list did not fill, and returning null defers to the by-type delegate.
          var itemEqualityComparer = equalityComparerByIndex(i);
          if (itemEqualityComparer is not null)
          {
            if (!itemEqualityComparerType.IsInstanceOfType(itemEqualityComparer))
              throw new CoreTypeNotSupportedException(itemEqualityComparer.GetType(), itemEqualityComparerType);
            arguments[i] = itemEqualityComparer;
            continue;
          }
        }
        if (equalityComparerByType is not null)
        {
          // The by-type delegate receives the item type, not the position. Two items with the same
          // type can therefore get the same comparer from it.
          var itemEqualityComparer = equalityComparerByType(itemType);
          if (itemEqualityComparer is not null)
          {
            if (!itemEqualityComparerType.IsInstanceOfType(itemEqualityComparer))
              throw new CoreTypeNotSupportedException(itemEqualityComparer.GetType(), itemEqualityComparerType);
            arguments[i] = itemEqualityComparer;
            continue;
          }
        }
        // When no source supplies a comparer, the constructor receives null for this item. Every
        // slot of arguments is assigned on every path, so the array never carries stale entries.
        arguments[i] = null;
      }
      // Value-type tuples get the value comparer family and all other tuple types get the
      // reference family. Both arrays are indexed by rank - 1, so rank must be between 1 and 16.
      // For example, rank 3 reads index 2 of either array.
      var comparerType = typeOfTuple.IsValueType ? _valueEqualityComparerTypes[rank - 1] : _referenceEqualityComparerTypes[rank - 1];
      // The closed comparer type takes one more type argument than the tuple has items. The first
      // argument is the tuple type itself and the item types follow. For a rank 3 tuple this array
      // has 4 entries.
      var typeArguments = new Type[rank + 1];
      typeArguments[0] = typeOfTuple;
      // This copies exactly rank item types into slots 1 through rank, leaving slot 0 for the
      // tuple type. itemTypes must therefore hold at least rank entries, in item order.
      Array.Copy(itemTypes, 0, typeArguments, 1, rank);
      // The arguments array holds one entry per item, in item position order, and may contain
      // nulls. It must line up with the constructor of the closed comparer type. The number and
      // order of its entries must match the type arguments after the tuple type.
      return comparerType.MakeGenericType(typeArguments).CreateInstance(arguments);
    }

    /// <summary>
    /// Creates an equality comparer for a type that implements <see cref="ICoreTuple" />.
    /// </summary>
    /// <param name="typeOfTuple">The type of the tuple.</param>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer(Type, NCObject?, Func{int, object?}?, Func{Type, object?}?, IReadOnlyList{object?}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="typeOfTuple" /> is <see langword="null" />.</exception>
    /// <exception cref="CoreTypeNotSupportedException"><paramref name="typeOfTuple" /> does not implement <see cref="ICoreTuple{T}" />.</exception>
    public object CreateEqualityComparer([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfTuple, NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IReadOnlyList<object?>? equalityComparers = null)
    {
      if (typeOfTuple is null)
        throw new ArgumentNullException(nameof(typeOfTuple));
      // A type that implements none of the sixteen generic tuple interfaces is rejected before any
      // comparer is built.
      if (!TryGetTupleRank(typeOfTuple, out var tupleRank, out var tupleItemTypes))
        throw new CoreTypeNotSupportedException(typeOfTuple);
      // The list is copied to an array so the builder can index it by position. A null list stays
      // null, which leaves every item to the delegates.
      return CreateEqualityComparer(typeOfTuple, tupleRank, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, equalityComparers?.ToArray());
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IReadOnlyList{object?}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    /// <exception cref="TTuple">does not implement ICoreTuple`N.</exception>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IReadOnlyList<object?>? equalityComparers = null) where TTuple : ICoreTuple
    {
      // The rank comes from the tuple's implemented interfaces rather than from TTuple's generic
      // arity. This keeps the positional list in step with the tuple's actual item count.
      if (!TryGetTupleRank(typeof(TTuple), out var tupleRank, out var tupleItemTypes))
        throw new CoreTypeNotSupportedException(typeof(TTuple));
      // The list must contain exactly one entry per item. A shorter list fails as too small and a
      // longer list fails as too large, before any comparer is created. Entries may still be null
      // to defer to the delegates.
      if (equalityComparers is not null)
      {
        if (equalityComparers.Count < tupleRank)
          throw new CoreCollectionTooSmallException(nameof(equalityComparers));
        if (equalityComparers.Count > tupleRank)
          throw new CoreCollectionTooLargeException(nameof(equalityComparers));
      }
      // The copied array binds directly to the params parameter, so its entries keep their item
      // positions.
      return CreateEqualityComparer<TTuple>(tupleRank, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, equalityComparers?.ToArray());
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem">The type of the first tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    /// <exception cref="TTuple">does not implement ICoreTuple`N.</exception>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem>? itemEqualityComparer = null) where TTuple : ICoreTuple<TItem>
    {
      // The constraint on TTuple fixes the rank and item types at compile time, so no interface
      // lookup is needed.
      var tupleItemTypes = new[] { typeof(TItem) };
      // The single item comparer is packed into a one-element params array, so the positional list
      // is never null here. When the comparer is null, the delegates decide item 0.
      return CreateEqualityComparer<TTuple>(1, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, itemEqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2>
    {
      // Item types are listed in position order and must match the order of the item comparer
      // arguments below.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2) };
      // The rank passed here must equal the number of item types and comparers. Each null comparer
      // falls through to the delegates for its position.
      return CreateEqualityComparer<TTuple>(2, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3>
    {
      // Item types are listed in position order to match the three comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3) };
      // The rank of 3 matches the three item types and comparers passed.
      return CreateEqualityComparer<TTuple>(3, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4>
    {
      // Item types are listed in position order to match the four comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4) };
      // The rank of 4 matches the four item types and comparers passed.
      return CreateEqualityComparer<TTuple>(4, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5>
    {
      // Item types are listed in position order to match the five comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5) };
      // The rank of 5 matches the five item types and comparers passed.
      return CreateEqualityComparer<TTuple>(5, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
    {
      // Item types are listed in position order to match the six comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6) };
      // The rank of 6 matches the six item types and comparers passed.
      return CreateEqualityComparer<TTuple>(6, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>
    {
      // Item types are listed in position order to match the seven comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7) };
      // The rank of 7 matches the seven item types and comparers passed.
      return CreateEqualityComparer<TTuple>(7, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>
    {
      // Item types are listed in position order to match the eight comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8) };
      // The rank of 8 matches the eight item types and comparers passed.
      return CreateEqualityComparer<TTuple>(8, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>
    {
      // Item types are listed in position order to match the nine comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9) };
      // The rank of 9 matches the nine item types and comparers passed.
      return CreateEqualityComparer<TTuple>(9, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>
    {
      // Item types are listed in position order to match the ten comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10) };
      // The rank of 10 matches the ten item types and comparers passed.
      return CreateEqualityComparer<TTuple>(10, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>
    {
      // Item types are listed in position order to match the eleven comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11) };
      // The rank of 11 matches the eleven item types and comparers passed.
      return CreateEqualityComparer<TTuple>(11, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <typeparam name="TItem12">The type of the twelfth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?, IEqualityComparer{TItem12}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null, IEqualityComparer<TItem12>? item12EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12>
    {
      // Item types are listed in position order to match the twelve comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12) };
      // The rank of 12 matches the twelve item types and comparers passed.
      return CreateEqualityComparer<TTuple>(12, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer, item12EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <typeparam name="TItem12">The type of the twelfth tuple item.</typeparam>
    /// <typeparam name="TItem13">The type of the thirteenth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?, IEqualityComparer{TItem12}?, IEqualityComparer{TItem13}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null, IEqualityComparer<TItem12>? item12EqualityComparer = null, IEqualityComparer<TItem13>? item13EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
    {
      // Item types are listed in position order to match the thirteen comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13) };
      // The rank of 13 matches the thirteen item types and comparers passed.
      return CreateEqualityComparer<TTuple>(13, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer, item12EqualityComparer, item13EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <typeparam name="TItem12">The type of the twelfth tuple item.</typeparam>
    /// <typeparam name="TItem13">The type of the thirteenth tuple item.</typeparam>
    /// <typeparam name="TItem14">The type of the fourteenth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?, IEqualityComparer{TItem12}?, IEqualityComparer{TItem13}?, IEqualityComparer{TItem14}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null, IEqualityComparer<TItem12>? item12EqualityComparer = null, IEqualityComparer<TItem13>? item13EqualityComparer = null, IEqualityComparer<TItem14>? item14EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>
    {
      // Item types are listed in position order to match the fourteen comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13), typeof(TItem14) };
      // The rank of 14 matches the fourteen item types and comparers passed.
      return CreateEqualityComparer<TTuple>(14, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer, item12EqualityComparer, item13EqualityComparer, item14EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <typeparam name="TItem12">The type of the twelfth tuple item.</typeparam>
    /// <typeparam name="TItem13">The type of the thirteenth tuple item.</typeparam>
    /// <typeparam name="TItem14">The type of the fourteenth tuple item.</typeparam>
    /// <typeparam name="TItem15">The type of the fifteenth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?, IEqualityComparer{TItem12}?, IEqualityComparer{TItem13}?, IEqualityComparer{TItem14}?, IEqualityComparer{TItem15}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null, IEqualityComparer<TItem12>? item12EqualityComparer = null, IEqualityComparer<TItem13>? item13EqualityComparer = null, IEqualityComparer<TItem14>? item14EqualityComparer = null, IEqualityComparer<TItem15>? item15EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15>
    {
      // Item types are listed in position order to match the fifteen comparer arguments.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13), typeof(TItem14), typeof(TItem15) };
      // The rank of 15 matches the fifteen item types and comparers passed.
      return CreateEqualityComparer<TTuple>(15, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer, item12EqualityComparer, item13EqualityComparer, item14EqualityComparer, item15EqualityComparer);
    }

    /// <summary>Creates an equality comparer for type <typeparamref name="TTuple" />.</summary>
    /// <typeparam name="TTuple">The type of the tuple.</typeparam>
    /// <typeparam name="TItem1">The type of the first tuple item.</typeparam>
    /// <typeparam name="TItem2">The type of the second tuple item.</typeparam>
    /// <typeparam name="TItem3">The type of the third tuple item.</typeparam>
    /// <typeparam name="TItem4">The type of the fourth tuple item.</typeparam>
    /// <typeparam name="TItem5">The type of the fifth tuple item.</typeparam>
    /// <typeparam name="TItem6">The type of the sixth tuple item.</typeparam>
    /// <typeparam name="TItem7">The type of the seventh tuple item.</typeparam>
    /// <typeparam name="TItem8">The type of the eigth tuple item.</typeparam>
    /// <typeparam name="TItem9">The type of the nineth tuple item.</typeparam>
    /// <typeparam name="TItem10">The type of the tenth tuple item.</typeparam>
    /// <typeparam name="TItem11">The type of the eleventh tuple item.</typeparam>
    /// <typeparam name="TItem12">The type of the twelfth tuple item.</typeparam>
    /// <typeparam name="TItem13">The type of the thirteenth tuple item.</typeparam>
    /// <typeparam name="TItem14">The type of the fourteenth tuple item.</typeparam>
    /// <typeparam name="TItem15">The type of the fifteenth tuple item.</typeparam>
    /// <typeparam name="TItem16">The type of the sixteenth tuple item.</typeparam>
    /// <param name="a"><inheritdoc cref="quatelor.Framework.Interfaces.ICoreTupleComparerFactory.CreateEqualityComparer{TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16}(NCObject?, Func{int, object?}?, Func{Type, object?}?, IEqualityComparer{TItem1}?, IEqualityComparer{TItem2}?, IEqualityComparer{TItem3}?, IEqualityComparer{TItem4}?, IEqualityComparer{TItem5}?, IEqualityComparer{TItem6}?, IEqualityComparer{TItem7}?, IEqualityComparer{TItem8}?, IEqualityComparer{TItem9}?, IEqualityComparer{TItem10}?, IEqualityComparer{TItem11}?, IEqualityComparer{TItem12}?, IEqualityComparer{TItem13}?, IEqualityComparer{TItem14}?, IEqualityComparer{TItem15}?, IEqualityComparer{TItem16}?)" path="/param[not(@name='typeOfTuple')]"/></param>
    /// <returns>An instance that implements <see cref="CoreTupleReferenceEqualityComparer{TTuple}" /> or <see cref="CoreTupleValueEqualityComparer{TTuple}" />.</returns>
    public IEqualityComparer<TTuple> CreateEqualityComparer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16>(NCObject? a = null, Func<int, object?>? equalityComparerByIndex = null, Func<Type, object?>? equalityComparerByType = null, IEqualityComparer<TItem1>? item1EqualityComparer = null, IEqualityComparer<TItem2>? item2EqualityComparer = null, IEqualityComparer<TItem3>? item3EqualityComparer = null, IEqualityComparer<TItem4>? item4EqualityComparer = null, IEqualityComparer<TItem5>? item5EqualityComparer = null, IEqualityComparer<TItem6>? item6EqualityComparer = null, IEqualityComparer<TItem7>? item7EqualityComparer = null, IEqualityComparer<TItem8>? item8EqualityComparer = null, IEqualityComparer<TItem9>? item9EqualityComparer = null, IEqualityComparer<TItem10>? item10EqualityComparer = null, IEqualityComparer<TItem11>? item11EqualityComparer = null, IEqualityComparer<TItem12>? item12EqualityComparer = null, IEqualityComparer<TItem13>? item13EqualityComparer = null, IEqualityComparer<TItem14>? item14EqualityComparer = null, IEqualityComparer<TItem15>? item15EqualityComparer = null, IEqualityComparer<TItem16>? item16EqualityComparer = null) where TTuple : ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16>
    {
      // This is the largest supported tuple. Its rank of 16 selects the last entry, index 15, of
      // each comparer type array.
      var tupleItemTypes = new[] { typeof(TItem1), typeof(TItem2), typeof(TItem3), typeof(TItem4), typeof(TItem5), typeof(TItem6), typeof(TItem7), typeof(TItem8), typeof(TItem9), typeof(TItem10), typeof(TItem11), typeof(TItem12), typeof(TItem13), typeof(TItem14), typeof(TItem15), typeof(TItem16) };
      // The rank of 16 matches the sixteen item types and comparers passed, and the closed
      // comparer type gets 17 type arguments.
      return CreateEqualityComparer<TTuple>(16, tupleItemTypes, equalityComparerByIndex, equalityComparerByType, item1EqualityComparer, item2EqualityComparer, item3EqualityComparer, item4EqualityComparer, item5EqualityComparer, item6EqualityComparer, item7EqualityComparer, item8EqualityComparer, item9EqualityComparer, item10EqualityComparer, item11EqualityComparer, item12EqualityComparer, item13EqualityComparer, item14EqualityComparer, item15EqualityComparer, item16EqualityComparer);
    }
  }
}
