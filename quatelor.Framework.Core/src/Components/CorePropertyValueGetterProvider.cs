/*
 * Caches getter objects keyed by source type, value type and PropertyInfo. Each getter is built on
 * first request from a reflection-helper callback, wrapped in CorePropertyValueGetter<,> closed
 * over the two types.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CorePropertyValueGetterProvider
{
    private readonly ICoreReflectionHelper _reflectionHelper;
    /// <summary>
    /// The key includes the value type, so the same property requested with two different value
    /// types yields two cached getters.
    /// </summary>
    private readonly ConcurrentDictionary<(Type TypeOfSource, Type TypeOfValue, PropertyInfo PropertyInfo), CorePropertyValueGetter> _propertyGetterByParameters;

    internal CorePropertyValueGetterProvider(ICoreReflectionHelper reflectionHelper)
    {
        _reflectionHelper = reflectionHelper;
        _propertyGetterByParameters = new ConcurrentDictionary<(Type TypeOfSource, Type TypeOfValue, PropertyInfo PropertyInfo), CorePropertyValueGetter>();
    }

    internal CorePropertyValueGetter<TValue> Get<TValue>(Type typeOfSource, PropertyInfo propertyInfo)
    {
        // The cast succeeds only when the instance cached for this key is a
        // CorePropertyValueGetter<TValue>; otherwise it throws InvalidCastException.
        return (CorePropertyValueGetter<TValue>)_propertyGetterByParameters.GetOrAdd((typeOfSource, typeof(TValue), propertyInfo), Create);
    }

    internal CorePropertyValueGetter Get(Type typeOfSource, Type typeOfValue, PropertyInfo propertyInfo)
    {
        return _propertyGetterByParameters.GetOrAdd((typeOfSource, typeOfValue, propertyInfo), Create);
    }

    private CorePropertyValueGetter Create((Type TypeOfSource, Type TypeOfValue, PropertyInfo PropertyInfo) parameters)
    {
        var (typeOfSource, typeOfValue, propertyInfo) = parameters;
        var getter = _reflectionHelper.CreateGetterCallback(typeOfSource, typeOfValue, propertyInfo);
        // Closes CorePropertyValueGetter<,> over the source and value types and creates it through
        // the CreateInstance helper, with the getter callback as argument.
        return (CorePropertyValueGetter)typeof(CorePropertyValueGetter<,>).MakeGenericType(typeOfSource, typeOfValue).CreateInstance(getter);
    }
}
