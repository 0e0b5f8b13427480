using System;
using System.Globalization;

using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exceptions thrown
    ///     when argument is too low, that is, its value is lower
    ///     than given lower boundary value.
    /// </summary>
    /// <seealso cref="CoreArgumentOutOfRangeException"/>
    public class CoreArgumentValueTooLowException : CoreArgumentOutOfRangeException
    {
        /// <summary>
        /// Only the lower boundary is formatted; the parameter name and actual value are exposed
        /// through properties but do not appear in the text.
        /// </summary>
        private static string FormatMessage(object lowerBoundary)
        {
            // A null boundary gives an empty slot in the formatted text; so does the range's
            // upper end, which is not known here.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ValueTooLow_Format, lowerBoundary, null);
        }

        /// <summary>
        ///     Gets the boundary value that has been breached by the argument.
        /// </summary>
        /// <value>
        ///     The lower boundary value.
        /// </value>
        public object LowerBoundary { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentValueTooLowException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="lowerBoundary">
        ///     The lower boundary value.
        /// </param>
        public CoreArgumentValueTooLowException([NotNull] string paramName, [CanBeNull] object actualValue, [CanBeNull] object lowerBoundary)
            : base(paramName, actualValue, FormatMessage(lowerBoundary))
        {
            // Stored as object and may be null, matching the CanBeNull annotation.
            LowerBoundary = lowerBoundary;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreArgumentValueTooLowException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter.
        /// </param>
        /// <param name="actualValue">
        ///     The invalid value of the parameter or property.
        /// </param>
        /// <param name="lowerBoundary">
        ///     The lower boundary value.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentValueTooLowException([NotNull] string paramName, [CanBeNull] object actualValue, [CanBeNull] object lowerBoundary, [NotNull] Exception innerException)
            : base(paramName, actualValue, FormatMessage(lowerBoundary), innerException)
        {
            // Same storage as the constructor without an inner exception.
            LowerBoundary = lowerBoundary;
        }
    }
}
