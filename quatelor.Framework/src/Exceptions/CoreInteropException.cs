using System;
using System.Globalization;

using quatelor.Framework.Resources;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when native function call fails.
    /// </summary>
    /// <seealso cref="Exception"/>
    public class CoreInteropException : Exception
    {
        /// <summary>
        /// This is the default setting whether <see cref="ErrorCode"/> is formatted in hexadecimal format.
        /// </summary>
        public const bool DefaultFormatAsHex = true;

        /// <summary>
        /// Static because it runs before the base constructor, which needs the finished text.
        /// </summary>
        private static string FormatMessage(int errorCode, eCoreTriState formatAsHex)
        {
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.Interop_Format, FormatErrorCode(errorCode, formatAsHex));
        }

        /// <summary>
        /// UseDefault defers to DefaultFormatAsHex, so hex is the default. For example, -2147024894
        /// becomes "0x80070002"; in decimal it becomes "-2,147,024,894" in the invariant style,
        /// with separators set by the current culture.
        /// </summary>
        protected static string FormatErrorCode(int errorCode, eCoreTriState formatAsHex)
        {
            // X8 pads to 8 digits and shows negative ints as their two's-complement bits, so -1
            // prints as "0xFFFFFFFF".
            if (formatAsHex.ToBoolean(DefaultFormatAsHex))
                return string.Format("0x{0:X8}", errorCode);
            else
                return string.Format("{0:N0}", errorCode);
        }

        /// <summary>
        /// Gets the error code returned by native function.
        /// </summary>
        /// <value>
        /// The error code returned by native function.
        /// </value>
        public int ErrorCode { get; }

        /// <summary>
        /// Initializes new instance of the <see cref="CoreInteropException"/> class with error code.
        /// </summary>
        /// <param name="formatAsHex">
        /// Optional format configuration setting whether error code value shall be convert to
        /// string in hexadecimal format (<see langword="true"/>) or in decimal format (<see langword="false"/>).
        /// </param>
        /// <param name="errorCode">
        /// Error code returned by native function.
        /// </param>
        public CoreInteropException(int errorCode, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
            : base(FormatMessage(errorCode, formatAsHex))
        {
            // ErrorCode is kept as the raw int, whatever format the message used.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="CoreInteropException"/> class with error code and inner exception.
        /// </summary>
        /// <param name="formatAsHex">
        /// Optional format configuration setting whether error code value shall be convert to
        /// string in hexadecimal format (<see langword="true"/>) or in decimal format (<see langword="false"/>).
        /// </param>
        /// <param name="errorCode">
        /// Error code returned by native function.
        /// </param>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public CoreInteropException(int errorCode, Exception innerException, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
            : base(FormatMessage(errorCode, formatAsHex), innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInteropException"/>.
        /// </summary>
        /// <param name="errorCode">
        /// Error code returned by native function.
        /// </param>
        /// <param name="message">
        ///     The error message.
        /// </param>
        protected CoreInteropException(int errorCode, [NotNull] string message)
            : base(message)
        {
            // Used by derived types that build their own text; the code is not formatted here.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInteropException"/>.
        /// </summary>
        /// <param name="errorCode">
        /// Error code returned by native function.
        /// </param>
        /// <param name="message">
        ///     The error message.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        protected CoreInteropException(int errorCode, [NotNull] string message, [NotNull] Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
