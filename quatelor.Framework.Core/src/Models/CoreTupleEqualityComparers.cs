using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
///   Base class for value equality comparer.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
public abstract class CoreTupleValueEqualityComparer<TTuple> : EqualityComparer<TTuple>
   where TTuple : struct
{
   /// <summary>
   /// Protected, so instances come only from the sealed subclasses that know the tuple's items.
   /// </summary>
   protected CoreTupleValueEqualityComparer()
   {
   }
}

/// <summary>
///   Default comparer for value-based implementations of <see cref="ICoreTuple{TItem}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem">The type of items of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem> : CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem>
{
   /// <summary>
   /// Fixed at construction and never null after the constructor runs, so one instance always
   /// compares the same way.
   /// </summary>
   private readonly IEqualityComparer<TItem> _itemEqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem> itemEqualityComparer)
   {
      // A null argument selects the default comparer for the item type, so the field is never null
      // and Equals and GetHashCode need no null check on it.
      _itemEqualityComparer = itemEqualityComparer ?? EqualityComparer<TItem>.Default;
   }

   /// <summary>
   /// TTuple is a struct, so x and y can never be null and no null check is needed before reading
   /// the item.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      return _itemEqualityComparer.Equals(x.Item, y.Item);
   }

   /// <summary>
   /// A struct tuple is never null, so every input gets a hash and none is rejected.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      // The result of AppendItem is assigned back to h. A call whose result is dropped would leave
      // the item out of the hash.
      h = h.AppendItem(obj.Item, _itemEqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for value-based implementations of <see cref="ICoreTuple{TItem1,TItem2}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2> : CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem1, TItem2>
{
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for that item type. A
      // caller can customize item 2 alone by passing null for item 1.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
   }

   /// <summary>
   /// Struct tuples cannot be null, so both items are read directly.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      // The && chain stops at the first unequal item, so later item comparers run only when all
      // earlier items matched. Items whose comparison costs the least or fails most often do best
      // early.
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2);
   }

   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      // Each item is hashed with the same comparer Equals uses for it. Tuples equal under Equals
      // then get equal hashes, even when a custom item comparer treats distinct values as equal.
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      // The result of each AppendItem is assigned back to h. A call whose result is dropped would
      // leave that item out of the hash, and tuples differing only there would collide.
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for value-based implementations of <see cref="ICoreTuple{TItem1,TItem2,TItem3}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3> : CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3>
{
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type, so
      // any mix of custom and default comparers is allowed.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
   }

   /// <summary>
   /// Struct tuples cannot be null. Items are compared in order 1 to 3, and the chain stops at the
   /// first mismatch.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3);
   }

   /// <summary>
   /// Items are appended in order 1 to 3, each with its own comparer. Swapping the order would
   /// change the hash values, and any stored hashes would no longer match.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for value-based implementations of <see cref="ICoreTuple{TItem1,TItem2,TItem3,TItem4}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4> : CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4>
{
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;
   private readonly IEqualityComparer<TItem4> _item4EqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer,
      IEqualityComparer<TItem4> item4EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type, so
      // any mix of custom and default comparers is allowed.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
      _item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
   }

   /// <summary>
   /// Struct tuples cannot be null. Items are compared in order 1 to 4, and the chain stops at the
   /// first mismatch.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
         _item4EqualityComparer.Equals(x.Item4, y.Item4);
   }

   /// <summary>
   /// Items are appended in order 1 to 4, each with the comparer Equals uses, so equal tuples hash
   /// alike.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      h = h.AppendItem(obj.Item4, _item4EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for value-based implementations of <see cref="ICoreTuple{TItem1,TItem2,TItem3,TItem4,TItem5}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item of the tuple.</typeparam>
/// <typeparam name="TItem5">The type of the fifth item of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5> : CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5>
{
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;
   private readonly IEqualityComparer<TItem4> _item4EqualityComparer;
   private readonly IEqualityComparer<TItem5> _item5EqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer,
      IEqualityComparer<TItem4> item4EqualityComparer,
      IEqualityComparer<TItem5> item5EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type, so
      // any mix of custom and default comparers is allowed.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
      _item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
      _item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
   }

   /// <summary>
   /// Struct tuples cannot be null. Items are compared in order 1 to 5, and the chain stops at the
   /// first mismatch.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
         _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
         _item5EqualityComparer.Equals(x.Item5, y.Item5);
   }

   /// <summary>
   /// Items are appended in order 1 to 5, each with the comparer Equals uses, so equal tuples hash
   /// alike.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      h = h.AppendItem(obj.Item4, _item4EqualityComparer);
      h = h.AppendItem(obj.Item5, _item5EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for value-based implementations of
///   <see cref="ICoreTuple{TItem1,TItem2,TItem3,TItem4,TItem5,TItem6}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item of the tuple.</typeparam>
/// <typeparam name="TItem5">The type of the fifth item of the tuple.</typeparam>
/// <typeparam name="TItem6">The type of the sixth item of the tuple.</typeparam>
public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> :
   CoreTupleValueEqualityComparer<TTuple>
   where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
{
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;
   private readonly IEqualityComparer<TItem4> _item4EqualityComparer;
   private readonly IEqualityComparer<TItem5> _item5EqualityComparer;
   private readonly IEqualityComparer<TItem6> _item6EqualityComparer;

   public CoreTupleValueEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer,
      IEqualityComparer<TItem4> item4EqualityComparer,
      IEqualityComparer<TItem5> item5EqualityComparer,
      IEqualityComparer<TItem6> item6EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type, so
      // any mix of custom and default comparers is allowed.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
      _item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
      _item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
      _item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
   }

   /// <summary>
   /// Struct tuples cannot be null. Items are compared in order 1 to 6, and the chain stops at the
   /// first mismatch.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
         _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
         _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
         _item6EqualityComparer.Equals(x.Item6, y.Item6);
   }

   /// <summary>
   /// Items are appended in order 1 to 6, each with the comparer Equals uses, so equal tuples hash
   /// alike.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      h = h.AppendItem(obj.Item4, _item4EqualityComparer);
      h = h.AppendItem(obj.Item5, _item5EqualityComparer);
      h = h.AppendItem(obj.Item6, _item6EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for reference-based implementations of
///   <see cref="ICoreTuple{TItem1,TItem2,TItem3,TItem4,TItem5,TItem6,TItem7,TItem8,TItem9,TItem10,TItem11,TItem12,TItem13,TItem14,TItem15}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item of the tuple.</typeparam>
/// <typeparam name="TItem5">The type of the fifth item of the tuple.</typeparam>
/// <typeparam name="TItem6">The type of the sixth item of the tuple.</typeparam>
/// <typeparam name="TItem7">The type of the seventh item of the tuple.</typeparam>
/// <typeparam name="TItem8">The type of the eighth item of the tuple.</typeparam>
/// <typeparam name="TItem9">The type of the ninth item of the tuple.</typeparam>
/// <typeparam name="TItem10">The type of the tenth item of the tuple.</typeparam>
/// <typeparam name="TItem11">The type of the eleventh item of the tuple.</typeparam>
/// <typeparam name="TItem12">The type of the twelfth item of the tuple.</typeparam>
/// <typeparam name="TItem13">The type of the thirteenth item of the tuple.</typeparam>
/// <typeparam name="TItem14">The type of the fourteenth item of the tuple.</typeparam>
/// <typeparam name="TItem15">The type of the fifteenth item of the tuple.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15> : CoreTupleReferenceEqualityComparer<
   TTuple>
   where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12,
   TItem13, TItem14, TItem15>
{
   /// <summary>
   /// All fifteen fields are set in the constructor and never reassigned, so the comparer's
   /// behaviour is fixed for its lifetime.
   /// </summary>
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;
   private readonly IEqualityComparer<TItem4> _item4EqualityComparer;
   private readonly IEqualityComparer<TItem5> _item5EqualityComparer;
   private readonly IEqualityComparer<TItem6> _item6EqualityComparer;
   private readonly IEqualityComparer<TItem7> _item7EqualityComparer;
   private readonly IEqualityComparer<TItem8> _item8EqualityComparer;
   private readonly IEqualityComparer<TItem9> _item9EqualityComparer;
   private readonly IEqualityComparer<TItem10> _item10EqualityComparer;
   private readonly IEqualityComparer<TItem11> _item11EqualityComparer;
   private readonly IEqualityComparer<TItem12> _item12EqualityComparer;
   private readonly IEqualityComparer<TItem13> _item13EqualityComparer;
   private readonly IEqualityComparer<TItem14> _item14EqualityComparer;
   private readonly IEqualityComparer<TItem15> _item15EqualityComparer;

   public CoreTupleReferenceEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer,
      IEqualityComparer<TItem4> item4EqualityComparer,
      IEqualityComparer<TItem5> item5EqualityComparer,
      IEqualityComparer<TItem6> item6EqualityComparer,
      IEqualityComparer<TItem7> item7EqualityComparer,
      IEqualityComparer<TItem8> item8EqualityComparer,
      IEqualityComparer<TItem9> item9EqualityComparer,
      IEqualityComparer<TItem10> item10EqualityComparer,
      IEqualityComparer<TItem11> item11EqualityComparer,
      IEqualityComparer<TItem12> item12EqualityComparer,
      IEqualityComparer<TItem13> item13EqualityComparer,
      IEqualityComparer<TItem14> item14EqualityComparer,
      IEqualityComparer<TItem15> item15EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type. For
      // example, passing only item15EqualityComparer and null for the other fourteen uses defaults
      // for items 1 to 14.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
      _item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
      _item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
      _item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
      _item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
      _item8EqualityComparer = item8EqualityComparer ?? EqualityComparer<TItem8>.Default;
      _item9EqualityComparer = item9EqualityComparer ?? EqualityComparer<TItem9>.Default;
      _item10EqualityComparer = item10EqualityComparer ?? EqualityComparer<TItem10>.Default;
      _item11EqualityComparer = item11EqualityComparer ?? EqualityComparer<TItem11>.Default;
      _item12EqualityComparer = item12EqualityComparer ?? EqualityComparer<TItem12>.Default;
      _item13EqualityComparer = item13EqualityComparer ?? EqualityComparer<TItem13>.Default;
      _item14EqualityComparer = item14EqualityComparer ?? EqualityComparer<TItem14>.Default;
      _item15EqualityComparer = item15EqualityComparer ?? EqualityComparer<TItem15>.Default;
   }

   /// <summary>
   /// Unlike the value comparers, TTuple here is a class, so either argument may be null and is
   /// checked before any item is read.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      // A null tuple equals only another null tuple, so two nulls compare equal and the item
      // comparers never see a null tuple.
      if (x == null)
      {
         return y == null;
      }

      // Only y can still be null here, and a non-null x never equals null; this check keeps the
      // item reads below from running on a null tuple.
      if (y == null)
      {
         return false;
      }

      // The && chain stops at the first unequal item, so later comparers run only while every
      // earlier pair matched. Tuples differing in the first item cost one comparison, not fifteen.
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
         _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
         _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
         _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
         _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
         _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
         _item9EqualityComparer.Equals(x.Item9, y.Item9) &&
         _item10EqualityComparer.Equals(x.Item10, y.Item10) &&
         _item11EqualityComparer.Equals(x.Item11, y.Item11) &&
         _item12EqualityComparer.Equals(x.Item12, y.Item12) &&
         _item13EqualityComparer.Equals(x.Item13, y.Item13) &&
         _item14EqualityComparer.Equals(x.Item14, y.Item14) &&
         _item15EqualityComparer.Equals(x.Item15, y.Item15);
   }

   /// <summary>
   /// The item comparers see only a non-null tuple; the check below rejects null first.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      // Null has no hash here, so this throws instead of returning a value. Equals treats two
      // nulls as equal, so callers that may hash null tuples must filter them out first.
      if (obj == null)
      {
         throw new ArgumentNullException(nameof(obj));
      }

      // All fifteen items go into the hash, each with the comparer Equals uses for it, so tuples
      // equal under Equals always hash alike.
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      h = h.AppendItem(obj.Item4, _item4EqualityComparer);
      h = h.AppendItem(obj.Item5, _item5EqualityComparer);
      h = h.AppendItem(obj.Item6, _item6EqualityComparer);
      h = h.AppendItem(obj.Item7, _item7EqualityComparer);
      h = h.AppendItem(obj.Item8, _item8EqualityComparer);
      h = h.AppendItem(obj.Item9, _item9EqualityComparer);
      h = h.AppendItem(obj.Item10, _item10EqualityComparer);
      h = h.AppendItem(obj.Item11, _item11EqualityComparer);
      h = h.AppendItem(obj.Item12, _item12EqualityComparer);
      h = h.AppendItem(obj.Item13, _item13EqualityComparer);
      h = h.AppendItem(obj.Item14, _item14EqualityComparer);
      h = h.AppendItem(obj.Item15, _item15EqualityComparer);
      return h.GetHashCode();
   }
}

/// <summary>
///   Default comparer for reference-based implementations of
///   <see cref="ICoreTuple{TItem1,TItem2,TItem3,TItem4,TItem5,TItem6,TItem7,TItem8,TItem9,TItem10,TItem11,TItem12,TItem13,TItem14,TItem15,TItem16}" />.
/// </summary>
/// <typeparam name="TTuple">The type of tuples to be compared.</typeparam>
/// <typeparam name="TItem1">The type of the first item of the tuple.</typeparam>
/// <typeparam name="TItem2">The type of the second item of the tuple.</typeparam>
/// <typeparam name="TItem3">The type of the third item of the tuple.</typeparam>
/// <typeparam name="TItem4">The type of the fourth item of the tuple.</typeparam>
/// <typeparam name="TItem5">The type of the fifth item of the tuple.</typeparam>
/// <typeparam name="TItem6">The type of the sixth item of the tuple.</typeparam>
/// <typeparam name="TItem7">The type of the seventh item of the tuple.</typeparam>
/// <typeparam name="TItem8">The type of the eighth item of the tuple.</typeparam>
/// <typeparam name="TItem9">The type of the ninth item of the tuple.</typeparam>
/// <typeparam name="TItem10">The type of the tenth item of the tuple.</typeparam>
/// <typeparam name="TItem11">The type of the eleventh item of the tuple.</typeparam>
/// <typeparam name="TItem12">The type of the twelfth item of the tuple.</typeparam>
/// <typeparam name="TItem13">The type of the thirteenth item of the tuple.</typeparam>
/// <typeparam name="TItem14">The type of the fourteenth item of the tuple.</typeparam>
/// <typeparam name="TItem15">The type of the fifteenth item of the tuple.</typeparam>
/// <typeparam name="TItem16">The type of the sixteenth item of the tuple.</typeparam>
public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16> : CoreTupleReferenceEqualityComparer<
   TTuple>
   where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12,
   TItem13, TItem14, TItem15, TItem16>
{
   /// <summary>
   /// All sixteen fields are set in the constructor and never reassigned, so the comparer's
   /// behaviour is fixed for its lifetime.
   /// </summary>
   private readonly IEqualityComparer<TItem1> _item1EqualityComparer;
   private readonly IEqualityComparer<TItem2> _item2EqualityComparer;
   private readonly IEqualityComparer<TItem3> _item3EqualityComparer;
   private readonly IEqualityComparer<TItem4> _item4EqualityComparer;
   private readonly IEqualityComparer<TItem5> _item5EqualityComparer;
   private readonly IEqualityComparer<TItem6> _item6EqualityComparer;
   private readonly IEqualityComparer<TItem7> _item7EqualityComparer;
   private readonly IEqualityComparer<TItem8> _item8EqualityComparer;
   private readonly IEqualityComparer<TItem9> _item9EqualityComparer;
   private readonly IEqualityComparer<TItem10> _item10EqualityComparer;
   private readonly IEqualityComparer<TItem11> _item11EqualityComparer;
   private readonly IEqualityComparer<TItem12> _item12EqualityComparer;
   private readonly IEqualityComparer<TItem13> _item13EqualityComparer;
   private readonly IEqualityComparer<TItem14> _item14EqualityComparer;
   private readonly IEqualityComparer<TItem15> _item15EqualityComparer;
   private readonly IEqualityComparer<TItem16> _item16EqualityComparer;

   public CoreTupleReferenceEqualityComparer(
      IEqualityComparer<TItem1> item1EqualityComparer,
      IEqualityComparer<TItem2> item2EqualityComparer,
      IEqualityComparer<TItem3> item3EqualityComparer,
      IEqualityComparer<TItem4> item4EqualityComparer,
      IEqualityComparer<TItem5> item5EqualityComparer,
      IEqualityComparer<TItem6> item6EqualityComparer,
      IEqualityComparer<TItem7> item7EqualityComparer,
      IEqualityComparer<TItem8> item8EqualityComparer,
      IEqualityComparer<TItem9> item9EqualityComparer,
      IEqualityComparer<TItem10> item10EqualityComparer,
      IEqualityComparer<TItem11> item11EqualityComparer,
      IEqualityComparer<TItem12> item12EqualityComparer,
      IEqualityComparer<TItem13> item13EqualityComparer,
      IEqualityComparer<TItem14> item14EqualityComparer,
      IEqualityComparer<TItem15> item15EqualityComparer,
      IEqualityComparer<TItem16> item16EqualityComparer)
   {
      // Each null argument is replaced on its own by the default comparer for its item type. For
      // example, passing only item16EqualityComparer and null for the other fifteen uses defaults
      // for items 1 to 15.
      _item1EqualityComparer = item1EqualityComparer ?? EqualityComparer<TItem1>.Default;
      _item2EqualityComparer = item2EqualityComparer ?? EqualityComparer<TItem2>.Default;
      _item3EqualityComparer = item3EqualityComparer ?? EqualityComparer<TItem3>.Default;
      _item4EqualityComparer = item4EqualityComparer ?? EqualityComparer<TItem4>.Default;
      _item5EqualityComparer = item5EqualityComparer ?? EqualityComparer<TItem5>.Default;
      _item6EqualityComparer = item6EqualityComparer ?? EqualityComparer<TItem6>.Default;
      _item7EqualityComparer = item7EqualityComparer ?? EqualityComparer<TItem7>.Default;
      _item8EqualityComparer = item8EqualityComparer ?? EqualityComparer<TItem8>.Default;
      _item9EqualityComparer = item9EqualityComparer ?? EqualityComparer<TItem9>.Default;
      _item10EqualityComparer = item10EqualityComparer ?? EqualityComparer<TItem10>.Default;
      _item11EqualityComparer = item11EqualityComparer ?? EqualityComparer<TItem11>.Default;
      _item12EqualityComparer = item12EqualityComparer ?? EqualityComparer<TItem12>.Default;
      _item13EqualityComparer = item13EqualityComparer ?? EqualityComparer<TItem13>.Default;
      _item14EqualityComparer = item14EqualityComparer ?? EqualityComparer<TItem14>.Default;
      _item15EqualityComparer = item15EqualityComparer ?? EqualityComparer<TItem15>.Default;
      _item16EqualityComparer = item16EqualityComparer ?? EqualityComparer<TItem16>.Default;
   }

   /// <summary>
   /// Unlike the value comparers, TTuple here is a class, so either argument may be null and is
   /// checked before any item is read.
   /// </summary>
   public override bool Equals(TTuple x, TTuple y)
   {
      // A null tuple equals only another null tuple, so two nulls compare equal and the item
      // comparers never see a null tuple.
      if (x == null)
      {
         return y == null;
      }

      // Only y can still be null here, and a non-null x never equals null; this check keeps the
      // item reads below from running on a null tuple.
      if (y == null)
      {
         return false;
      }

      // The && chain stops at the first unequal item, so later comparers run only while every
      // earlier pair matched. Tuples differing in the first item cost one comparison, not sixteen.
      return
         _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
         _item2EqualityComparer.Equals(x.Item2, y.Item2) &&
         _item3EqualityComparer.Equals(x.Item3, y.Item3) &&
         _item4EqualityComparer.Equals(x.Item4, y.Item4) &&
         _item5EqualityComparer.Equals(x.Item5, y.Item5) &&
         _item6EqualityComparer.Equals(x.Item6, y.Item6) &&
         _item7EqualityComparer.Equals(x.Item7, y.Item7) &&
         _item8EqualityComparer.Equals(x.Item8, y.Item8) &&
         _item9EqualityComparer.Equals(x.Item9, y.Item9) &&
         _item10EqualityComparer.Equals(x.Item10, y.Item10) &&
         _item11EqualityComparer.Equals(x.Item11, y.Item11) &&
         _item12EqualityComparer.Equals(x.Item12, y.Item12) &&
         _item13EqualityComparer.Equals(x.Item13, y.Item13) &&
         _item14EqualityComparer.Equals(x.Item14, y.Item14) &&
         _item15EqualityComparer.Equals(x.Item15, y.Item15) &&
         _item16EqualityComparer.Equals(x.Item16, y.Item16);
   }

   /// <summary>
   /// The item comparers see only a non-null tuple; the check below rejects null first.
   /// </summary>
   public override int GetHashCode(TTuple obj)
   {
      // Null has no hash here, so this throws instead of returning a value. Equals treats two
      // nulls as equal, so callers that may hash null tuples must filter them out first.
      if (obj == null)
      {
         throw new ArgumentNullException(nameof(obj));
      }

      // All sixteen items go into the hash, each with the comparer Equals uses for it, so tuples
      // equal under Equals always hash alike.
      var h = CoreHashCode.New;
      h = h.AppendItem(obj.Item1, _item1EqualityComparer);
      h = h.AppendItem(obj.Item2, _item2EqualityComparer);
      h = h.AppendItem(obj.Item3, _item3EqualityComparer);
      h = h.AppendItem(obj.Item4, _item4EqualityComparer);
      h = h.AppendItem(obj.Item5, _item5EqualityComparer);
      h = h.AppendItem(obj.Item6, _item6EqualityComparer);
      h = h.AppendItem(obj.Item7, _item7EqualityComparer);
      h = h.AppendItem(obj.Item8, _item8EqualityComparer);
      h = h.AppendItem(obj.Item9, _item9EqualityComparer);
      h = h.AppendItem(obj.Item10, _item10EqualityComparer);
      h = h.AppendItem(obj.Item11, _item11EqualityComparer);
      h = h.AppendItem(obj.Item12, _item12EqualityComparer);
      h = h.AppendItem(obj.Item13, _item13EqualityComparer);
      h = h.AppendItem(obj.Item14, _item14EqualityComparer);
      h = h.AppendItem(obj.Item15, _item15EqualityComparer);
      h = h.AppendItem(obj.Item16, _item16EqualityComparer);
      return h.GetHashCode();
   }
}
