using System;
using System.Globalization;

using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class is used to represent exceptions thrown
    ///     when test for empty string fails (that is, argument
    ///     is an empty string).
    /// </summary>
    /// <seealso cref="CoreArgumentException"/>
    public class CoreArgumentIsEmptyException : CoreArgumentException
    {
        /// <summary>
        /// The parameter name is formatted directly into the pattern. Because Message is returned
        /// verbatim by the base class, this is the only place the name reaches the text.
        /// </summary>
        private static string FormatMessage(string paramName)
        {
            // A null name is formatted as an empty slot; the NotNull annotation is the only guard
            // against it.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ArgumentIsEmpty_Format, paramName);
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsEmptyException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        public CoreArgumentIsEmptyException([NotNull] string paramName)
            : base(paramName, FormatMessage(paramName))
        {
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CoreArgumentIsEmptyException"/>.
        /// </summary>
        /// <param name="paramName">
        ///     The name of the parameter which caused this exception.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreArgumentIsEmptyException([NotNull] string paramName, [NotNull] Exception innerException)
            : base(paramName, FormatMessage(paramName), innerException)
        {
        }
    }
}
