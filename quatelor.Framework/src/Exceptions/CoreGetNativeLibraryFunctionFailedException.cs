using System;
using System.Globalization;

using quatelor.Framework.Enums;
using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the <see cref="CoreInteropException"/> which is thrown when native function can not be loaded.
    /// </summary>
    /// <seealso cref="CoreInteropException"/>
    public class CoreGetNativeLibraryFunctionFailedException : CoreInteropException
    {
        /// <summary>
        /// Reuses the base class's error-code formatting, so the hex or decimal choice follows the
        /// same default rule.
        /// </summary>
        private static string FormatMessage(int errorCode, string fileName, string functionName, eCoreTriState formatAsHex)
        {
            // The placeholders are, in order, the function name, the file name and the formatted
            // code.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.NativeLibraryFunctionNotFound_Format, functionName, fileName, FormatErrorCode(errorCode, formatAsHex));
        }

        /// <summary>
        /// Gets the name of the native library containing the function.
        /// </summary>
        /// <value>
        /// The name of the native library containing the function.
        /// </value>
        public string FileName { get; }

        /// <summary>
        /// Gets the name of the function causing this exception.
        /// </summary>
        /// <value>
        /// The name of the function causing this exception.
        /// </value>
        public string FunctionName { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGetNativeLibraryFunctionFailedException"/>.
        /// </summary>
        public CoreGetNativeLibraryFunctionFailedException(int errorCode, [NotNull] string fileName, [NotNull] string functionName, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
            : base(errorCode, FormatMessage(errorCode, fileName, functionName, formatAsHex))
        {
            // Kept separately because the message does not expose the name as a distinct value.
            FileName = fileName;
            FunctionName = functionName;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGetNativeLibraryFunctionFailedException"/>.
        /// </summary>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public CoreGetNativeLibraryFunctionFailedException(int errorCode, [NotNull] string fileName, [NotNull] string functionName, [NotNull] Exception innerException, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
            : base(errorCode, FormatMessage(errorCode, fileName, functionName, formatAsHex), innerException)
        {
            FileName = fileName;
            // Stored as well for programmatic access; the message alone does not expose it.
            FunctionName = functionName;
        }
    }
}
