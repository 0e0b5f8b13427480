using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using quatelor.Framework.Exceptions;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Helpers
{
    /// <summary>
    ///     Provides helper methods for tuple support
    /// </summary>
    [PublicAPI]
    public static class CoreTupleHelper
    {
        /// <summary>
        ///     Retrieves type information on the given item types.
        /// </summary>
        /// <param name="itemTypes">An array of item types.</param>
        /// <returns>The type information as a tuple that contains the item count as the first, the item types next and the array of type info objects as the third member.</returns>
        public static (int ItemCount, IReadOnlyList<Type> ItemTypes, IReadOnlyList<TypeInfo> ItemTypeInfos)
            GetTypeInformation(params Type[] itemTypes)
        {
            // A null array is rejected here. An empty array passes and yields a count of 0 with
            // two empty lists.
            if (itemTypes == null)
            {
                throw new ArgumentNullException(nameof(itemTypes));
            }

            var itemCount = itemTypes.Length;

            var array = new TypeInfo[itemCount];

            for (var i = 0; i < itemCount; i++)
            {
                // A null entry at any position aborts the whole call with
                // CoreArgumentIsNullOrEmptyException naming itemTypes. No partial result is
                // returned.
                array[i] = (itemTypes[i] ?? throw new CoreArgumentIsNullOrEmptyException(nameof(itemTypes)))
                    .GetTypeInfo();
            }

            // ReadOnlyCollection wraps the caller's array rather than copying it, so later writes
            // to itemTypes show through the returned type list. The TypeInfo list is built from a
            // fresh array and does not change.
            return (itemCount, new ReadOnlyCollection<Type>(itemTypes), new ReadOnlyCollection<TypeInfo>(array));
        }
    }
}
