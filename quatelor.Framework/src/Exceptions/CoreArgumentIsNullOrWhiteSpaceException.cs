using System;
using System.Globalization;

using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class is used to represent exceptions thrown
    ///     when test for null or white-space string fails (that is,
    ///     argument is <see langword="null"/> or white-space string).
    /// </summary>
    /// <seealso cref="CoreArgumentException"/>
    public class CoreArgumentIsNullOrWhiteSpaceException : CoreArgumentException
    {
        /// <summary>
        /// As with the other argument exceptions, the pattern is the only place the parameter name
        /// appears in the text.
        /// </summary>
        private static string FormatMessage(string paramName)
        {
            // A null name leaves the slot empty; only the NotNull annotation discourages it.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ArgumentIsNullOrWhiteSpace_Format, paramName);
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsNullOrWhiteSpaceException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        public CoreArgumentIsNullOrWhiteSpaceException([NotNull] string paramName)
            : base(paramName, FormatMessage(paramName))
        {
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsNullOrWhiteSpaceException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentIsNullOrWhiteSpaceException([NotNull] string paramName, [NotNull] Exception innerException)
            : base(paramName, FormatMessage(paramName), innerException)
        {
        }
    }
}
