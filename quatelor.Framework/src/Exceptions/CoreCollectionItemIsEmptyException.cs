using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when collection item is empty.
    /// </summary>
    /// <seealso cref="System.ArgumentException"/>
    public class CoreCollectionItemIsEmptyException : ArgumentException
    {
        /// <summary>
        /// Three outcomes: no usable name gives the generic text; a name without an index uses the
        /// one-argument pattern; a name with an index uses the two-argument pattern.
        /// </summary>
        private static string FormatMessage(string collectionName, int? index)
        {
            // The index is ignored when the name is blank, so (null, 3) yields the generic message
            // even though Index is still 3.
            if (string.IsNullOrWhiteSpace(collectionName))
                return CoreErrorMessages.CollectionItemIsEmpty;

            // Format1 is chosen when index is null, and it still receives the null index as
            // argument {1}. Format1 therefore must not reference {1}, or the text would show an
            // empty slot.
            string pattern = index.HasValue
                ? CoreErrorMessages.CollectionItemIsEmpty_Format2
                : CoreErrorMessages.CollectionItemIsEmpty_Format1;

            // The boxed int? becomes either an int or null. For example, ("items", 2) fills the
            // two-argument pattern with "items" and 2.
            return string.Format(CultureInfo.CurrentCulture, pattern, collectionName, index);
        }

        /// <summary>
        ///     Gets the name of the collection.
        /// </summary>
        /// <value>
        ///     The name of the collection.
        /// </value>
        public string CollectionName { get; }

        /// <summary>
        ///     Gets the index of the item, may be <see langword="null"/>.
        /// </summary>
        /// <value>
        ///     The index of the item.
        /// </value>
        public int? Index { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionItemIsEmptyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="index">
        ///     The optional index of the item in the collection.
        /// </param>
        public CoreCollectionItemIsEmptyException(string collectionName, int? index)
            : base(FormatMessage(collectionName, index))
        {
            // The name is stored unchanged, including blank values that the message dropped.
            CollectionName = collectionName;
            // The index is kept even when the message left it out because the name was blank.
            Index = index;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionItemIsEmptyException"/>.
        /// </summary>
        /// <param name="collectionName">
        ///     The name of the collection.
        /// </param>
        /// <param name="index">
        ///     The optional index of the item in the collection.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionItemIsEmptyException(string collectionName, int? index, Exception innerException)
            : base(FormatMessage(collectionName, index), innerException)
        {
            // Same storage rule as the constructor without an inner exception.
            CollectionName = collectionName;
            Index = index;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionItemIsEmptyException"/>.
        /// </summary>
        public CoreCollectionItemIsEmptyException()
            : base(FormatMessage(null, null))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCollectionItemIsEmptyException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreCollectionItemIsEmptyException(Exception innerException)
            : base(FormatMessage(null, null), innerException)
        {
        }
    }
}
