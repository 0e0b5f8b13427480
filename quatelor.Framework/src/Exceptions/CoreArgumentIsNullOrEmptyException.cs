using System;
using System.Globalization;

using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class is used to represent exceptions thrown
    ///     when test for null or empty string fails (that is,
    ///     argument is <see langword="null"/> or empty string).
    /// </summary>
    /// <seealso cref="CoreArgumentException"/>
    public class CoreArgumentIsNullOrEmptyException : CoreArgumentException
    {
        /// <summary>
        /// The name appears in the message only through this pattern, since the base class keeps
        /// Message verbatim.
        /// </summary>
        private static string FormatMessage(string paramName)
        {
            // Nothing checks for null here; a null paramName simply leaves the slot empty.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ArgumentIsNullOrEmpty_Format, paramName);
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsNullOrEmptyException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        public CoreArgumentIsNullOrEmptyException([NotNull] string paramName)
            : base(paramName, FormatMessage(paramName))
        {
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsNullOrEmptyException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentIsNullOrEmptyException([NotNull] string paramName, [NotNull] Exception innerException)
            : base(paramName, FormatMessage(paramName), innerException)
        {
        }
    }
}
