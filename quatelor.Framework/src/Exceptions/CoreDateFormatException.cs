using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exception which is thrown when date cannot be parsed.
    /// </summary>
    /// <seealso cref="FormatException"/>
    public class CoreDateFormatException : FormatException
    {
        /// <summary>
        /// The text is formatted without a null check; a null text leaves an empty slot, and so
        /// does the format, which is not known here.
        /// </summary>
        private static string FormatMessage(string text)
        {
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.FailedToParseTextAsDate_Format, text, null);
        }

        /// <summary>
        ///     Gets the text which cause error.
        /// </summary>
        /// <value>
        ///     The text which cause error.
        /// </value>
        public string Text { get; }
 
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreDateFormatException"/>.
        /// </summary>
        /// <param name="text">
        ///     The text which cause error.
        /// </param>
        public CoreDateFormatException(string text)
            : base(FormatMessage(text))
        {
            // Kept unchanged so callers can inspect the exact input that failed.
            Text = text;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreDateFormatException"/>.
        /// </summary>
        /// <param name="text">
        ///     The text which cause error.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreDateFormatException(string text, Exception innerException)
            : base(FormatMessage(text), innerException)
        {
            Text = text;
        }
    }
}
