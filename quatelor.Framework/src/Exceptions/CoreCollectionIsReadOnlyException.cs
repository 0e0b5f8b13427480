using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when collection is read-only.
    /// </summary>
    /// <seealso cref="System.InvalidOperationException"/>
    public class CoreCollectionIsReadOnlyException : InvalidOperationException
    {
        /// <summary>
        /// Runs before the base constructor, so it must stay static. A null, empty or white-space
        /// name selects the generic read-only message; any other name is formatted into the
        /// pattern.
        /// </summary>
        private static string FormatMessage(string collectionName)
        {
            // White-space names count as missing, so "  " produces the same message as null.
            return string.IsNullOrWhiteSpace(collectionName)
                ? CoreErrorMessages.CollectionIsReadOnly
                : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CollectionIsReadOnly_Format, collectionName);
        }

        /// <summary>
        ///     Gets the name of the collection.
        /// </summary>
        /// <value>
        ///     The name of the collection.
        /// </value>
        public string CollectionName { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsReadOnlyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        public CoreCollectionIsReadOnlyException(string collectionName)
            : base(FormatMessage(collectionName))
        {
            // The raw name is kept even when the message ignored it, so callers may see a null or
            // blank CollectionName.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsReadOnlyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionIsReadOnlyException(string collectionName, Exception innerException)
            : base(FormatMessage(collectionName), innerException)
        {
            // As in the other constructor, only the message depends on whether the name is blank;
            // the property always holds the argument.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsReadOnlyException"/>.
        /// </summary>
        public CoreCollectionIsReadOnlyException()
            : base(FormatMessage(null))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsReadOnlyException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionIsReadOnlyException(Exception innerException)
            : base(FormatMessage(null), innerException)
        {
        }
    }
}
