/*
 * Counting semaphore whose limit can be absent (null) or changed while in use. `_currentCount`
 * counts holders, and an auto-reset event is kept set whenever holders are below the limit, so
 * that a waiter can try again. Waiters register in `_pendingCount`, try TryEnter, and otherwise
 * block on or await the event and retry; a successful TryEnter moves them from pending to holders.
 * Disposal waits until there are neither holders nor pending waiters, pulsing the event to wake
 * blocked waiters. Release gives a slot back and signals the event when space opens.
 */
using System.Diagnostics;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models {

    internal sealed class CoreUnspecifiedSemaphoreSlim :
        CoreSemaphoreSlim {

        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _maxCount;
        private readonly CoreExclusiveLockSlim _lock;
        /// <summary>
        /// Auto-reset lets one waiter through per signal; each successful entry sets it again while
        /// slots remain, passing the wake-up on to the next waiter.
        /// </summary>
        private readonly AutoResetEvent _waitHandle;
        private int _currentCount;
        /// <summary>
        /// Changed with Interlocked, and in the finally blocks outside the lock, so it is volatile
        /// for the reads in SecureDispose.
        /// </summary>
        private volatile int _pendingCount;

        #endregion Fields

        #region Mode

        public override eCoreSemaphoreMode Mode => unchecked((eCoreSemaphoreMode)(-1));

        #endregion Mode

        #region MaxCount

        public override int? MaxCount {
            get {
                _lock.EnterLock();
                try {
                    return _maxCount;
                }
                finally {
                    _lock.ExitLock();
                }
            }
            set {
                if (value is not null) {
                    // A limit must be at least 1; null removes the limit.
                    if (value <= 0) {
                        throw new CoreArgumentValueTooLowException(nameof(value), value.Value, 1);
                    }
                }
                _lock.EnterLock();
                try {
                    if (_maxCount == value) {
                        return;
                    }
                    _maxCount = value;
                    // Raising the limit sets the event so a waiter can enter; lowering it below
                    // the current holders does not evict them but blocks new entries.
                    UpdateWaitHandleState();
                }
                finally {
                    _lock.ExitLock();
                }
            }
        }

        #endregion MaxCount

        #region Constructors

        internal CoreUnspecifiedSemaphoreSlim(ICoreLockFactory lockFactory)
            : base() {

            if (lockFactory is null) {
                throw new ArgumentNullException(nameof(lockFactory));
            }
            _lock = lockFactory.CreateExclusiveLock();
            // Starts set because there are no holders yet.
            _waitHandle = new AutoResetEvent(true);
            _maxCount = null;
            _currentCount = 0;
            _pendingCount = 0;
        }

        #endregion Constructors

        protected override void SecureDispose() {
            // Loops until every holder has released and every waiter has left, setting the event
            // each time so that blocked waiters wake and reach TryEnter's disposal check.
            while (true) {
                _lock.EnterLock();
                try {
                    if (_currentCount + _pendingCount == 0) {
                        break;
                    }
                    _waitHandle.Set();
                }
                finally {
                    _lock.ExitLock();
                }
                // Yields outside the lock so that holders and waiters can take it and make
                // progress.
                Thread.Yield();
            }
            _waitHandle.Dispose();
        }

        public override void Wait() {
            // An infinite wait can't time out; both flags are still turned into exceptions.
            var (retTimeout, retCancelled) = WaitInternal(Timeout.InfiniteTimeSpan, CancellationToken.None);
            if (retTimeout) {
                throw new TimeoutException();
            }
            if (retCancelled) {
                throw new OperationCanceledException();
            }
        }

        public override void Wait(CancellationToken cancellationToken) {
            var (retTimeout, retCancelled) = WaitInternal(Timeout.InfiniteTimeSpan, cancellationToken);
            if (retTimeout) {
                throw new TimeoutException();
            }
            if (retCancelled) {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        public override bool Wait(TimeSpan timeout) {
            var (retTimeout, retCancelled) = WaitInternal(timeout, CancellationToken.None);
            if (retCancelled) {
                throw new OperationCanceledException();
            }
            // Returns false on timeout and throws on cancellation.
            return !retTimeout;
        }

        public override bool Wait(TimeSpan timeout, CancellationToken cancellationToken) {
            var (retTimeout, retCancelled) = WaitInternal(timeout, cancellationToken);
            if (retCancelled) {
                throw new OperationCanceledException(cancellationToken);
            }
            return !retTimeout;
        }

        public override Task WaitAsync() {
            return WaitAsyncInternal(Timeout.InfiniteTimeSpan, CancellationToken.None);
        }

        public override Task WaitAsync(CancellationToken cancellationToken) {
            return WaitAsyncInternal(Timeout.InfiniteTimeSpan, cancellationToken);
        }

        public override Task<bool> WaitAsync(TimeSpan timeout) {
            return WaitAsyncInternal(timeout, CancellationToken.None);
        }

        public override Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken) {
            return WaitAsyncInternal(timeout, cancellationToken);
        }

        private (bool retTimeout, bool retCancelled) WaitInternal(TimeSpan timeout, CancellationToken cancellationToken) {
            _lock.EnterLock();
            try {
                ThrowExIfIsDisposedOrDisposing();
                // Registering before the first TryEnter means Dispose waits for this caller too.
                Interlocked.Increment(ref _pendingCount);
            }
            finally {
                _lock.ExitLock();
            }
            var decrementPendingCount = true;
            try {
                if (TryEnter()) {
                    decrementPendingCount = false;
                    return (false, false);
                }
                // The token's handle is added only when it can be cancelled, so index 1 always
                // means cancellation.
                var waitHandles = cancellationToken.CanBeCanceled
                    ? new WaitHandle[] { _waitHandle, cancellationToken.WaitHandle }
                    : new WaitHandle[] { _waitHandle };
                var stopwatch = Stopwatch.StartNew();
                do {
                    // A negative timeout waits without limit; otherwise only the time left is
                    // used, e.g. a 100 ms timeout with 30 ms spent waits 70 ms, so losing a race
                    // for the slot does not extend the total wait.
                    var i = timeout >= TimeSpan.Zero
                        ? WaitHandle.WaitAny(waitHandles, GetRemainingTimeout(timeout, stopwatch))
                        : WaitHandle.WaitAny(waitHandles);
                    if (i == 1) {
                        return (false, true);
                    }
                    if (i == WaitHandle.WaitTimeout) {
                        return (true, false);
                    }
                } while (!TryEnter());
                decrementPendingCount = false;
            }
            finally {
                // Leaving without entering, by timeout, cancellation or exception, removes the
                // registration; after success TryEnter has already removed it.
                if (decrementPendingCount) {
                    Interlocked.Decrement(ref _pendingCount);
                }
            }
            return (false, false);
        }

        /// <summary>
        /// The part of a timeout left after the time the stopwatch has measured, at least zero; a
        /// negative timeout, such as InfiniteTimeSpan, is returned as it is.
        /// </summary>
        private static TimeSpan GetRemainingTimeout(TimeSpan timeout, Stopwatch stopwatch) {
            if (timeout < TimeSpan.Zero) {
                return timeout;
            }
            var remaining = timeout - stopwatch.Elapsed;
            return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
        }

        private async Task<bool> WaitAsyncInternal(TimeSpan timeout, CancellationToken cancellationToken) {
            _lock.EnterLock();
            try {
                Interlocked.Increment(ref _pendingCount);
            }
            finally {
                _lock.ExitLock();
            }
            var decrementPendingCount = true;
            try {
                var stopwatch = Stopwatch.StartNew();
                while (!TryEnter()) {
                    // A false result from the helper ends the wait with false; an infinite timeout
                    // passes through GetRemainingTimeout unchanged.
                    if (!await _waitHandle.WaitOneAsync(cancellationToken, GetRemainingTimeout(timeout, stopwatch)).ConfigureAwait(false)) {
                        return false;
                    }
                }
                decrementPendingCount = false;
            }
            finally {
                if (decrementPendingCount) {
                    Interlocked.Decrement(ref _pendingCount);
                }
            }
            return true;
        }

        private bool TryEnter() {
            _lock.EnterLock();
            try {
                ThrowExIfIsDisposedOrDisposing();
                // For example, with limit 2 and 1 holder, the new count of 2 is within the limit
                // and the caller enters; with 2 holders, 3 exceeds it and the event is reset so
                // waiters block until Release.
                var tmp = _currentCount + 1;
                if (_maxCount is null || tmp <= _maxCount.Value) {
                    _currentCount = tmp;
                    UpdateWaitHandleState();
                    // The pending count is reduced in the same locked step that adds the holder,
                    // so Dispose never sees this caller as neither holder nor waiter.
                    Interlocked.Decrement(ref _pendingCount);
                    return true;
                }
                _waitHandle.Reset();
            }
            finally {
                _lock.ExitLock();
            }
            return false;
        }

        public override void Release() {
            _lock.EnterLock();
            try {
                var tmp = _currentCount - 1;
                // Releasing with no holders throws and leaves the count at zero.
                if (tmp < 0) {
                    throw new CoreInvalidOperationException(this, nameof(Release));
                }
                _currentCount = tmp;
                UpdateWaitHandleState();
            }
            finally {
                _lock.ExitLock();
            }
        }

        private void UpdateWaitHandleState() {
            // Must be called under the lock; it sets the event whenever a slot is free or no limit
            // applies.
            if (_maxCount is not null && _currentCount >= _maxCount.Value) {
                _waitHandle.Reset();
            }
            else {
                _waitHandle.Set();
            }
        }
    }
}
