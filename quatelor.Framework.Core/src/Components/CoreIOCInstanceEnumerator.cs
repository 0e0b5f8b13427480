/*
 * Lazily yields every instance an ICoreIOCFactory can resolve for a type. The generic enumerator
 * asks the factory for the registrations of TInstance, either filtered by a name or not. It yields
 * each registration the factory manages to resolve. The non-generic base exposes the same sequence
 * as a plain IEnumerable. CoreIOCInstanceEnumeratorFactory lets callers holding only a runtime
 * Type build such enumerators: it makes one closed generic factory per type by reflection and
 * caches it in a shared dictionary.
 */
using quatelor.Framework.Attributes;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
namespace quatelor.Framework.Components;

internal abstract class CoreIOCInstanceEnumerator : IEnumerable
{
    protected abstract IEnumerator GetObjectEnumerator();
    IEnumerator System.Collections.IEnumerable.GetEnumerator()
    { return GetObjectEnumerator(); }
}

internal sealed class CoreIOCInstanceEnumerator<TInstance> : CoreIOCInstanceEnumerator, IEnumerable<TInstance>
{
    IEnumerator<TInstance> System.Collections.Generic.IEnumerable<TInstance>.GetEnumerator()
    { return GetInstances().GetEnumerator(); }
    private readonly ICoreIOCFactory _factory;
    private readonly eCoreIOCNameResolving _nameResolving;
    private readonly string? _instanceName;
    protected override IEnumerator GetObjectEnumerator()
    {
        return GetInstances().GetEnumerator();
    }
    private IEnumerable<TInstance> GetInstances()
    {
        // As an iterator, this check and the registration lookup run on the first MoveNext, not at
        // construction, and again on every new enumeration.
        if (typeof(TInstance).IsValueType)
            // An empty yield is returned for value types
            yield break;

        // A null name asks for all registrations of the type; otherwise only those matching the
        // name under the chosen resolving mode.
        var registrations = _instanceName is null
            ? _factory.GetRegistrations(typeof(TInstance), _nameResolving)
            : _factory.GetRegistrations(typeof(TInstance), _instanceName, _nameResolving);
        for (int numberOfRegistrations = registrations.Count, i = 0; i < numberOfRegistrations; i++)
        {
            var registration = registrations[i];
            // Registrations that fail to resolve are skipped silently, so three registrations with
            // one failure yield two instances.
            if (_factory.TryResolveRegistration(registration, out var instance))
                yield return (TInstance)instance!;
        }
    }
    internal CoreIOCInstanceEnumerator(ICoreIOCFactory factory, string instanceName, eCoreIOCNameResolving nameResolving)
    { _factory = factory; _instanceName = instanceName;  _nameResolving = nameResolving; }
    /// <summary>
    /// Sets no name filter and uses NameFirst resolving.
    /// </summary>
    [CoreIOCConstructor]
    internal CoreIOCInstanceEnumerator(ICoreIOCFactory factory)
    { _factory = factory; _instanceName = null;  _nameResolving = eCoreIOCNameResolving.NameFirst; }
}

internal abstract class CoreIOCInstanceEnumeratorFactory
{
    private static readonly ConcurrentDictionary<Type, CoreIOCInstanceEnumeratorFactory> _factoryByTypeOfInstance;
    static CoreIOCInstanceEnumeratorFactory()
    { _factoryByTypeOfInstance = new ConcurrentDictionary<Type, CoreIOCInstanceEnumeratorFactory>(); }

    internal abstract CoreIOCInstanceEnumerator CreateInstance(ICoreIOCFactory factory, string instanceName, eCoreIOCNameResolving nameResolving);
    internal static CoreIOCInstanceEnumeratorFactory GetFactory(Type typeOfInstance)
    {
        // Under contention GetOrAdd may run CreateFactory more than once, but only one result is
        // stored and returned.
        return _factoryByTypeOfInstance.GetOrAdd(typeOfInstance, CreateFactory);
    }
    private static CoreIOCInstanceEnumeratorFactory CreateFactory(Type typeOfInstance)
    { return (CoreIOCInstanceEnumeratorFactory)typeof(CoreIOCInstanceEnumeratorFactory<>).MakeGenericType(typeOfInstance).CreateInstance(); }
}

internal sealed class CoreIOCInstanceEnumeratorFactory<TInstance> : CoreIOCInstanceEnumeratorFactory
    where TInstance : class
{
    internal override CoreIOCInstanceEnumerator CreateInstance(ICoreIOCFactory factory, string instanceName, eCoreIOCNameResolving nameResolving)
    { return new CoreIOCInstanceEnumerator<TInstance>(factory, instanceName, nameResolving); }
}
