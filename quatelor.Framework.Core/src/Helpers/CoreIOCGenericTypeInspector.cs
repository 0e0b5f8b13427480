/*
 * Extracts the single type argument from closed generic types used by the IoC layer: instance
 * providers, instance factories, and IEnumerable<T> of reference types. Each Try method looks the
 * type up in its own concurrent cache and computes the answer through the matching private method.
 * A null result is cached too, so non-matching types are not inspected again. The Try methods
 * return false exactly when the cached value is null.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;

namespace quatelor.Framework.Helpers
{
    internal static class CoreIOCGenericTypeInspector
    {
        /// <summary>
        /// Keyed by the full closed type, for example ICoreInstanceProvider&lt;Foo&gt;, with the
        /// extracted argument or null as the value. Entries are never removed, so each cache grows
        /// with the number of distinct types queried.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Type?> _instanceTypeByTypeOfInstanceProvider = new();
        private static readonly ConcurrentDictionary<Type, Type?> _instanceTypeByTypeOfInstanceFactory = new();
        private static readonly ConcurrentDictionary<Type, Type?> _instanceTypeByTypeOfEnumerable = new();

        internal static bool TryGetInstanceProviderUnderlyingType(Type typeOfInstanceProvider, [MaybeNullWhen(false)] out Type typeOfInstance)
        {
            // Under a race, GetOrAdd may run the factory more than once, but the result depends
            // only on the type, so every caller sees the same answer.
            typeOfInstance = _instanceTypeByTypeOfInstanceProvider.GetOrAdd(typeOfInstanceProvider, GetInstanceProviderUnderlyingType);
            return typeOfInstance is not null;
        }

        internal static bool TryGetInstanceFactoryUnderlyingType(Type typeOfInstanceFactory, [MaybeNullWhen(false)] out Type typeOfInstance)
        {
            typeOfInstance = _instanceTypeByTypeOfInstanceFactory.GetOrAdd(typeOfInstanceFactory, GetInstanceFactoryUnderlyingType);
            return typeOfInstance is not null;
        }

        internal static bool TryGetEnumerableUnderlyingType(Type typeOfEnumerable, [MaybeNullWhen(false)] out Type typeOfInstance)
        {
            typeOfInstance = _instanceTypeByTypeOfEnumerable.GetOrAdd(typeOfEnumerable, GetEnumerableUnderlyingType);
            return typeOfInstance is not null;
        }

        private static Type? GetInstanceProviderUnderlyingType(Type typeOfInstanceProvider)
        {
            // The assignability check is a quick filter; the generic-definition check below
            // decides the result. So a class implementing ICoreInstanceProvider<T> is rejected,
            // because its own definition is not one of the two interfaces.
            if (!typeOfInstanceProvider.IsGenericType || !typeof(ICoreInstanceProviderBase).IsAssignableFrom(typeOfInstanceProvider))
                return null;

            var typeDefinition = typeOfInstanceProvider.GetGenericTypeDefinition();
            if (typeDefinition != typeof(ICoreInstanceProvider<>) && typeDefinition != typeof(ICoreIOCInstanceProvider<>))
                return null;

            var genericTypes = typeOfInstanceProvider.GenericTypeArguments;
            // For an open definition such as typeof(ICoreInstanceProvider<>), GenericTypeArguments
            // is empty, so this check returns null instead of indexing.
            if (genericTypes.Length != 1)
                return null;

            return genericTypes[0];
        }

        private static Type? GetInstanceFactoryUnderlyingType(Type typeOfInstanceFactory)
        {
            if (!typeOfInstanceFactory.IsGenericType || !typeof(ICoreInstanceFactory).IsAssignableFrom(typeOfInstanceFactory))
                return null;

            var typeDefinition = typeOfInstanceFactory.GetGenericTypeDefinition();
            if (typeDefinition != typeof(ICoreInstanceFactory<>) && typeDefinition != typeof(ICoreIOCInstanceFactory<>))
                return null;

            var genericTypes = typeOfInstanceFactory.GenericTypeArguments;
            if (genericTypes.Length != 1)
                return null;

            return genericTypes[0];
        }

        private static Type? GetEnumerableUnderlyingType(Type typeOfEnumerable)
        {
            // Only IEnumerable<T> itself qualifies. List<string> passes the IEnumerable check, but
            // its definition is List<>, so it yields null.
            if (!typeOfEnumerable.IsGenericType || !typeof(IEnumerable).IsAssignableFrom(typeOfEnumerable))
                return null;

            var typeDefinition = typeOfEnumerable.GetGenericTypeDefinition();
            if (typeDefinition != typeof(IEnumerable<>))
                return null;

            var genericTypes = typeOfEnumerable.GenericTypeArguments;
            if (genericTypes.Length != 1)
                return null;

            var underlyingType = genericTypes[0];
            // Value-type elements are rejected, so IEnumerable<int> yields null while
            // IEnumerable<string> yields string.
            if (underlyingType.IsValueType)
                return null;

            return underlyingType;
        }
    }
}
