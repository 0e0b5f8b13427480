using JetBrains.Annotations;
using System;
using System.Text.RegularExpressions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreVersionExtensions.
    /// </summary>
    [PublicAPI]
    public static class CoreVersionExtensions
    {
        /// <summary>
        /// Converts the specified object to a shortened <see cref="string"/> representation.
        /// </summary>
        /// <remarks>
        /// Example: 1.0.0 > 1.0
        /// </remarks>
        /// <param name="value">The value.</param>
        /// <returns><see cref="string"/> instance.</returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="value"/> is equal to <see langword="null"/>.
        /// </exception>
        public static string ToShortString(this Version value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return ToShortVersion(value.ToString());
        }

        internal static string ToShortVersion(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Remove all trailing components that consist only of zeros, each prefixed with a dot (.)
            var shortVersion = Regex.Replace(value, @"(\.0+)+$", string.Empty);

            // If the version does not contain any dot, add it and include 0 as the minor version
            if (shortVersion.IndexOf('.', StringComparison.Ordinal) == -1)
            {
                shortVersion += ".0";
            }

            return shortVersion;
        }
    }
}
