/*
 * Represents one waiter of the semaphore and settles which of three parties finishes it: the
 * semaphore's worker, a timeout on the owner's timeout handle, or a cancellation token. Its state
 * moves from Invalid to Initialized when queued, then to Handled through a compare-exchange that
 * only one party can win, and finally to Disposed. Subclasses supply what continuing, failing,
 * timing out and being cancelled mean for the waiter.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace quatelor.Framework.Models
{
    internal abstract class CoreSemaphoreSlimEntry : IDisposable
    {
        private enum eState
        {
            Invalid = 0,
            Initialized = 1,
            Handled = 2,
            Disposed = -1
        }

        private readonly CoreSemaphoreSlimBase _owner;

        private RegisteredWaitHandle? _registeredWaitHandle;

        private CancellationTokenRegistration? _cancellationTokenRegistration;

        /// <summary>
        /// Holds an eState value as an int so Interlocked can operate on it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private volatile int _state;



        #region Internal Methods

        internal abstract void OnContinue();

        internal abstract void OnError(Exception exception);

        protected abstract void OnTimedOut();

        protected abstract void OnCancelled();

        /// <summary>
        /// A false timedOut means the handle was signalled rather than the wait expiring, which is
        /// ignored. The entry leaves the pending collection before the subclass is told, and
        /// exceptions here are swallowed on the thread-pool thread.
        /// </summary>
        private static void OnTimedOut(object? state, bool timedOut)
        {
            var entry = (CoreSemaphoreSlimEntry)state!;
            if (!timedOut || !entry.TrySetHandled())
            {
                return;
            }

            try
            {
                entry._owner.RemoveEntry(entry);
                entry.OnTimedOut();
                entry.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as the timeout path; it can run synchronously inside Register when the
        /// token is already cancelled.
        /// </summary>
        private static void OnCancelled(object? state)
        {
            var entry = (CoreSemaphoreSlimEntry)state!;
            if (!entry.TrySetHandled())
            {
                return;
            }

            try
            {
                entry._owner.RemoveEntry(entry);
                entry.OnCancelled();
                entry.Dispose();
            }
            catch
            {
            }
        }

        internal bool TrySetInitialized()
        {
            return (CompareExchangeState(eState.Initialized, eState.Invalid) == eState.Invalid);
        }

        /// <summary>
        /// Nothing is registered if the entry was handled or disposed before binding. Each
        /// registration is checked afterwards because the entry can be handled and disposed before
        /// the field is assigned; Dispose then saw a null field, so the registration is released
        /// here. A negative timeout such as Timeout.InfiniteTimeSpan, -1 ms, registers no timer.
        /// </summary>
        internal void Bind(TimeSpan timeout, CancellationToken cancellationToken)
        {
            if (State != eState.Initialized)
            {
                return;
            }

            _cancellationTokenRegistration = cancellationToken.CanBeCanceled
                                           ? RegisterCancellationTokenHandler(cancellationToken)
                                           : null;

            if (State == eState.Disposed)
            {
                _cancellationTokenRegistration?.Dispose();
                return;
            }

            _registeredWaitHandle = (timeout >= TimeSpan.Zero) ? RegisterWaitForSingleObject(timeout) : null;

            if (State == eState.Disposed)
            {
                _registeredWaitHandle?.Unregister(null);
            }
        }

        [ExcludeFromCodeCoverage]
        internal bool TrySetHandled()
        {
            var result = CompareExchangeState(eState.Handled, eState.Initialized);
            if (result == eState.Initialized)
            {
                return true;
            }

            if (result != eState.Invalid)
            {
                return false;
            }

            var spinWait = new SpinWait();
            do
            {
                spinWait.SpinOnce();

                result = CompareExchangeState(eState.Handled, eState.Initialized);
                if (result == eState.Initialized)
                {
                    return true;
                }
            }
            while (result == eState.Invalid);

            return false;
        }

        private eState CompareExchangeState(eState value, eState comparand)
        {
            return (eState)Interlocked.CompareExchange(ref _state, (int)value, (int)comparand);
        }

        private RegisteredWaitHandle RegisterWaitForSingleObject(TimeSpan timeout)
        {
            // The timeout is truncated to whole milliseconds, and the registration fires at most
            // once.
            var timeoutInMilliseconds = (int)timeout.TotalMilliseconds;
            return ThreadPool.RegisterWaitForSingleObject(_owner.TimeoutWaitHandle, OnTimedOut, this, timeoutInMilliseconds, true);
        }

        private CancellationTokenRegistration RegisterCancellationTokenHandler(CancellationToken cancellationToken)
        {
            return cancellationToken.Register(OnCancelled, this);
        }

        #endregion

        #region Override Methods

        protected CoreSemaphoreSlimEntry(CoreSemaphoreSlimBase owner)
        {
            _owner = owner;
            _state = (int)eState.Invalid;
        }

        /// <summary>
        /// Marks the entry Disposed before releasing its timer and token registration, so a Bind
        /// still running sees the state and releases what it registers itself.
        /// </summary>
        public virtual void Dispose()
        {
            State = eState.Disposed;
            _registeredWaitHandle?.Unregister(null);
            _cancellationTokenRegistration?.Dispose();

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Read and written only under the owner's lock; true while the entry sits in the pending
        /// collection.
        /// </summary>
        internal bool IsPending { get; set; }

        #endregion

        #region Private Properties

        private eState State
        {
            [ExcludeFromCodeCoverage]
            get => (eState)_state;
            set => Interlocked.Exchange(ref _state, (int)value);
        }

        #endregion
    }
}
