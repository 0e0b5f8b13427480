/*
 * Priority stack whose set of allowed priorities is fixed at construction. The constructor sorts
 * and de-duplicates the given priorities with the supplied comparer into an array.
 * TryGetNextHigherPriority binary-searches that array for the first priority after a given one.
 * ComparePriority uses the same comparer, so stored order and comparisons agree.
 */
namespace quatelor.Framework.Collections
{
    #region Using Directives

    using quatelor.Framework.Components;
    using quatelor.Framework.Enums;
    using quatelor.Framework.Models;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    #endregion Using Directives

    public sealed class CoreFixedComparerBasedPrioritizedStack<TPriority, TItem> : CorePrioritizedStack<TPriority, TItem>
    {
        #region Fields

        private readonly IComparer<TPriority> _priorityComparer;
        private readonly TPriority[] _priorities;

        #endregion Fields

        public override TPriority DefaultPriority { get; }

        public CoreFixedComparerBasedPrioritizedStack(eCoreTriState autoClear, Int32? initialCapacityPerPriority, TPriority defaultPriority, IEnumerable<TPriority> priorities, IComparer<TPriority> priorityComparer, IEqualityComparer<TItem>? itemEqualityComparer, ICoreInstancePoolFactory instancePoolFactory, ICoreSuspendableRelayFactory suspendableRelayFactory)
            : base(autoClear, initialCapacityPerPriority, itemEqualityComparer, instancePoolFactory, suspendableRelayFactory)
        {
            if (priorities is null)
            {
                throw new ArgumentNullException(nameof(priorities));
            }

            if (priorityComparer is null)
            {
                throw new ArgumentNullException(nameof(priorityComparer));
            }

            // DefaultPriority is kept as passed and need not appear among the listed priorities.
            DefaultPriority = defaultPriority;
            _priorityComparer = priorityComparer;
            // Comparer-equal duplicates collapse to one entry and the rest come out ascending, so
            // {3, 2, 4, 2} gives [2, 3, 4]; a false result from Add only means a duplicate was
            // dropped.
            SortedSet<TPriority> sortedSet = new(priorityComparer);
            foreach (TPriority priority in priorities)
            {
                _ = sortedSet.Add(priority)!;
            }
            _priorities = sortedSet.ToArray();
        }

        protected override Int32 ComparePriority(TPriority x, TPriority y)
            => _priorityComparer.Compare(x, y);

        /// <summary>
        /// Example with [2, 4]: value 3 is absent, BinarySearch returns ~1, complemented to 1, so 4
        /// is returned. Value 4 is found at 1 and moves to 2, which equals the length, so false.
        /// Value 1 becomes 0 and yields 2.
        /// </summary>
        protected override Boolean TryGetNextHigherPriority(TPriority value, [MaybeNullWhen(false)] out TPriority higherPriority)
        {
            Int32 index = Array.BinarySearch(_priorities, value, _priorityComparer);
            if (index < 0)
            {
                index = ~index;
            }
            else
            {
                index++;
            }

            if (index == _priorities.Length)
            {
                higherPriority = default!;
                return false;
            }

            higherPriority = _priorities[index];
            return true;
        }
    }
}
