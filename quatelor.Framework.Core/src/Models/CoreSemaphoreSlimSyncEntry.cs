/*
 * Lets a blocked thread wait for its semaphore entry: each outcome callback records its result and
 * sets a per-entry wait handle, and Wait returns the recorded flags once that handle is set.
 */
using System;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    internal sealed class CoreSemaphoreSlimSyncEntry : CoreSemaphoreSlimEntry
    {
        private readonly CoreWaitHandle _waitHandle;

        private bool _timedOut;
        private bool _cancelled;
        private Exception? _exception;

        #region Internal Methods

        internal CoreSemaphoreSlimSyncEntry(CoreSemaphoreSlimBase owner, eCoreTriState useSlim, eCoreTriState useShared)
          : base(owner)
        {
            _waitHandle = owner.LockFactory.CreateWaitHandle(null, false, useSlim, useShared);
            _timedOut = false;
            _cancelled = false;
        }

        /// <summary>
        /// Each callback writes its flag before setting the handle, so the tuple reflects whichever
        /// outcome released the wait.
        /// </summary>
        internal (bool timedOut, bool cancelled, Exception? exception) Wait()
        {
            _waitHandle.Wait();
            return (_timedOut, _cancelled, _exception);
        }

        internal override void OnContinue()
        {
            _waitHandle.Set();
        }

        internal override void OnError(Exception exception)
        {
            _exception = exception;
            _waitHandle.Set();
        }

        protected override void OnTimedOut()
        {
            _timedOut = true;
            _waitHandle.Set();
        }

        protected override void OnCancelled()
        {
            _cancelled = true;
            _waitHandle.Set();
        }
        #endregion

        #region Template Methods

        /// <summary>
        /// Setting the handle here releases the waiting thread even when the entry is disposed
        /// without an outcome callback.
        /// </summary>
        public override void Dispose()
        {
            _waitHandle.Set();
            base.Dispose();
        }

        #endregion
    }
}
