/*
 * Decides whether two tuple objects hold equal values by checking all twelve items, each with its
 * own comparer, and computes a hash code from the same twelve items. The constructor stores one
 * comparer per item and uses the item type's default comparer wherever null is passed. Equals and
 * GetHashCode both walk the items from 1 to 12 with those stored comparers. A null tuple is valid
 * input for Equals, but GetHashCode throws on one.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models {
    /// <summary>
    /// TTuple is limited to reference types that implement ICoreTuple with Item1 to Item12. This
    /// lets the null checks and property reads below compile. The overridden members come from the
    /// base class.
    /// </summary>
    public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12> : CoreTupleReferenceEqualityComparer<TTuple> where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12> {
        /// <summary>
        /// There is one readonly comparer per item, matched by number. They are assigned only in
        /// the constructor.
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
        /// Each argument is optional in effect. For example, passing null as item9EqualityComparer
        /// leaves item 9 on EqualityComparer&lt;TItem9&gt;.Default, and the other eleven items are
        /// unaffected.
        /// </summary>
        public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1> item1EqualityComparer, IEqualityComparer<TItem2> item2EqualityComparer, IEqualityComparer<TItem3> item3EqualityComparer, IEqualityComparer<TItem4> item4EqualityComparer, IEqualityComparer<TItem5> item5EqualityComparer, IEqualityComparer<TItem6> item6EqualityComparer, IEqualityComparer<TItem7> item7EqualityComparer, IEqualityComparer<TItem8> item8EqualityComparer, IEqualityComparer<TItem9> item9EqualityComparer, IEqualityComparer<TItem10> item10EqualityComparer, IEqualityComparer<TItem11> item11EqualityComparer, IEqualityComparer<TItem12> item12EqualityComparer) {
            // Because of the ?? fallback every field ends up non-null, so no later call has to
            // check the comparers.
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
        }

        public override bool Equals(TTuple x, TTuple y) {
            // A null x equals only a null y.
            if (x is null) {
                return y is null;
            }

            // x is non-null at this point, so a null y means the tuples differ. Past this check
            // both tuples can be read safely.
            if (y is null) {
                return false;
            }

            // The && chain stops at the first false. For example, if Item7 differs, comparers 1 to
            // 7 run and comparers 8 to 12 are never called.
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
                   _item12EqualityComparer.Equals(x.Item12, y.Item12);
        }

        public override int GetHashCode(TTuple obj) {
            // Equals tolerates null, but hashing a null tuple is refused with an
            // ArgumentNullException for obj.
            if (obj is null) {
                throw new ArgumentNullException(nameof(obj));
            }

            // The builder returned by each AppendItem is stored back into hashCodeBuilder, and the
            // next call works from it.
            var hashCodeBuilder = CoreHashCode.New;

            // Each item goes in together with the comparer Equals uses for it, and in the same
            // order from 1 to 12.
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
            // Item12 is the last append, so the builder has seen all twelve items before the hash
            // is read.
            hashCodeBuilder = hashCodeBuilder.AppendItem(obj.Item12, _item12EqualityComparer);

            return hashCodeBuilder.GetHashCode();
        }
    }
}
