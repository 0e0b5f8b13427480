/*
 * Lets any number of callers block or await on a settable, resettable signal while renting a real
 * wait handle only when someone actually blocks. Each Wait or WaitAsync overload calls
 * AcquireWaitHandle, waits on the returned handle outside the lock, then calls ReleaseWaitHandle
 * in a finally block. Set and Reset change the _isSet flag and forward to the rented handle only
 * when the usage counter is above zero. One exclusive lock guards the rented handle, the counter,
 * the flag and the pinned handle. AcquireWaitHandle, ReleaseWaitHandle, Set and Reset throw once
 * disposal has begun.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// A lazily pooled wait handle. An underlying handle is rented from the pool only while at
    /// least one waiter is using it, and it is recycled when the last waiter leaves.
    /// </summary>
    internal sealed class CoreSharedWaitHandle<TWaitHandle> : CoreWaitHandle
         where TWaitHandle : CoreWaitHandle
    {
        /// <summary>
        /// Guards every read and write of the fields below, except the unlocked fast-path read of
        /// _fixedWaitHandle in the WaitHandle getter.
        /// </summary>
        private readonly CoreExclusiveLockSlim _lock;
        private readonly ICoreInstancePoolDisposable<TWaitHandle> _sharedWaitHandlePool;

        private TWaitHandle? _waitHandle;
        /// <summary>
        /// Counts the callers currently inside a Wait overload, plus one once WaitHandle has been
        /// read. A value above zero means _waitHandle holds a rented handle.
        /// </summary>
        private int _waitHandleUsingCounter;
        /// <summary>
        /// The logical signal state, kept even while no handle is rented, so a Set made with no
        /// waiters is not lost.
        /// </summary>
        private bool _isSet;

        /// <summary>
        /// Once assigned, this is the same object as _waitHandle and is never cleared, which is why
        /// the getter can read it without the lock.
        /// </summary>
        private TWaitHandle? _fixedWaitHandle;


        #region Override Properties

        /// <summary>
        /// Reading WaitHandle pins the rented handle for the lifetime of this object. The extra
        /// count is never released, so the handle is not recycled.
        /// </summary>
        public override WaitHandle WaitHandle
        {
            get
            {
                if (_fixedWaitHandle is not null)
                {
                    return _fixedWaitHandle.WaitHandle;
                }

                _lock.EnterLock();
                try
                {
                    // The tuple raises the usage count and rents the handle in a single
                    // expression. Item2 is the rented handle.
                    _fixedWaitHandle ??= (
                            _waitHandleUsingCounter++,
                            _waitHandle ??= _sharedWaitHandlePool.GetInstance()
                        ).Item2;
                    // A Set made while nobody waited only changed the flag, so the newly pinned
                    // handle is set here to match it, and outside code waiting on it does not
                    // block.
                    if (_isSet)
                    {
                        _fixedWaitHandle.Set();
                    }
                }
                finally
                {
                    _lock.ExitLock();
                }

                return _fixedWaitHandle.WaitHandle;
            }
        }

        #endregion

        #region Internal Methods

        internal CoreSharedWaitHandle(ICoreLockFactory lockFactory, ICoreInstancePoolDisposable<TWaitHandle> sharedWaitHandlePool) : base()
        {
            _lock = lockFactory.CreateExclusiveLock();
            _sharedWaitHandlePool = sharedWaitHandlePool;

            _waitHandle = null;
            _waitHandleUsingCounter = 0;
            _isSet = false;

            _fixedWaitHandle = null;
        }

        /// <summary>
        /// If the object is dropped without being disposed, the finalizer still runs disposal so
        /// that a rented handle goes back to the pool. Exceptions are swallowed because one
        /// escaping a finalizer ends the process.
        /// </summary>
        ~CoreSharedWaitHandle()
        {
            try
            {
                TryDispose();
            }
            catch { }
        }

        /// <summary>
        /// Disposal returns any rented handle and clears the counter and the flag. A pinned handle
        /// is skipped by RecycleWaitHandle and is disposed directly instead, when it is a
        /// CoreDisposable.
        /// </summary>
        protected override void SecureDispose()
        {
            _lock.EnterLock();
            try
            {
                RecycleWaitHandle();

                _waitHandleUsingCounter = 0;
                _isSet = false;

                (_fixedWaitHandle as CoreDisposable)?.TryDispose();
            }
            finally
            {
                _lock.ExitLock();
            }
        }

        /// <summary>
        /// All concurrent waiters share one handle. With three waiters and the flag clear, the
        /// first call rents the handle, the counter goes 1, 2, 3, and the other two calls reuse the
        /// same handle.
        /// </summary>
        private CoreWaitHandle? AcquireWaitHandle()
        {
            _lock.EnterLock();
            try
            {
                ThrowExIfIsDisposedOrDisposing();

                // When already set, no handle is rented, and the callers return at once as if the
                // wait had succeeded.
                if (_isSet)
                {
                    return null;
                }

                _waitHandleUsingCounter++;
                return _waitHandle ??= _sharedWaitHandlePool.GetInstance();
            }
            finally
            {
                _lock.ExitLock();
            }
        }

        /// <summary>
        /// Example: after Set wakes a single waiter, its release drops the counter from 1 to 0 and
        /// the handle is recycled. A later Wait then finds _isSet true and returns without renting.
        /// </summary>
        private void ReleaseWaitHandle()
        {
            _lock.EnterLock();
            try
            {
                ThrowExIfIsDisposedOrDisposing();

                // When the last waiter leaves, the handle goes back to the pool, so an idle
                // instance holds no kernel object.
                if (--_waitHandleUsingCounter == 0)
                {
                    RecycleWaitHandle();
                }
            }
            finally
            {
                _lock.ExitLock();
            }
        }

        public override void Set()
        {
            _lock.EnterLock();
            try
            {
                ThrowExIfIsDisposedOrDisposing();

                if (_isSet)
                {
                    return;
                }

                _isSet = true;
                // With no current waiters, only the flag is recorded. A later waiter sees _isSet
                // and does not block.
                if (_waitHandleUsingCounter == 0)
                {
                    return;
                }

                // A positive counter should mean a handle is rented, so a null handle here breaks
                // that rule and is reported instead of dereferenced.
                if(_waitHandle is null)
                {
                    throw new CoreInvalidOperationException(this, nameof(Set));
                }
                _waitHandle.Set();
            }
            finally
            {
                _lock.ExitLock();
            }
        }

        public override void Reset()
        {
            _lock.EnterLock();
            try
            {
                ThrowExIfIsDisposedOrDisposing();

                if (!_isSet)
                {
                    return;
                }

                _isSet = false;
                // Reset mirrors Set: with no waiters only the flag changes, otherwise the rented
                // handle is reset too.
                if (_waitHandleUsingCounter == 0)
                {
                    return;
                }

                if (_waitHandle is null)
                {
                    throw new CoreInvalidOperationException(this, nameof(Reset));
                }
                _waitHandle.Reset();
            }
            finally
            {
                _lock.ExitLock();
            }
        }

        /// <summary>
        /// Callers already hold the lock. The field is cleared before the handle is recycled, so
        /// the next AcquireWaitHandle rents a fresh one from the pool.
        /// </summary>
        private void RecycleWaitHandle()
        {
            // A pinned handle is never returned to the pool, because outside code may still hold
            // it.
            if (_fixedWaitHandle is not null)
            {
                return;
            }

            var waitHandle = _waitHandle;
            if(waitHandle is null)
            {
                return;
            }

            _waitHandle = null;
            _sharedWaitHandlePool.Recycle(waitHandle);
        }

        public override void Wait()
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return;
            }

            // The wait runs outside the lock so that Set and Reset can take it meanwhile. The
            // finally block drops the counter even when the wait throws, for example on
            // cancellation.
            try
            {
                waitHandle.Wait();
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override void Wait(CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return;
            }

            try
            {
                waitHandle.Wait(cancellationToken);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override bool Wait(TimeSpan timeout)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                // Timed overloads report an already-set signal as a successful wait by returning
                // true without touching the pool.
                return true;
            }

            try
            {
                return waitHandle.Wait(timeout);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override bool Wait(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return waitHandle.Wait(timeout, cancellationToken);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override bool Wait(int timeoutInMilliseconds)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return waitHandle.Wait(timeoutInMilliseconds);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override bool Wait(int timeoutInMilliseconds, CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return waitHandle.Wait(timeoutInMilliseconds, cancellationToken);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task WaitAsync()
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return;
            }

            // The release runs only after the await finishes, so the waiter stays counted and the
            // handle stays rented for the whole asynchronous wait. ConfigureAwait(false) lets that
            // release run on any thread.
            try
            {
                await waitHandle.WaitAsync().ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task WaitAsync(CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return;
            }

            try
            {
                await waitHandle.WaitAsync(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task<bool> WaitAsync(TimeSpan timeout)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return await waitHandle.WaitAsync(timeout).ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return await waitHandle.WaitAsync(timeout, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task<bool> WaitAsync(int timeoutInMilliseconds)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return await waitHandle.WaitAsync(timeoutInMilliseconds).ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }

        public override async Task<bool> WaitAsync(int timeoutInMilliseconds, CancellationToken cancellationToken)
        {
            var waitHandle = AcquireWaitHandle();
            if (waitHandle is null)
            {
                return true;
            }

            try
            {
                return await waitHandle.WaitAsync(timeoutInMilliseconds, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                ReleaseWaitHandle();
            }
        }
        #endregion
    }
}
