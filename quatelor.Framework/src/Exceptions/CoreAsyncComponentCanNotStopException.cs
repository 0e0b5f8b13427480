using System;
using System.Globalization;

using quatelor.Framework.Enums;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents an exception which is thrown when service is in wrong state.
    /// </summary>
    /// <seealso cref="InvalidOperationException"/>
    public class CoreAsyncComponentCanNotStopException : InvalidOperationException
    {
        /// <summary>
        /// Held weakly so the exception does not extend the component's lifetime. Instance returns
        /// null once it has been collected.
        /// </summary>
        private readonly WeakReference _instance;

        private static string FormatMessage(object instance, eCoreAsyncComponentState currentState)
        {
            // The message captures the instance's text at construction, before the weak reference
            // can lose its target.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.AsyncComponentCanNotStop_Format, instance, currentState);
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
        ///     Creates a new instance of the <see cref="CoreAsyncComponentCanNotStopException"/>.
        /// </summary>
        /// <param name="instance">
        ///     The process instance.
        /// </param>
        /// <param name="currentState">
        ///     Current state of the monitored process.
        /// </param>
        public CoreAsyncComponentCanNotStopException(object instance, eCoreAsyncComponentState currentState) : base(FormatMessage(instance, currentState))
        {
            // A null instance is accepted and later reads back as null.
            _instance = new WeakReference(instance);
            CurrentState = currentState;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreAsyncComponentCanNotStopException"/>.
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
        public CoreAsyncComponentCanNotStopException(object instance, eCoreAsyncComponentState currentState, Exception innerException) : base(FormatMessage(instance, currentState), innerException)
        {
            _instance = new WeakReference(instance);
            // Same weak-reference rule as the other constructor.
            CurrentState = currentState;
        }
    }
}
