using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Parameterless relay: calls made while it is suspended are merged into one run of the action
    /// when the outermost Resume comes.
    /// </summary>
    internal sealed class CoreActionRelay
        : ICoreActionRelay
    {
        private readonly Action _action;
        private readonly Action<Exception>? _exceptionHandler;
        private readonly CoreExclusiveLockSlim _lockObject;
        private int _suspendCounter;
        /// <summary>
        /// Set by Invoke while suspended; the outermost Resume runs the action once for all of them.
        /// </summary>
        private bool _isPending;

        public Boolean IsSuspended => _suspendCounter != 0;

        internal CoreActionRelay(ICoreLockFactory lockFactory, Action action, Action<Exception>? exceptionHandler)
        {
            _action = action;
            _exceptionHandler = exceptionHandler;
            _lockObject = lockFactory.CreateExclusiveLock();
        }

        public void Suspend()
        {
            _lockObject.EnterLock();
            try
            {
                _suspendCounter++;
            }
            finally
            {
                _lockObject.ExitLock();
            }
        }

        public void Resume() => Resume(false);

        /// <summary>
        /// With invoke set, the action runs on the outermost Resume even when nothing was invoked
        /// while suspended.
        /// </summary>
        public void Resume(bool invoke)
        {
            _lockObject.EnterLock();
            try
            {
                if (_suspendCounter == 0)
                    throw new CoreCallResumeWithoutSuspendException(this, nameof(Suspend), nameof(Resume));

                _isPending |= invoke;
                if (--_suspendCounter != 0 || !_isPending)
                    return;

                _isPending = false;
            }
            finally
            {
                _lockObject.ExitLock();
            }

            Run();
        }

        public void Invoke()
        {
            _lockObject.EnterLock();
            try
            {
                if (_suspendCounter != 0)
                {
                    _isPending = true;
                    return;
                }
            }
            finally
            {
                _lockObject.ExitLock();
            }

            Run();
        }

        /// <summary>
        /// Runs outside the lock; exceptions go to the handler, and a throwing handler is ignored.
        /// </summary>
        private void Run()
        {
            try
            {
                _action();
            }
            catch (Exception exception)
            {
                if (_exceptionHandler is null)
                    return;
                try
                {
                    _exceptionHandler(exception);
                }
                catch { }
            }
        }
    }
}
