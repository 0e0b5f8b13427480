using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when collection is too small.
    /// </summary>
    /// <seealso cref="System.InvalidOperationException"/>
    public class CoreCollectionTooSmallException : InvalidOperationException
    {
        /// <summary>
        /// Static because it runs before the base constructor. Blank names select the generic
        /// too-small text; any other name is formatted in.
        /// </summary>
        private static string FormatMessage(string collectionName)
        {
            // White-space counts as missing here as well, matching the other collection
            // exceptions.
            return string.IsNullOrWhiteSpace(collectionName)
                ? CoreErrorMessages.CollectionTooSmall
                : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CollectionTooSmall_Format, collectionName);
        }

        /// <summary>
        ///     Gets the name of the collection.
        /// </summary>
        /// <value>
        ///     The name of the collection.
        /// </value>
        public string CollectionName { get; }
 
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooSmallException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        public CoreCollectionTooSmallException(string collectionName)
            : base(FormatMessage(collectionName))
        {
            // The name is stored as given, even when the message omitted it.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooSmallException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionTooSmallException(string collectionName, Exception innerException)
            : base(FormatMessage(collectionName), innerException)
        {
            // Same storage rule as the single-argument constructor.
            CollectionName = collectionName;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooSmallException"/>.
        /// </summary>
        public CoreCollectionTooSmallException()
            : base(FormatMessage(null))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionTooSmallException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionTooSmallException(Exception innerException)
            : base(FormatMessage(null), innerException)
        {
        }
    }
}
