using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown on invalid cast operation.
    /// </summary>
    /// <seealso cref="Exception"/>
    public class CoreInvalidCastException : Exception
    {
        /// <summary>
        /// Both types are required; a null for either throws ArgumentNullException during
        /// construction.
        /// </summary>
        private static string FormatMessage(Type sourceType, Type targetType)
        {
            if (sourceType == null)
                throw new ArgumentNullException(nameof(sourceType));
            // Checked after sourceType, so when both are null the reported parameter is
            // sourceType.
            if (targetType == null)
                throw new ArgumentNullException(nameof(targetType));

            // Source comes first and target second, matching the order of the pattern arguments.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.InvalidCast_Format, CorePrettierNameHelper.ToPrettierString(sourceType), CorePrettierNameHelper.ToPrettierString(targetType));
        }

        /// <summary>
        /// Gets the type being converted.
        /// </summary>
        /// <value>The type being converted.</value>
        public Type SourceType { get; }

        /// <summary>
        /// Gets the type being converted to.
        /// </summary>
        /// <value>The type being converted to.</value>
        public Type TargetType { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInvalidCastException"/>.
        /// </summary>
        /// <param name="sourceType">The type being converted.</param>
        /// <param name="targetType">The type being converted to.</param>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public CoreInvalidCastException([NotNull] Type sourceType, [NotNull] Type targetType, [NotNull] Exception innerException)
            : base(FormatMessage(sourceType, targetType), innerException)
        {
            SourceType = sourceType;
            TargetType = targetType;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInvalidCastException"/>.
        /// </summary>
        /// <param name="sourceType">The type being converted.</param>
        /// <param name="targetType">The type being converted to.</param>
        public CoreInvalidCastException([NotNull] Type sourceType, [NotNull] Type targetType)
            : base(FormatMessage(sourceType, targetType))
        {
            SourceType = sourceType;
            TargetType = targetType;
        }
    }
}
