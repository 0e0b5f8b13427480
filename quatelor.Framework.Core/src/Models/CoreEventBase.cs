/*
 * Abstract non-generic root of the event models, with notifications for when an event gains or
 * loses handlers and a Cleanup entry point. Derived types report the implementation kind, set
 * HasHandlers and call OnGotHandler or OnLostHandler. Cleanup calls RemoveDeadEventBindings only
 * for the Weak implementation.
 */
using System;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal abstract class CoreEventBase
        : ICoreEventBase
    {
        #region Events

        public event EventHandler GotHandler;

        public event EventHandler LostHandler;

        #endregion

        #region Properties

        public abstract eCoreEventImplementation EventImplementation { get; }

        public virtual bool IsThreadSafe => false;

        public bool HasHandlers { get; protected set; }

        #endregion

        #region Methods

        public void Cleanup()
        {
            // NOTE: Only implementations that work with event bindings do need cleanups; for all other
            //       implementations this method does nothing.
            if (EventImplementation == eCoreEventImplementation.Weak)
                RemoveDeadEventBindings();
        }

        protected virtual void OnGotHandler()
        {
            // Reading the delegate into a local means the call uses that one snapshot even if a
            // handler is removed in between; any exception from subscribers is swallowed, so it
            // never reaches the caller.
            if (GotHandler is not { } handlerDelegate)
                return;

            try
            {
                handlerDelegate(this, EventArgs.Empty);
            }
            catch { }
        }

        protected virtual void OnLostHandler()
        {
            if (LostHandler is not { } handlerDelegate)
                return;

            try
            {
                handlerDelegate(this, EventArgs.Empty);
            }
            catch { }
        }

        /// <summary>
        /// Called here only from Cleanup, and only when the implementation is Weak.
        /// </summary>
        protected abstract void RemoveDeadEventBindings();

        #endregion
    }
}
