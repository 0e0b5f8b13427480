using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when collection is too large.
    /// </summary>
    /// <seealso cref="System.InvalidOperationException"/>
    public class CoreCollectionTooLargeException : InvalidOperationException
    {
        /// <summary>
        /// Static because it runs before the base constructor. Blank names select the generic
        /// too-large text; any other name is formatted in.
        /// </summary>
        private static string FormatMessage(string collectionName)
        {
            // White-space counts as missing, so a name of " " gives the generic message.
            return string.IsNullOrWhiteSpace(collectionName)
                ? CoreErrorMessages.CollectionTooLarge
                : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CollectionTooLarge_Format, collectionName);
        }

        /// <summary>
        ///     Gets the name of the collection.
        /// </summary>
        /// <value>
        ///     The name of the collection.
        /// </value>
        public string CollectionName { get; }
 
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooLargeException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        public CoreCollectionTooLargeException(string collectionName)
            : base(FormatMessage(collectionName))
        {
            // The property keeps the caller's value verbatim, so it may be null or blank.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooLargeException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionTooLargeException(string collectionName, Exception innerException)
            : base(FormatMessage(collectionName), innerException)
        {
            // Same rule as above: only the message is normalised, not the stored name.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooLargeException"/>.
        /// </summary>
        public CoreCollectionTooLargeException()
            : base(FormatMessage(null))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooLargeException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionTooLargeException(Exception innerException)
            : base(FormatMessage(null), innerException)
        {
        }
    }
}
