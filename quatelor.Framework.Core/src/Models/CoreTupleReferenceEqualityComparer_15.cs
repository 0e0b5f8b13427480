/*
 * Compares two tuple objects of the same type item by item across fourteen items, giving each item
 * its own comparer, and hashes the same fourteen items with those comparers. The constructor sets
 * each comparer once and uses the type's default comparer for any null argument. Equals and
 * GetHashCode then only read those fields, working from Item1 to Item14. Null handling differs
 * between the two methods: Equals answers for null tuples, while GetHashCode throws an
 * ArgumentNullException.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models {
    /// <summary>
    /// TTuple has to be a reference type that implements ICoreTuple with Item1 to Item14. Being a
    /// class is what allows the is null checks, and the base class declares the two overridden
    /// methods.
    /// </summary>
    public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14> : CoreTupleReferenceEqualityComparer<TTuple> where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, TItem14> {
        /// <summary>
        /// There are fourteen readonly comparers, one per item by number. Each is assigned once in
        /// the constructor and never changed.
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
        /// Any argument may be null. For instance, null for item2EqualityComparer makes item 2 fall
        /// back to EqualityComparer&lt;TItem2&gt;.Default, while the comparers for the other
        /// thirteen items are taken as passed.
        /// </summary>
        public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1> item1EqualityComparer, IEqualityComparer<TItem2> item2EqualityComparer, IEqualityComparer<TItem3> item3EqualityComparer, IEqualityComparer<TItem4> item4EqualityComparer, IEqualityComparer<TItem5> item5EqualityComparer, IEqualityComparer<TItem6> item6EqualityComparer, IEqualityComparer<TItem7> item7EqualityComparer, IEqualityComparer<TItem8> item8EqualityComparer, IEqualityComparer<TItem9> item9EqualityComparer, IEqualityComparer<TItem10> item10EqualityComparer, IEqualityComparer<TItem11> item11EqualityComparer, IEqualityComparer<TItem12> item12EqualityComparer, IEqualityComparer<TItem13> item13EqualityComparer, IEqualityComparer<TItem14> item14EqualityComparer) {
            // No field can stay null after the ?? fallback, so Equals and GetHashCode call every
            // comparer without a guard.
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
        }

        /// <summary>
        /// Two tuples count as equal only when all fourteen item pairs match under their own
        /// comparers. Null tuples are handled before any item is touched.
        /// </summary>
        public override bool Equals(TTuple x, TTuple y) {
            // With x null, the answer depends only on whether y is null as well.
            if (x is null) {
                return y is null;
            }

            // Reaching here means x is set, so a null y gives false. From this point both x and y
            // are dereferenced.
            if (y is null) {
                return false;
            }

            // The && chain stops at the first false. If only Item14 differs, all fourteen
            // comparers run and the last one returns false.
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

        public override int GetHashCode(TTuple obj) {
            // A null tuple cannot be hashed, so an ArgumentNullException naming obj is raised, in
            // contrast to Equals.
            if (obj is null) {
                throw new ArgumentNullException(nameof(obj));
            }

            // The builder starts from CoreHashCode.New. Each AppendItem return value replaces
            // hashCodeBuilder, so the next append builds on it.
            var hashCodeBuilder = CoreHashCode.New;

            // Items go in from 1 to 14, matching the order in Equals, and each is given the same
            // comparer Equals uses for that item.
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item1, _item1EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item2, _item2EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item3, _item3EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item4, _item4EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item5, _item5EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item6, _item6EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item7, _item7EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item8, _item8EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item9, _item9EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item10, _item10EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item11, _item11EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item12, _item12EqualityComparer);
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item13, _item13EqualityComparer);
            // Item14 is the last append, after which the builder has received every item of the
            // tuple.
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item14, _item14EqualityComparer);

            // The returned int is the builder's GetHashCode, read only after all fourteen appends.
            return hashCodeBuilder.GetHashCode();
        }
    }
}
