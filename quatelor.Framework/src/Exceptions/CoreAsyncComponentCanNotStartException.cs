using System;
using System.Globalization;

using quatelor.Framework.Enums;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents an exception which is thrown when service is in wrong state.
    /// </summary>
    /// <seealso cref="System.InvalidOperationException"/>
    public class CoreAsyncComponentCanNotStartException : InvalidOperationException
    {
        /// <summary>
        /// A weak reference, so a thrown or cached exception does not keep the component alive.
        /// Instance can become null after collection.
        /// </summary>
        private readonly WeakReference _instance;

        private static string FormatMessage(object instance, eCoreAsyncComponentState currentState)
        {
            // The instance is formatted while still strongly held, so the message always reflects
            // it even if it is later collected.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.AsyncComponentCanNotStart_Format, instance, currentState);
        }

        /// <summary>
        ///     Gets associated component.
        /// </summary>
        /// <value>
        ///     The associated component.
        /// </value>
        public object Instance => _instance.Target;

        /// <summary>
        ///     Gets current state of the service.
        /// </summary>
        /// <value>
        ///     The current state.
        /// </value>
        public eCoreAsyncComponentState CurrentState { get; }
 
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreAsyncComponentCanNotStartException"/>.
        /// </summary>
        /// <param name="instance">
        ///     The process instance.
        /// </param>
        /// <param name="currentState">
        ///     Current state of the monitored process.
        /// </param>
        public CoreAsyncComponentCanNotStartException(object instance, eCoreAsyncComponentState currentState) : base(FormatMessage(instance, currentState))
        {
            // new WeakReference(null) is allowed, so a null instance simply yields a null Instance
            // later.
            _instance = new WeakReference(instance);
            CurrentState = currentState;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreAsyncComponentCanNotStartException"/>.
        /// </summary>
        /// <param name="instance">
        ///     The process instance.
        /// </param>
        /// <param name="currentState">
        ///     Current state of the monitored process.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreAsyncComponentCanNotStartException(object instance, eCoreAsyncComponentState currentState, Exception innerException) : base(FormatMessage(instance, currentState), innerException)
        {
            _instance = new WeakReference(instance);
            // Same weak-reference rule as the two-argument constructor.
            CurrentState = currentState;
        }
    }
}
