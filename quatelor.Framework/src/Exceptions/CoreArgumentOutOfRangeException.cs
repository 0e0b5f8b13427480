using System;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exceptions thrown
    ///     when argument is out of appropriate range.
    /// </summary>
    /// <seealso cref="ArgumentOutOfRangeException"/>
    public class CoreArgumentOutOfRangeException : ArgumentOutOfRangeException
    {
        /// <summary>
        ///     Gets the name of the parameter that causes this exception.
        /// </summary>
        /// <value>
        ///     The name of the parameter that causes this exception.
        /// </value>
        public override string ParamName { get; }

        /// <summary>
        ///     Gets the actual value of the argument.
        /// </summary>
        /// <value>
        ///     The actual value of the argument.
        /// </value>
        public override object ActualValue { get; }


        /// <summary>
        ///     Gets the error message.
        /// </summary>
        /// <value>
        ///     The error message.
        /// </value>
        public override string Message { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentOutOfRangeException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        public CoreArgumentOutOfRangeException([NotNull] string paramName, [CanBeNull] object actualValue)
            : this(paramName, actualValue, Resources.CoreErrorMessages.ArgumentOutOfRange)
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentOutOfRangeException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentOutOfRangeException([NotNull] string paramName, [CanBeNull] object actualValue, [NotNull] Exception innerException)
            : this(paramName, actualValue, Resources.CoreErrorMessages.ArgumentOutOfRange, innerException)
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentOutOfRangeException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="message">
        ///     The detailed error message.
        /// </param>
        protected CoreArgumentOutOfRangeException([NotNull] string paramName, [CanBeNull] object actualValue, [NotNull] string message)
            : base(message, (Exception)null)
        {
            // The base constructor used here leaves ParamName and ActualValue empty, so the
            // overrides carry them.
            ParamName = paramName;
            // A null actual value is allowed and is stored as is.
            ActualValue = actualValue;
            // Stored so Message returns this exact text. The base ArgumentOutOfRangeException
            // would add the parameter name and actual value to it.
            Message = message;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentOutOfRangeException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="message">
        ///     The error message.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        protected CoreArgumentOutOfRangeException([NotNull] string paramName, [CanBeNull] object actualValue, [NotNull] string message, [NotNull] Exception innerException)
            :base(message, innerException)
        {
            // This path passes the inner exception to the base, and again the overrides carry the
            // name.
            ParamName = paramName;
            ActualValue = actualValue;
            // The overridden Message keeps the text exactly as given, as in the other protected
            // constructor.
            Message = message;
        }
    }
}
