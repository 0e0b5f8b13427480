/*
 * Implements a counting semaphore in which every waiter becomes an entry in a pending collection
 * whose order a subclass decides. A single thread-pool worker admits entries while the number of
 * held slots stays below MaxCount, or admits all of them when MaxCount is null. Waits, Release,
 * the MaxCount setter and disposal each change shared state under one exclusive lock and then call
 * BeginProcessPendingEntries, which queues the worker only if none is running. An entry can also
 * end by timeout or cancellation, racing the worker through the entry's handled state; the worker
 * gives back the slot it reserved for an entry it lost. While disposing, remaining entries are
 * failed with a disposing exception instead of admitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models
{
    internal abstract class CoreSemaphoreSlimBase : CoreSemaphoreSlim
    {
        /// <summary>
        /// Created once in the static constructor and reused for every thread-pool queue of the
        /// worker.
        /// </summary>
        private static readonly WaitCallback _processPendingEntries;

        /// <summary>
        /// Guards _maxCount, _currentCount, _isProcessingPendingEntries, the pending collection and
        /// each entry's IsPending flag.
        /// </summary>
        private readonly CoreExclusiveLockSlim _lock;
        /// <summary>
        /// This and _useShared are only handed to each synchronous entry when it creates its wait
        /// handle.
        /// </summary>
        private readonly eCoreTriState _useSlim;
        private readonly eCoreTriState _useShared;

        /// <summary>
        /// Null means no limit, so the worker admits every pending entry.
        /// </summary>
        private int? _maxCount;
        /// <summary>
        /// Number of admitted waiters that have not released yet. The worker raises it on admission
        /// and Release lowers it. The worker also lowers it again for an admitted entry that had
        /// already timed out or been cancelled.
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// Set from the moment a worker is queued until that worker decides, under the lock, that
        /// nothing more can be admitted; this keeps at most one worker running per semaphore.
        /// </summary>
        private bool _isProcessingPendingEntries;

        #region Public Properties

        public override int? MaxCount
        {
            get => _maxCount;
            // A new limit only affects later admissions. Lowering it below _currentCount revokes
            // no held slot; the worker just admits nothing until Release calls bring the count
            // under it. Raising or clearing it kicks the worker so waiters that now fit are
            // admitted.
            set
            {
                if (value.HasValue && (value <= 0))
                {
                    throw new CoreArgumentValueTooLowException(nameof(value), value, 1);
                }

                _lock.EnterLock();
                try
                {
                    // An unchanged value returns before the worker is kicked.
                    if (_maxCount == value)
                    {
                        return;
                    }

                    _maxCount = value;
                }
                finally
                {
                    _lock.ExitLock();
                }

                BeginProcessPendingEntries(this);
            }
        }

        #endregion

        #region Internal Properties

        internal ICoreLockFactory LockFactory { get; }

        /// <summary>
        /// This class never sets it, so thread-pool waits registered on it end only by timing out;
        /// entries use it purely as their timeout timer.
        /// </summary>
        internal WaitHandle TimeoutWaitHandle { get; }

        #endregion

        #region Template Properties

        /// <summary>
        /// Read by SecureDispose, under the lock, to see whether any waiter is still queued.
        /// </summary>
        protected abstract int PendingEntryCount { get; }

        #endregion

        #region Static Constructors

        static CoreSemaphoreSlimBase()
        {
            _processPendingEntries = ProcessPendingEntries;
        }

        #endregion

        #region Constructors

        protected CoreSemaphoreSlimBase(ICoreLockFactory lockFactory,
                                        eCoreTriState useSlim,
                                        eCoreTriState useShared)
        {
            if (lockFactory is null)
            {
                throw new ArgumentNullException(nameof(lockFactory));
            }

            _lock = lockFactory.CreateExclusiveLock();

            _useSlim = useSlim;
            _useShared = useShared;

            _maxCount = null;
            _currentCount = 0;
            LockFactory = lockFactory;
            TimeoutWaitHandle = new ManualResetEvent(false);
        }

        #endregion

        #region Template Methods

        /// <summary>
        /// Subclasses choose admission order here; these three methods are only called while _lock
        /// is held.
        /// </summary>
        protected abstract void AddPendingEntry(CoreSemaphoreSlimEntry entry);

        protected abstract void RemovePendingEntry(CoreSemaphoreSlimEntry entry);

        protected abstract bool TryGetNextPendingEntry([MaybeNullWhen(false)] out CoreSemaphoreSlimEntry entry);

        #endregion

        #region Private Methods

        /// <summary>
        /// Queues the worker only if the flag was clear. If a worker is running, it will see the
        /// new state on its next pass: it clears the flag in the same critical section in which it
        /// decides to stop, so no wake-up is lost.
        /// </summary>
        private static void BeginProcessPendingEntries(CoreSemaphoreSlimBase instance)
        {
            instance._lock.EnterLock();
            try
            {
                if (instance._isProcessingPendingEntries)
                {
                    return;
                }

                instance._isProcessingPendingEntries = true;
            }
            finally
            {
                instance._lock.ExitLock();
            }

            try
            {
                ThreadPool.QueueUserWorkItem(_processPendingEntries, instance);
            }
            catch
            {
                // If queuing fails, the flag is cleared so a later call can try again.
                instance._isProcessingPendingEntries = false;
                throw;
            }
        }

        /// <summary>
        /// Each pass takes the lock, settles the previous entry, and stops at the limit or when
        /// nothing is queued. Otherwise it pops the next entry and reserves a slot, then claims the
        /// entry outside the lock. Example with MaxCount 2, count 1 and three waiters: the first
        /// popped entry raises the count to 2 and continues. The next pass stops at the limit,
        /// leaving two waiting until a Release.
        /// </summary>
        private static void ProcessPendingEntries(object? state)
        {
            var instance = (CoreSemaphoreSlimBase)state!;
            try
            {
                CoreSemaphoreSlimEntry? entry = null;
                var isDisposedOrDisposing = false;
                while (true)
                {
                    instance._lock.EnterLock();
                    try
                    {
                        // entry is still non-null only when the previous pass lost TrySetHandled
                        // to a timeout or cancellation, so its reserved slot is given back; the
                        // previous pass's disposing flag tells whether a slot was reserved at all.
                        if (entry is not null && !isDisposedOrDisposing)
                        {
                            instance._currentCount--;
                        }

                        isDisposedOrDisposing = instance.IsDisposedOrDisposing();
                        // While disposing, the limit is ignored so every queued entry is drained
                        // and failed. Clearing the flag inside this lock is what lets the next
                        // BeginProcessPendingEntries queue a fresh worker.
                        if ((!isDisposedOrDisposing && instance._maxCount.HasValue && (instance._currentCount >= instance._maxCount.Value)) || !instance.TryGetNextPendingEntry(out entry))
                        {
                            instance._isProcessingPendingEntries = false;
                            return;
                        }

                        // Cleared under the lock so a concurrent RemoveEntry from a timeout or
                        // cancellation does not try to remove an entry already popped.
                        entry!.IsPending = false;
                        if (!isDisposedOrDisposing)
                        {
                            instance._currentCount++;
                        }
                    }
                    finally
                    {
                        instance._lock.ExitLock();
                    }

                    // Only the party that moves the entry to Handled acts on it; losing leaves
                    // entry set for the rollback at the top of the loop.
                    if (entry.TrySetHandled())
                    {
                        // Exceptions from an entry's callbacks are swallowed so one waiter cannot
                        // stop the worker; thread interruption and abort are rethrown.
                        try
                        {
                            if (isDisposedOrDisposing)
                            {
                                entry.OnError(new CoreObjectDisposingException(instance));
                            }
                            else
                            {
                                entry.OnContinue();
                            }
                        }
                        catch (ThreadInterruptedException)
                        {
                            throw;
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch { }

                        entry.Dispose();
                        // Reset so the next pass does not give back the slot this admitted entry
                        // now holds.
                        entry = null;
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                instance._isProcessingPendingEntries = false;
                throw;
            }
            catch (ThreadAbortException)
            {
                instance._isProcessingPendingEntries = false;
                throw;
            }
            catch
            {
                // Any other failure ends the worker quietly, with the flag cleared so a later call
                // can restart it.
                instance._isProcessingPendingEntries = false;
            }
        }

        #endregion

        #region Template Core Disposable Methods

        /// <summary>
        /// Keeps kicking the worker until no slot is held and nothing is queued. Queued entries are
        /// drained by the worker, but held slots only go away through Release, so this returns only
        /// after every admitted waiter has released. The timeout handle is disposed after that
        /// point.
        /// </summary>
        protected override void SecureDispose()
        {
            while (true)
            {
                _lock.EnterLock();
                try
                {
                    if (_currentCount + PendingEntryCount == 0)
                    {
                        break;
                    }
                }
                finally
                {
                    _lock.ExitLock();
                }

                BeginProcessPendingEntries(this);
            }

            TimeoutWaitHandle.Dispose();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The blocking overloads all run WaitInternal and check its outcome in the same order: an
        /// error raised during disposal first, then timeout, then cancellation.
        /// </summary>
        public sealed override void Wait()
        {
            var (timedOut, cancelled, exception) = WaitInternal(Timeout.InfiniteTimeSpan, CancellationToken.None);

            if (exception is not null)
            {
                throw exception;
            }

            if (timedOut)
            {
                throw new TimeoutException();
            }

            if (cancelled)
            {
                throw new OperationCanceledException();
            }
        }

        public sealed override void Wait(CancellationToken cancellationToken)
        {
            var (timedOut, cancelled, exception) = WaitInternal(Timeout.InfiniteTimeSpan, cancellationToken);

            if (exception is not null)
            {
                throw exception;
            }

            if (timedOut)
            {
                throw new TimeoutException();
            }

            if (cancelled)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// With a timeout, expiry returns false instead of throwing, while cancellation still
        /// throws.
        /// </summary>
        public sealed override bool Wait(TimeSpan timeout)
        {
            var (timedOut, cancelled, exception) = WaitInternal(timeout, CancellationToken.None);

            if (exception is not null)
            {
                throw exception;
            }

            if (cancelled)
            {
                throw new OperationCanceledException();
            }

            return !timedOut;
        }

        public sealed override bool Wait(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var (timedOut, cancelled, exception) = WaitInternal(timeout, cancellationToken);

            if (exception is not null)
            {
                throw exception;
            }

            if (cancelled)
            {
                throw new OperationCanceledException(cancellationToken);
            }

            return !timedOut;
        }

        /// <summary>
        /// Asynchronous overloads return the entry's task; the non-generic ones return that
        /// Task&lt;bool&gt; typed as Task.
        /// </summary>
        public sealed override Task WaitAsync()
        {
            return WaitAsyncInternal(Timeout.InfiniteTimeSpan, CancellationToken.None);
        }

        public sealed override Task WaitAsync(CancellationToken cancellationToken)
        {
            return WaitAsyncInternal(Timeout.InfiniteTimeSpan, cancellationToken);
        }

        public sealed override Task<bool> WaitAsync(TimeSpan timeout)
        {
            return WaitAsyncInternal(timeout, CancellationToken.None);
        }

        public sealed override Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            return WaitAsyncInternal(timeout, cancellationToken);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Blocks the calling thread on the entry's own wait handle until the worker, a timeout, a
        /// cancellation or disposal sets it.
        /// </summary>
        private (bool timedOut, bool cancelled, Exception? exception) WaitInternal(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var entry = new CoreSemaphoreSlimSyncEntry(this, _useSlim, _useShared);
            AddEntry(entry, timeout, cancellationToken);
            return entry.Wait();
        }

        private Task<bool> WaitAsyncInternal(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var entry = new CoreSemaphoreSlimAsyncEntry(this);
            AddEntry(entry, timeout, cancellationToken);
            return entry.Task;
        }

        /// <summary>
        /// A Release with no held slot throws instead of letting the count go negative: with count
        /// 0, newCount is -1 and the count stays 0. Otherwise the freed slot is offered to the next
        /// waiter by kicking the worker.
        /// </summary>
        public override void Release()
        {
            _lock.EnterLock();
            try
            {
                var newCount = _currentCount - 1;
                if (newCount < 0)
                {
                    throw new CoreInvalidOperationException(this, nameof(Release));
                }

                _currentCount = newCount;
            }
            finally
            {
                _lock.ExitLock();
            }

            BeginProcessPendingEntries(this);
        }

        /// <summary>
        /// Queuing and the move to Initialized happen under one lock hold, so the worker never pops
        /// an entry that cannot yet be claimed. Bind runs outside the lock and may find the entry
        /// already handled, in which case it registers nothing.
        /// </summary>
        private void AddEntry(CoreSemaphoreSlimEntry entry, TimeSpan timeout, CancellationToken cancellationToken)
        {
            _lock.EnterLock();
            try
            {
                AddPendingEntry(entry);
                entry.IsPending = true;
                entry.TrySetInitialized();
            }
            finally
            {
                _lock.ExitLock();
            }

            entry.Bind(timeout, cancellationToken);
            BeginProcessPendingEntries(this);
        }

        /// <summary>
        /// Called by the timeout and cancellation handlers; the IsPending check skips an entry the
        /// worker has already popped.
        /// </summary>
        internal void RemoveEntry(CoreSemaphoreSlimEntry entry)
        {
            _lock.EnterLock();
            try
            {
                if (!entry.IsPending)
                {
                    return;
                }

                entry.IsPending = false;
                RemovePendingEntry(entry);
            }
            finally
            {
                _lock.ExitLock();
            }
        }
        #endregion
    }
}
