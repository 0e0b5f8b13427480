/*
 * Specializes the prioritized collection base for first in, first out storage. The base decides
 * which per-priority, per-generation collection an item goes to or comes from, and calls the hooks
 * here. This class supplies CoreQueue as that collection, appends items on put, and appends one
 * queue to another when groups merge. The public Enqueue and Dequeue members only forward to Put
 * and Take, so ordering across priorities is decided in the base.
 */
namespace quatelor.Framework.Models
{
    //
    // Namespaces
    //
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;
    using quatelor.Framework.Components;
    using quatelor.Framework.Enums;

    //
    // Classes (by alphabet)
    //

    /// <summary>
    /// Prioritized queue: one queue per priority and generation, read from the highest priority
    /// and, within a priority, from the oldest group; IncrementGeneration moves waiting groups up.
    /// </summary>
    public abstract class CorePrioritizedQueue<TPriority
        , TItem> : CorePrioritizedCollectionBase<TPriority, TItem, CoreQueue<TItem>>, ICorePrioritizedQueue<TPriority, TItem>
    {
        protected CorePrioritizedQueue(eCoreTriState autoClear
            , int? initialCapacityPerPriority
            , IEqualityComparer<TItem> itemEqualityComparer
            , ICoreInstancePoolFactory instancePoolFactory
            , ICoreSuspendableRelayFactory suspendableRelayFactory)
            : base(autoClear, initialCapacityPerPriority, itemEqualityComparer, instancePoolFactory, suspendableRelayFactory)
        {
        }

        /// <summary>
        /// Every group queue is made with the capacity, auto-clear setting and comparer that the
        /// base passes in.
        /// </summary>
        protected override CoreQueue<TItem> CreateCollection(int? capacity
            , eCoreTriState autoClear
            , IEqualityComparer<TItem> equalityComparer) => new CoreQueue<TItem>(capacity, autoClear, equalityComparer);

        protected override void PutItem(CoreQueue<TItem> collection
            , TItem item) => collection.Enqueue(item);

        protected override void PutItems(CoreQueue<TItem> collection
            , IEnumerable<TItem> items) => collection.Enqueue(items);

        protected override (CoreQueue<TItem> Merged, CoreQueue<TItem> Emptied) Merge(CoreQueue<TItem> target
            , CoreQueue<TItem> moved)
        {
            // The moved items are younger than those already in the target group, so they line up
            // behind them.
            target.Enqueue(moved);
            // Clearing after the copy leaves the emptied queue without items, so no item is held
            // by two groups.
            moved.Clear();

            // The target comes back as the merged queue and the cleared one as the emptied queue,
            // in that tuple order.
            return (target, moved);
        }

        public void Enqueue(TPriority key
            , TItem item) => this.Put(key, item);
        /// <summary>
        /// Overloads without a key leave the choice of priority to the base's Put.
        /// </summary>
        public void Enqueue(TItem item) => this.Put(item);
        public void Enqueue(TPriority key
            , IEnumerable<TItem> items) => this.Put(key, items);
        public void Enqueue(IEnumerable<TItem> items) => this.Put(items);
        public ValueTask EnqueueAsync(TPriority key
            , IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken) => this.PutAsync(key, items, cancellationToken);
        public ValueTask EnqueueAsync(IAsyncEnumerable<TItem> items
            , CancellationToken cancellationToken) => this.PutAsync(items, cancellationToken);
        public bool Dequeue([MaybeNullWhen(false)] out TItem item
            , [MaybeNullWhen(false)] out TPriority key) => this.Take(out item, out key);
        public TItem Dequeue(out TPriority key) => this.Take(out key);
        public bool Dequeue([MaybeNullWhen(false)] out TItem item) => this.Take(out item);
        public TItem Dequeue() => this.Take();
    }
}
