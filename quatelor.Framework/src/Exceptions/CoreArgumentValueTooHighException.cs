using System;
using System.Globalization;

using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exceptions thrown
    ///     when argument is too high, that is, its value is higher
    ///     than given upper boundary value.
    /// </summary>
    /// <seealso cref="CoreArgumentOutOfRangeException"/>
    public class CoreArgumentValueTooHighException : CoreArgumentOutOfRangeException
    {
        /// <summary>
        /// Only the boundary reaches the message; the parameter name and actual value are kept in
        /// properties and are not part of the text.
        /// </summary>
        private static string FormatMessage(object upperBoundary)
        {
            // A null boundary is formatted as an empty slot, since the parameter is marked
            // CanBeNull; so is the range's lower end, which is not known here.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ValueTooHigh_Format, null, upperBoundary);
        }

        /// <summary>
        ///     Gets the boundary value that has been breached by the argument.
        /// </summary>
        /// <value>
        ///     The upper boundary value.
        /// </value>
        public object UpperBoundary { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentValueTooHighException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="upperBoundary">
        ///     The upper boundary value.
        /// </param>
        public CoreArgumentValueTooHighException([NotNull] string paramName, [CanBeNull] object actualValue, [CanBeNull] object upperBoundary)
            : base(paramName, actualValue, FormatMessage(upperBoundary))
        {
            // Kept as object so any comparable type can be reported. It may be null.
            UpperBoundary = upperBoundary;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentValueTooHighException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="upperBoundary">
        ///     The upper boundary value.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentValueTooHighException([NotNull] string paramName, [CanBeNull] object actualValue, [CanBeNull] object upperBoundary, [NotNull] Exception innerException)
            : base(paramName, actualValue, FormatMessage(upperBoundary), innerException)
        {
            // Same storage as the three-argument constructor.
            UpperBoundary = upperBoundary;
        }
    }
}
