/*
 * Builds Comparer<TItem> instances that order items by the value of one property, bridging a
 * runtime PropertyInfo to a comparer typed by the property's type. The static class caches one
 * generic factory per (item type, property type) pair in a concurrent dictionary and creates it by
 * reflection on first use. That factory builds a typed getter for the property and wraps it,
 * together with a value comparer and a sort direction, in a comparer level.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal static class CoreCollectionComparerLevelFactory
{
    /// <summary>
    /// Keyed by (typeof(TItem), property type). Values are
    /// CoreCollectionComparerLevelFactory&lt;TItem, TValue&gt; stored as object, so GetFactory
    /// casts them back to the base that is typed only by TItem.
    /// </summary>
    private static readonly ConcurrentDictionary<(Type, Type), object> _factoryByTypeKey;

    static CoreCollectionComparerLevelFactory()
    {
        _factoryByTypeKey = new ConcurrentDictionary<(Type, Type), object>();
    }

    internal static Comparer<TItem> CreateValueComparer<TItem>(PropertyInfo propertyInfo, ListSortDirection sortDirection, object? valueComparer, ICoreReflectionHelper reflectionHelper)
    {
        return GetFactory<TItem>(propertyInfo.PropertyType).CreateValueComparer(propertyInfo, sortDirection, valueComparer, reflectionHelper);
    }

    private static CoreCollectionComparerLevelFactory<TItem> GetFactory<TItem>(Type typeOfValue)
    {
        // Under contention GetOrAdd may run CreateFactory more than once for a key, but only one
        // instance is kept and returned.
        return (CoreCollectionComparerLevelFactory<TItem>)_factoryByTypeKey.GetOrAdd((typeof(TItem), typeOfValue), CreateFactory);
    }

    private static object CreateFactory((Type TypeOfItem, Type TypeOfValue) key)
    {
        // Closes the two-parameter factory over the key's types, so TValue matches the property's
        // declared type at run time.
        var genericType = typeof(CoreCollectionComparerLevelFactory<,>).MakeGenericType(key.TypeOfItem, key.TypeOfValue);

        return genericType.CreateInstance();
    }
}

/// <summary>
/// This base is generic in TItem only, which lets callers who know the item type but not the
/// property type call the factory for any property.
/// </summary>
internal abstract class CoreCollectionComparerLevelFactory<TItem>
{
    internal abstract Comparer<TItem> CreateValueComparer(PropertyInfo propertyInfo, ListSortDirection sortDirection, object? valueComparer, ICoreReflectionHelper reflectionHelper);
}

internal sealed class CoreCollectionComparerLevelFactory<TItem, TValue> : CoreCollectionComparerLevelFactory<TItem>
{
    internal override Comparer<TItem> CreateValueComparer(PropertyInfo propertyInfo, ListSortDirection sortDirection, object? valueComparer, ICoreReflectionHelper reflectionHelper)
    {
        var valueGetter = reflectionHelper.CreateGetterCallback<TItem, TValue>(propertyInfo);
        // A supplied comparer is used only if it implements IComparer<TValue>. Null, or an object
        // of any other type, falls back to Comparer<TValue>.Default without error.
        var typedValueComparer = (valueComparer as IComparer<TValue>) ?? Comparer<TValue>.Default;

        return new CoreCollectionComparerLevel<TItem, TValue>(valueGetter, typedValueComparer, sortDirection);
    }
}
