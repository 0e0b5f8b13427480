/*
 * Decides whether two tuple objects hold equal values, comparing each of the eleven items with its
 * own comparer, and derives a hash code from those same items. The constructor fixes one comparer
 * per item and substitutes the default comparer for any null argument. Equals and GetHashCode then
 * read those fields in item order 1 to 11. Equals accepts null tuples, but GetHashCode throws on
 * one.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models {
    /// <summary>
    /// TTuple must be a reference type that exposes Item1 to Item11 through ICoreTuple. The base
    /// class declares the Equals and GetHashCode that are overridden below.
    /// </summary>
    public sealed class CoreTupleReferenceEqualityComparer<TTuple, TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> : CoreTupleReferenceEqualityComparer<TTuple> where TTuple : class, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> {
        /// <summary>
        /// Field N holds the comparer for ItemN. All of them are readonly and are set only in the
        /// constructor.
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


        /// <summary>
        /// Any argument may be null. For example, null for item4EqualityComparer makes item 4 use
        /// EqualityComparer&lt;TItem4&gt;.Default, while the other items keep the comparers that
        /// were passed.
        /// </summary>
        public CoreTupleReferenceEqualityComparer(IEqualityComparer<TItem1> item1EqualityComparer, IEqualityComparer<TItem2> item2EqualityComparer, IEqualityComparer<TItem3> item3EqualityComparer, IEqualityComparer<TItem4> item4EqualityComparer, IEqualityComparer<TItem5> item5EqualityComparer, IEqualityComparer<TItem6> item6EqualityComparer, IEqualityComparer<TItem7> item7EqualityComparer, IEqualityComparer<TItem8> item8EqualityComparer, IEqualityComparer<TItem9> item9EqualityComparer, IEqualityComparer<TItem10> item10EqualityComparer, IEqualityComparer<TItem11> item11EqualityComparer) {
            // After the ?? fallback no field is null, so the methods below call the comparers
            // without checks.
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
        }

        public override bool Equals(TTuple x, TTuple y) {
            // Both null gives true, and x null with y set gives false.
            if (x is null) {
                return y is null;
            }

            // x is non-null here, so a null y means unequal. Past this point both tuples are
            // dereferenced.
            if (y is null) {
                return false;
            }

            // The && chain stops at the first mismatch. If Item3 differs, comparers 1 to 3 run and
            // comparers 4 to 11 are never called.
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
                   _item11EqualityComparer.Equals(x.Item11, y.Item11);
        }

        public override int GetHashCode(TTuple obj) {
            // Unlike Equals, this method rejects a null tuple with an ArgumentNullException that
            // names obj.
            if (obj is null) {
                throw new ArgumentNullException(nameof(obj));
            }

            // Each AppendItem result is assigned back, so every step continues from the builder
            // that the previous call returned.
            var hashCodeBuilder = CoreHashCode.New;

            // Items are appended in the same order that Equals compares them, each with the
            // comparer Equals uses for it.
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

            return hashCodeBuilder.GetHashCode();
        }
    }
}
