using System;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class serves as a base for methods related to exceptions
    ///     thrown by arguments or parameters of methods.
    /// </summary>
    /// <seealso cref="ArgumentException"/>
    public abstract class CoreArgumentException : ArgumentException
    {
        /// <summary>
        ///     Gets the error message.
        /// </summary>
        /// <value>
        ///     The error message.
        /// </value>
        public override string Message { get; }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        /// <param name="message">
        ///     The error message.
        /// </param>
        protected CoreArgumentException(string paramName, string message)
            : base(message, paramName)
        {
            // Message is overridden with an auto-property, so the stored text is returned as is.
            // The base ArgumentException would otherwise append the parameter name to its message.
            Message = message;
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        /// <param name="message">
        ///     The error message.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        protected CoreArgumentException(string paramName, string message, Exception innerException)
            : base(message, paramName, innerException)
        {
            // Same override as the two-argument constructor: callers see exactly the text passed
            // in, without the parameter name appended.
            Message = message;
        }
    }
}
