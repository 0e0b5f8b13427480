using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when collection is empty.
    /// </summary>
    /// <seealso cref="System.InvalidOperationException"/>
    public class CoreCollectionIsEmptyException : InvalidOperationException
    {
        /// <summary>
        /// Builds the message before the base constructor runs, so it must stay static. A null,
        /// empty or white-space name falls back to the generic text instead of formatting a blank
        /// name into the pattern.
        /// </summary>
        private static string FormatMessage(string collectionName)
        {
            // The check is IsNullOrWhiteSpace, not IsNullOrEmpty, so a name of "  " is treated
            // like no name at all and gets the generic message.
            return string.IsNullOrWhiteSpace(collectionName)
                ? CoreErrorMessages.CollectionIsEmpty
                : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CollectionIsEmpty_Format, collectionName);
        }

        /// <summary>
        ///     Gets the name of the collection.
        /// </summary>
        /// <value>
        ///     The name of the collection.
        /// </value>
        public string CollectionName { get; }
 
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsEmptyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        public CoreCollectionIsEmptyException(string collectionName)
            : base(FormatMessage(collectionName))
        {
            // The property keeps the name exactly as passed, so it can be null or white-space even
            // though the message then leaves it out.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsEmptyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionIsEmptyException(string collectionName, Exception innerException)
            : base(FormatMessage(collectionName), innerException)
        {
            // Same rule as the single-argument constructor: the stored name is not normalised,
            // only the message is.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsEmptyException"/>.
        /// </summary>
        public CoreCollectionIsEmptyException()
            : base(FormatMessage(null))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionIsEmptyException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionIsEmptyException(Exception innerException)
            : base(FormatMessage(null), innerException)
        {
        }
    }
}
