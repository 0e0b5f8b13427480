/*
 * Builds predicates that test a Type against expected types, returning a single-type pattern, a
 * multi-type pattern or null. The collection overload drops nulls and duplicates, then removes
 * redundant types, and passes a lone survivor to the single-type overload.
 */
namespace quatelor.Framework.Models
{
    using Exceptions;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    internal abstract class CoreEventHandlerTypePattern : ICorePredicate<Type>
    {
        public abstract Boolean IsMatch(Type value);

        internal static CoreEventHandlerTypePattern Create(
            Type expectedType
        )
        {
            // Object yields null instead of a pattern.
            return expectedType == typeof(Object) || expectedType.IsAssignableFrom(typeof(Object))
                ? null
                : new CoreEventHandlerSingleTypePattern(expectedType);
        }

        internal static CoreEventHandlerTypePattern Create(
            IEnumerable<Type> expectedTypes,
            String collectionName
        )
        {
            List<Type> uniqueTypes = expectedTypes
                .Where(x => x is not null)
                .Distinct()
                .ToList();

            // Empty input, or input holding only nulls, throws.
            if (uniqueTypes.Count == 0)
            {
                throw new CoreCollectionTooSmallException(collectionName);
            }

            // Drops each type assignable to another listed type, e.g. {Exception,
            // ArgumentException} leaves only Exception.
            List<Type> filteredTypes = uniqueTypes.Count >= 2
                ? uniqueTypes
                    .Where((actualType, i) =>
                        !uniqueTypes
                            .Where((otherType, j) =>
                                i != j &&
                                otherType.IsAssignableFrom(actualType)
                            )
                            .Any()
                    )
                    .ToList()
                : uniqueTypes;

            // A lone survivor goes through the single-type overload, so {Object, String} also
            // returns null.
            return filteredTypes.Count == 1 ? Create(filteredTypes[0]) : new CoreEventHandlerMultiTypePattern([.. filteredTypes]);
        }
    }
}
