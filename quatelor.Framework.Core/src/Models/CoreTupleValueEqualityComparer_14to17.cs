/*
 * Provides value-equality comparers for struct tuples of 13, 14, 15 and 16 items. Each one
 * compares and hashes a tuple item by item, using one comparer per position. Each constructor
 * fills every position's comparer and substitutes the type's default comparer wherever null is
 * passed; the stored comparers then stay fixed. Equals checks positions from the first to the last
 * and stops at the first mismatch. GetHashCode feeds each item, with the same positional comparer,
 * into a CoreHashCode builder in that same order. All four classes derive from
 * CoreTupleValueEqualityComparer<TTuple>, so a caller can hold any of them through that one type.
 */
#nullable enable

using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Compares struct tuples of 13 items. Because TTuple is constrained to struct, the tuple
    /// arguments of Equals and GetHashCode can never be null, so there are no null checks on the
    /// tuples themselves. Individual items can still be null when an item type is a reference or
    /// nullable type, and handling that is left to each positional comparer.
    /// </summary>
    public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
        : CoreTupleValueEqualityComparer<TTuple>
        where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
    {
        /// <summary>
        /// Comparer for Item1. The constructor guarantees it is non-null, and readonly keeps it
        /// fixed for the comparer's lifetime, so Equals and GetHashCode always apply the same
        /// comparer to this position.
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
        /// <summary>
        /// Last positional field of this arity. Each position 1 through 13 has exactly one field.
        /// Adding or removing a position means changing, together, a field, a constructor
        /// parameter, an Equals clause and an AppendItem call, or the two methods will disagree.
        /// </summary>
        private readonly IEqualityComparer<TItem13> _item13EqualityComparer;

        /// <summary>
        /// Takes one optional comparer per position, in item order. The order matters because a
        /// comparer passed in the wrong slot would be applied to a different item, and with
        /// mismatched types it would not compile. For example, if TItem2 is string, passing
        /// StringComparer.OrdinalIgnoreCase second and null everywhere else makes tuples that
        /// differ only by letter case in Item2 compare equal.
        /// </summary>
        public CoreTupleValueEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer, IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer, IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer, IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer, IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer, IEqualityComparer<TItem10>? item10EqualityComparer, IEqualityComparer<TItem11>? item11EqualityComparer, IEqualityComparer<TItem12>? item12EqualityComparer, IEqualityComparer<TItem13>? item13EqualityComparer)
        {
            // A null argument selects EqualityComparer<TItem1>.Default, which uses the type's own
            // equality and treats two null items as equal. Every position below gets the same
            // fallback, so no stored comparer is ever null.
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
        }

        /// <summary>
        /// True only when every position's comparer reports equality. The &amp;&amp; chain
        /// short-circuits, so evaluation stops at the first mismatching position and later
        /// comparers are never called. A pair differing only in Item1 costs one comparison; an
        /// equal pair costs all 13.
        /// </summary>
        public override bool Equals(TTuple x, TTuple y)
        {
            return _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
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
                   _item13EqualityComparer.Equals(x.Item13, y.Item13);
        }

        /// <summary>
        /// Uses the same positional comparers that Equals uses. This keeps the rule that tuples
        /// equal under this comparer must produce the same hash. A custom comparer whose own
        /// GetHashCode disagrees with its Equals breaks that rule for its position.
        /// </summary>
        public override int GetHashCode(TTuple obj)
        {
            // Starts from CoreHashCode.New and appends items 1 through 13 in a fixed order, so two
            // equal tuples always feed the builder the same sequence of items and comparers.
            var hashCode = CoreHashCode.New
                .AppendItem(obj.Item1, _item1EqualityComparer)
                .AppendItem(obj.Item2, _item2EqualityComparer)
                .AppendItem(obj.Item3, _item3EqualityComparer)
                .AppendItem(obj.Item4, _item4EqualityComparer)
                .AppendItem(obj.Item5, _item5EqualityComparer)
                .AppendItem(obj.Item6, _item6EqualityComparer)
                .AppendItem(obj.Item7, _item7EqualityComparer)
                .AppendItem(obj.Item8, _item8EqualityComparer)
                .AppendItem(obj.Item9, _item9EqualityComparer)
                .AppendItem(obj.Item10, _item10EqualityComparer)
                .AppendItem(obj.Item11, _item11EqualityComparer)
                .AppendItem(obj.Item12, _item12EqualityComparer)
                .AppendItem(obj.Item13, _item13EqualityComparer);

            // The builder's own GetHashCode turns the accumulated state into the int result.
            return hashCode.GetHashCode();
        }
    }

    /// <summary>
    /// Same scheme extended to 14 items. The struct constraint again rules out null tuples, and
    /// every position from Item1 to Item14 gets its own comparer.
    /// </summary>
    public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>
        : CoreTupleValueEqualityComparer<TTuple>
        where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14>
    {
        /// <summary>
        /// Comparer for Item1 in the 14-item form. Like every field here, it is set once in the
        /// constructor and never reassigned.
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
        /// <summary>
        /// Extra position this arity adds over the 13-item class. It must be consulted by both
        /// Equals and GetHashCode, or equal tuples could hash differently.
        /// </summary>
        private readonly IEqualityComparer<TItem14> _item14EqualityComparer;

        /// <summary>
        /// Fourteen optional comparers, ordered to match Item1 through Item14. Passing null for all
        /// of them gives plain default equality on every item.
        /// </summary>
        public CoreTupleValueEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer, IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer, IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer, IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer, IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer, IEqualityComparer<TItem10>? item10EqualityComparer, IEqualityComparer<TItem11>? item11EqualityComparer, IEqualityComparer<TItem12>? item12EqualityComparer, IEqualityComparer<TItem13>? item13EqualityComparer, IEqualityComparer<TItem14>? item14EqualityComparer)
        {
            // Null-coalescing to EqualityComparer<TItem1>.Default means callers only need to
            // supply comparers for the positions whose equality they want to change.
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
            // Completes the fallback for the fourteenth position, leaving every field non-null
            // before any Equals or GetHashCode call.
            _item14EqualityComparer = item14EqualityComparer ?? EqualityComparer<TItem14>.Default;
        }

        /// <summary>
        /// Positions are checked left to right with short-circuiting. Placing a cheap comparer
        /// early therefore does not help, because order is fixed by item position. A tuple pair
        /// differing only in Item14 runs all 14 comparisons before returning false.
        /// </summary>
        public override bool Equals(TTuple x, TTuple y)
        {
            // A comparer that throws on some input stops the whole Equals call, and positions
            // after it are not examined.
            return _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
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
                   _item14EqualityComparer.Equals(x.Item14, y.Item14);
        }

        /// <summary>
        /// Hashes all 14 items through their positional comparers. Nothing is skipped, so a
        /// position ignored by its comparer's equality should also be ignored by that comparer's
        /// hash.
        /// </summary>
        public override int GetHashCode(TTuple obj)
        {
            // Chains fourteen AppendItem calls on a fresh CoreHashCode. Keeping the item order
            // identical on every call makes the result depend on the tuple's contents alone.
            var hashCode = CoreHashCode.New
                .AppendItem(obj.Item1, _item1EqualityComparer)
                .AppendItem(obj.Item2, _item2EqualityComparer)
                .AppendItem(obj.Item3, _item3EqualityComparer)
                .AppendItem(obj.Item4, _item4EqualityComparer)
                .AppendItem(obj.Item5, _item5EqualityComparer)
                .AppendItem(obj.Item6, _item6EqualityComparer)
                .AppendItem(obj.Item7, _item7EqualityComparer)
                .AppendItem(obj.Item8, _item8EqualityComparer)
                .AppendItem(obj.Item9, _item9EqualityComparer)
                .AppendItem(obj.Item10, _item10EqualityComparer)
                .AppendItem(obj.Item11, _item11EqualityComparer)
                .AppendItem(obj.Item12, _item12EqualityComparer)
                .AppendItem(obj.Item13, _item13EqualityComparer)
                .AppendItem(obj.Item14, _item14EqualityComparer);

            // Produces the final int from the builder after the last item is appended.
            return hashCode.GetHashCode();
        }
    }

    /// <summary>
    /// Comparer for 15-item struct tuples, following the same per-position pattern as the smaller
    /// arities.
    /// </summary>
    public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15>
        : CoreTupleValueEqualityComparer<TTuple>
        where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15>
    {
        /// <summary>
        /// First of fifteen positional comparer fields. Each field is typed to its own item type,
        /// so a comparer can only ever see values of the position it was given for.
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
        /// <summary>
        /// Comparer for the added fifteenth position, consulted last by both Equals and
        /// GetHashCode.
        /// </summary>
        private readonly IEqualityComparer<TItem15> _item15EqualityComparer;

        /// <summary>
        /// Fifteen optional comparers in item order. Any subset can be customised, and the rest
        /// default per type.
        /// </summary>
        public CoreTupleValueEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer, IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer, IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer, IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer, IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer, IEqualityComparer<TItem10>? item10EqualityComparer, IEqualityComparer<TItem11>? item11EqualityComparer, IEqualityComparer<TItem12>? item12EqualityComparer, IEqualityComparer<TItem13>? item13EqualityComparer, IEqualityComparer<TItem14>? item14EqualityComparer, IEqualityComparer<TItem15>? item15EqualityComparer)
        {
            // Replaces a null argument with the default comparer for TItem1. The same step repeats
            // for each position through Item15.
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
            // Last fallback assignment; after it, the comparer is fully initialised and ready to
            // use.
            _item15EqualityComparer = item15EqualityComparer ?? EqualityComparer<TItem15>.Default;
        }

        /// <summary>
        /// True only when all fifteen positional comparers agree. For example, tuples equal in
        /// Items 1 to 14 but differing in Item15 return false at the final clause.
        /// </summary>
        public override bool Equals(TTuple x, TTuple y)
        {
            // Reads ItemN through the ICoreTuple interface members on each struct tuple, comparing
            // x against y position by position.
            return _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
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
        /// Hash built from the same fifteen comparers and in the same order as Equals, so equal
        /// tuples always land in the same hash bucket.
        /// </summary>
        public override int GetHashCode(TTuple obj)
        {
            // Begins a new CoreHashCode and appends items 1 through 15, pairing each item with its
            // stored comparer.
            var hashCode = CoreHashCode.New
                .AppendItem(obj.Item1, _item1EqualityComparer)
                .AppendItem(obj.Item2, _item2EqualityComparer)
                .AppendItem(obj.Item3, _item3EqualityComparer)
                .AppendItem(obj.Item4, _item4EqualityComparer)
                .AppendItem(obj.Item5, _item5EqualityComparer)
                .AppendItem(obj.Item6, _item6EqualityComparer)
                .AppendItem(obj.Item7, _item7EqualityComparer)
                .AppendItem(obj.Item8, _item8EqualityComparer)
                .AppendItem(obj.Item9, _item9EqualityComparer)
                .AppendItem(obj.Item10, _item10EqualityComparer)
                .AppendItem(obj.Item11, _item11EqualityComparer)
                .AppendItem(obj.Item12, _item12EqualityComparer)
                .AppendItem(obj.Item13, _item13EqualityComparer)
                .AppendItem(obj.Item14, _item14EqualityComparer)
                .AppendItem(obj.Item15, _item15EqualityComparer);

            // Returns the builder's hash of everything appended.
            return hashCode.GetHashCode();
        }
    }

    /// <summary>
    /// Largest arity here: struct tuples of 16 items, compared and hashed with one comparer per
    /// position.
    /// </summary>
    public sealed class CoreTupleValueEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16>
        : CoreTupleValueEqualityComparer<TTuple>
        where TTuple : struct, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14, TItem15, TItem16>
    {
        /// <summary>
        /// First of sixteen readonly comparer fields, one per item of the tuple.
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
        /// <summary>
        /// Comparer for Item16, the final position of the widest tuple handled in this group.
        /// </summary>
        private readonly IEqualityComparer<TItem16> _item16EqualityComparer;

        /// <summary>
        /// Sixteen optional comparers, one per position and in item order. Null anywhere falls back
        /// to that item type's default equality.
        /// </summary>
        public CoreTupleValueEqualityComparer(IEqualityComparer<TItem1>? item1EqualityComparer, IEqualityComparer<TItem2>? item2EqualityComparer, IEqualityComparer<TItem3>? item3EqualityComparer, IEqualityComparer<TItem4>? item4EqualityComparer, IEqualityComparer<TItem5>? item5EqualityComparer, IEqualityComparer<TItem6>? item6EqualityComparer, IEqualityComparer<TItem7>? item7EqualityComparer, IEqualityComparer<TItem8>? item8EqualityComparer, IEqualityComparer<TItem9>? item9EqualityComparer, IEqualityComparer<TItem10>? item10EqualityComparer, IEqualityComparer<TItem11>? item11EqualityComparer, IEqualityComparer<TItem12>? item12EqualityComparer, IEqualityComparer<TItem13>? item13EqualityComparer, IEqualityComparer<TItem14>? item14EqualityComparer, IEqualityComparer<TItem15>? item15EqualityComparer, IEqualityComparer<TItem16>? item16EqualityComparer)
        {
            // Default fallback for Item1; each assignment below applies the same rule to its own
            // position and type.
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
            // Final assignment; once it runs, every one of the sixteen fields holds a usable
            // comparer.
            _item16EqualityComparer = item16EqualityComparer ?? EqualityComparer<TItem16>.Default;
        }

        /// <summary>
        /// Equality across all sixteen positions, stopping at the first mismatch. An equal pair
        /// runs every one of the sixteen comparers.
        /// </summary>
        public override bool Equals(TTuple x, TTuple y)
        {
            // Each clause pairs the same item of x and y with that position's comparer, so
            // comparers are never applied across positions.
            return _item1EqualityComparer.Equals(x.Item1, y.Item1) &&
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
        /// Combines all sixteen items' hashes through their positional comparers, matching the rule
        /// Equals applies.
        /// </summary>
        public override int GetHashCode(TTuple obj)
        {
            // Appends Item1 through Item16 in fixed order to a fresh CoreHashCode builder.
            var hashCode = CoreHashCode.New
                .AppendItem(obj.Item1, _item1EqualityComparer)
                .AppendItem(obj.Item2, _item2EqualityComparer)
                .AppendItem(obj.Item3, _item3EqualityComparer)
                .AppendItem(obj.Item4, _item4EqualityComparer)
                .AppendItem(obj.Item5, _item5EqualityComparer)
                .AppendItem(obj.Item6, _item6EqualityComparer)
                .AppendItem(obj.Item7, _item7EqualityComparer)
                .AppendItem(obj.Item8, _item8EqualityComparer)
                .AppendItem(obj.Item9, _item9EqualityComparer)
                .AppendItem(obj.Item10, _item10EqualityComparer)
                .AppendItem(obj.Item11, _item11EqualityComparer)
                .AppendItem(obj.Item12, _item12EqualityComparer)
                .AppendItem(obj.Item13, _item13EqualityComparer)
                .AppendItem(obj.Item14, _item14EqualityComparer)
                .AppendItem(obj.Item15, _item15EqualityComparer)
                .AppendItem(obj.Item16, _item16EqualityComparer);

            // Final int hash taken from the builder after the sixteenth item has been appended.
            return hashCode.GetHashCode();
        }
    }
}
