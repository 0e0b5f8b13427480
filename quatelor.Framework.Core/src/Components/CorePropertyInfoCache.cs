/*
 * Finds a property by owning type, name and a value type the property's type must be assignable
 * to, and caches each answer in a thread-safe dictionary keyed by all three.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace quatelor.Framework.Components;

internal sealed class CorePropertyInfoCache
{
    private readonly ICoreReflectionHelper _reflectionHelper;
    private readonly ConcurrentDictionary<(Type, Type, String), PropertyInfo> _propertyInfoByParameters;

    internal CorePropertyInfoCache(ICoreReflectionHelper reflectionHelper)
    {
        _reflectionHelper = reflectionHelper;
        _propertyInfoByParameters = new ConcurrentDictionary<(Type, Type, String), PropertyInfo>();
    }

    internal Boolean TryGetPropertyInfo(Type typeOfInstance, Type typeOfValue, String propertyName, [MaybeNullWhen(false)] out PropertyInfo propertyInfo)
    {
        propertyInfo = GetPropertyInfo(typeOfInstance, typeOfValue, propertyName);
        return propertyInfo != default;
    }

    private PropertyInfo GetPropertyInfo(Type typeOfInstance, Type typeOfValue, String propertyName)
    {
        // A miss caches null as well, so repeated failing lookups skip reflection; under
        // contention GetOrAdd can run the evaluator more than once for the same key.
        return _propertyInfoByParameters.GetOrAdd((typeOfInstance, typeOfValue, propertyName), EvaluatePropertyInfo);
    }

    private PropertyInfo EvaluatePropertyInfo((Type typeOfInstance, Type typeOfValue, String propertyName) parameters)
    {
        var (typeOfInstance, typeOfValue, propertyName) = parameters;
        // Takes the first matching property whose type assigns to typeOfValue; for example, asking
        // for Object accepts a String property.
        return _reflectionHelper.GetProperties(typeOfInstance).FirstOrDefault(x => x.Name == propertyName && typeOfValue.IsAssignableFrom(x.PropertyType));
    }
}
