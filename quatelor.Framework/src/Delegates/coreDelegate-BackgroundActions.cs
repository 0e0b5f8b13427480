    using quatelor.Framework.Models;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    namespace quatelor.Framework.Delegates
    {
        #region Observer Delegates

        /// <summary>
        /// Represents the method that handles the completed notification of an observers.
        /// </summary>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverCompletedAsync(
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the completed notification of an observers.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverCompletedAsync<in TState>(
            TState state,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the completed notification of an observers.
        /// </summary>
        /// <param name="State">The state.</param>
        public delegate void procCoreObserverCompleted<in TState>(TState State);

        /// <summary>
        /// Represents the method that handles the error notification of an observer.
        /// </summary>
        /// <param name="error">The error.</param>
        public delegate void procCoreObserverError(Exception error);

        /// <summary>
        /// Represents the method that handles the error notification of an observers.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverErrorAsync(
            Exception error,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the error notification of an observers.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="error">The error.</param>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverErrorAsync<in TState>(
            TState state,
            Exception error,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the error notification of an observers.
        /// </summary>
        /// <param name="State">The state.</param>
        /// <param name="error">The error.</param>
        public delegate void procCoreObserverError<in TState>(TState State, Exception error);

        /// <summary>
        /// Represents the method that handles the next notification of an observer.
        /// </summary>
        /// <typeparam name="TValue">Type of next values.</typeparam>
        /// <param name="value">Next value.</param>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverNextAsync<in TValue>(
            TValue value,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the next event of an observers.
        /// </summary>
        /// <typeparam name="TState">Type of state value.</typeparam>
        /// <typeparam name="TValue">Type of next values.</typeparam>
        /// <param name="state">State object.</param>
        /// <param name="value">Next value.</param>
        /// <returns>Task value of this method.</returns>
        public delegate ValueTask procCoreObserverNextAsync<in TState, in TValue>(
            TState state,
            TValue value,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Represents the method that handles the next notification of an observer.
        /// </summary>
        /// <param name="value">The value of TValue.</param>
        public delegate void procCoreObserverNext<in TValue>(TValue value);

        /// <summary>
        /// Represents the method that handles the next notification of an observer.
        /// </summary>
        /// <param name="State">The state of Stat.</param>
        /// <param name="value">The value of TValue.</param>
        public delegate void procCoreObserverNext<in TState, in TValue>(TState State, TValue value);

        #endregion

        #region EventHandler Delegates

        /// <summary>
        /// Signature of an method to interrupt an event handler invocation process.
        /// </summary>
        /// <param name="eventInvocator">Event invocator object.</param>
        /// <param name="target">Target object to handle the event.</param>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event argument data object.</param>
        /// <param name="count">The index of the event handler to be invoked.</param>
        /// <returns>True, if the event handler invocation process is to be interrupted, otherwise False.</returns>
        public delegate bool procEventHandlerInterrupt(
            ICoreEventInvocator eventInvocator,
            object target,
            object sender,
            object e,
            int count
        );

        /// <summary>
        /// Signature of an method to interrupt an event handler invocation process of the specified event argument type.
        /// </summary>
        /// <param name="eventInvocator">Event invocator object.</param>
        /// <param name="target">Target object to handle the event.</param>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event argument data object.</param>
        /// <param name="count">The index of the event handler to be invoked.</param>
        /// <returns>True, if the event handler invocation process is to be interrupted, otherwise False.</returns>
        public delegate bool procEventHandlerInterruptEventSpecific<TEventArgs>(
            ICoreEventInvocatorEventSpecific<TEventArgs> eventInvocator,
            object target,
            object sender,
            TEventArgs e,
            int count
        );

        /// <summary>
        /// Signature of an method to interrupt an event handler invocation process of the specified target type.
        /// </summary>
        /// <param name="eventInvocator">Event invocator object.</param>
        /// <param name="target">Target object to handle the event.</param>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event argument data object.</param>
        /// <param name="count">The index of the event handler to be invoked.</param>
        /// <returns>True, if the event handler invocation process is to be interrupted, otherwise False.</returns>
        public delegate bool procEventHandlerInterruptTargetSpecific<TTarget>(
            ICoreEventInvocatorTargetSpecific<TTarget> eventInvocator,
            TTarget target,
            object sender,
            object e,
            int count
        );

        /// <summary>
        /// Signature of an method to interrupt an event handler invocation process.
        /// </summary>
        /// <param name="eventInvocator">Event invocator object.</param>
        /// <param name="target">Target object to handle the event.</param>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event argument data object.</param>
        /// <param name="count">The index of the event handler to be invoked.</param>
        /// <returns>True, if the event handler invocation process is to be interrupted, otherwise False.</returns>
        public delegate bool procEventHandlerInterrupt<TTarget, TEventArgs>(
            ICoreEventInvocator<TTarget, TEventArgs> eventInvocator,
            TTarget target,
            object sender,
            TEventArgs e, 
            int count
            );
        #endregion
    }
