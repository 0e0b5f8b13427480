/*
 * Gives the semaphore last-in, first-out admission by keeping pending entries on a stack, so the
 * most recent waiter is admitted first when a slot frees up.
 */
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    internal sealed class CoreStackSemaphoreSlim : CoreSemaphoreSlimBase
    {
        private readonly CoreStack<CoreSemaphoreSlimEntry> _pendingEntries;

        #region Override Properties

        public override eCoreSemaphoreMode Mode => eCoreSemaphoreMode.LIFO;

        #endregion

        #region Internal Methods

        internal CoreStackSemaphoreSlim(ICoreLockFactory lockFactory,
                                        eCoreTriState useSlim,
                                        eCoreTriState useShared)
          : base(lockFactory, useSlim, useShared)
        {
            _pendingEntries = new CoreStack<CoreSemaphoreSlimEntry>();
        }
        #endregion

        #region Override Methods

        protected override void AddPendingEntry(CoreSemaphoreSlimEntry entry)
        {
            _pendingEntries.Push(entry);
        }

        /// <summary>
        /// Takes an entry from anywhere in the stack, for waiters that time out or are cancelled
        /// while still queued.
        /// </summary>
        protected override void RemovePendingEntry(CoreSemaphoreSlimEntry entry)
        {
            _pendingEntries.Remove(entry);
        }

        protected override bool TryGetNextPendingEntry([MaybeNullWhen(false)] out CoreSemaphoreSlimEntry entry)
        {
            return _pendingEntries.Pop(out entry);
        }
        #endregion

        #region Override Properties

        /// <summary>
        /// Counts only entries still queued; SecureDispose adds it to the held-slot count to decide
        /// when disposal may finish.
        /// </summary>
        protected override int PendingEntryCount => _pendingEntries.Count;

        #endregion
    }
}
