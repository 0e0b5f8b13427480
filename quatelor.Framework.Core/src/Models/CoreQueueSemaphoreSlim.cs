/*
 * Gives the semaphore base a queue as its store of pending waiters, so the entry taken next is the
 * one added earliest. The base decides when entries are added, removed or taken.
 */
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Semaphore that lets its waiters in first come, first served.
    /// </summary>
    internal sealed class CoreQueueSemaphoreSlim : CoreSemaphoreSlimBase
    {
        private readonly CoreQueue<CoreSemaphoreSlimEntry> _pendingEntries;

        public override eCoreSemaphoreMode Mode => eCoreSemaphoreMode.FIFO;

        protected override int PendingEntryCount => _pendingEntries.Count;

        internal CoreQueueSemaphoreSlim(ICoreLockFactory lockFactory,
                                        eCoreTriState useSlim,
                                        eCoreTriState useShared)
          : base(lockFactory, useSlim, useShared)
        {
            _pendingEntries = new CoreQueue<CoreSemaphoreSlimEntry>();
        }

        protected override void AddPendingEntry(CoreSemaphoreSlimEntry entry) => _pendingEntries.Enqueue(entry);

        /// <summary>
        /// Removes one given entry from wherever it sits in the queue.
        /// </summary>
        protected override void RemovePendingEntry(CoreSemaphoreSlimEntry entry) => _pendingEntries.Remove(entry);

        /// <summary>
        /// Gives false when no waiter is pending.
        /// </summary>
        protected override bool TryGetNextPendingEntry([MaybeNullWhen(false)] out CoreSemaphoreSlimEntry entry) =>
            _pendingEntries.Dequeue(out entry);
    }
}
