/*
 * Creates property-changed observers and typed property-value observers, giving each one the
 * injected event, token, relay, expression and collection factories. It also passes in two caches
 * that are created once per factory instance and shared by every observer it makes. A value
 * observer can be requested with a compile-time TValue or with a runtime Type. For a runtime Type,
 * the private generic CreatePropertyValueObserver<TValue> is closed over that type, bound to this
 * instance as a delegate, and cached per value type, so the reflection work runs once per type.
 * Both overload families end in the same private creators, and their NCObject parameter is not
 * forwarded.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CorePropertyObserverFactory : ICorePropertyObserverFactory
{
    private readonly ICoreEventFactory _eventFactory;
    private readonly ICoreOwnerTokenFactory _tokenFactory;
    private readonly ICoreSuspendableRelayFactory _suspendableRelayFactory;
    private readonly ICoreExpressionHelper _expressionHelper;
    private readonly ICoreCollectionObserverFactory _collectionObserverFactory;

    /// <summary>
    /// Shared by every value observer this factory creates, so property lookups made through one
    /// observer can be reused by the others.
    /// </summary>
    private readonly CorePropertyInfoCache _propertyInfoCache;
    private readonly CorePropertyValueGetterProvider _propertyValueGetterProvider;

    /// <summary>
    /// Maps a value type to a delegate over the closed generic creator, bound to this instance;
    /// filled lazily by GetPropertyValueObserverFactoryCallback.
    /// </summary>
    private readonly ConcurrentDictionary<Type, procCreatePropertyValueObserver> _propertyValueObserverFactoryCallbackByTypeOfValue;

    /// <summary>
    /// Open generic definition of CreatePropertyValueObserver&lt;TValue&gt;, closed per value type
    /// by CreatePropertyValueObserverFactoryCallback.
    /// </summary>
    private readonly MethodInfo _genericCreatePropertyValueObserverMethodInfo;

    public CorePropertyObserverFactory(ICoreEventFactory eventFactory, ICoreOwnerTokenFactory tokenFactory, ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreReflectionHelper reflectionHelper, ICoreExpressionHelper expressionHelper, ICoreCollectionObserverFactory collectionObserverFactory)
    {
        if (eventFactory is null)
        {
            throw new ArgumentNullException(nameof(eventFactory));
        }
        if (tokenFactory is null)
        {
            throw new ArgumentNullException(nameof(tokenFactory));
        }
        if (suspendableRelayFactory is null)
        {
            throw new ArgumentNullException(nameof(suspendableRelayFactory));
        }
        if (reflectionHelper is null)
        {
            throw new ArgumentNullException(nameof(reflectionHelper));
        }
        if (expressionHelper is null)
        {
            throw new ArgumentNullException(nameof(expressionHelper));
        }
        if (collectionObserverFactory is null)
        {
            throw new ArgumentNullException(nameof(collectionObserverFactory));
        }

        _eventFactory = eventFactory;
        _tokenFactory = tokenFactory;
        _suspendableRelayFactory = suspendableRelayFactory;
        _expressionHelper = expressionHelper;
        _collectionObserverFactory = collectionObserverFactory;

        _propertyInfoCache = new CorePropertyInfoCache(reflectionHelper);
        _propertyValueGetterProvider = new CorePropertyValueGetterProvider(reflectionHelper);

        _propertyValueObserverFactoryCallbackByTypeOfValue = new ConcurrentDictionary<Type, procCreatePropertyValueObserver>();

        // A delegate over the object instantiation is built only to reach its MethodInfo;
        // GetGenericMethodDefinition then drops the type argument so that any value type can be
        // plugged in later.
        _genericCreatePropertyValueObserverMethodInfo = new procCreatePropertyValueObserver(CreatePropertyValueObserver<object>).Method.GetGenericMethodDefinition();
    }

    private procCreatePropertyValueObserver GetPropertyValueObserverFactoryCallback(Type typeOfValue)
    {
        // Under contention, GetOrAdd may run the creator more than once for a type, but only one
        // delegate is kept and returned to all callers.
        return _propertyValueObserverFactoryCallbackByTypeOfValue.GetOrAdd(typeOfValue, CreatePropertyValueObserverFactoryCallback);
    }

    private procCreatePropertyValueObserver CreatePropertyValueObserverFactoryCallback(Type typeOfValue)
    {
        // The closed method matches the delegate signature because the delegate returns the
        // non-generic ICorePropertyValueObserver. For example, typeOfValue int yields
        // CreatePropertyValueObserver<int> bound to this instance.
        return (procCreatePropertyValueObserver)_genericCreatePropertyValueObserverMethodInfo.MakeGenericMethod(typeOfValue).CreateDelegate(typeof(procCreatePropertyValueObserver), this);
    }

    private ICorePropertyChangedObserver CreatePropertyChangedObserver(bool useWeakEvents)
    {
        // Only the weak-event flag differs between the two public overloads; both end here.
        return new CorePropertyChangedObserver(_eventFactory, _tokenFactory, _collectionObserverFactory, useWeakEvents);
    }

    #region ICorePropertyObserverFactory Members

    public ICorePropertyChangedObserver CreatePropertyChangedObserver()
    {
        return CreatePropertyChangedObserver(false);
    }

    public ICorePropertyChangedObserver CreatePropertyChangedObserver(NCObject a = null, bool useWeakEvents = false)
    {
        return CreatePropertyChangedObserver(useWeakEvents);
    }

    private ICorePropertyValueObserver<TValue> CreatePropertyValueObserver<TValue>(string propertyName, bool useWeakEvents, bool keepLastValue, object equalityComparer)
    {
        // The untyped comparer is cast here, so passing a comparer that is not an
        // IEqualityComparer<TValue> through the Type-based overloads throws InvalidCastException;
        // null passes through as null.
        return new CorePropertyValueObserver<TValue>(_eventFactory, _suspendableRelayFactory, _expressionHelper, _propertyInfoCache, _propertyValueGetterProvider, propertyName, useWeakEvents, keepLastValue, (IEqualityComparer<TValue>)equalityComparer);
    }

    private ICorePropertyValueObserver CreatePropertyValueObserver(Type typeOfValue, string propertyName, bool useWeakEvents, bool keepLastValue, object equalityComparer)
    {
        // Reflection runs only on the first request for a given type; later calls just invoke the
        // cached delegate.
        return GetPropertyValueObserverFactoryCallback(typeOfValue)(propertyName, useWeakEvents, keepLastValue, equalityComparer);
    }

    public ICorePropertyValueObserver<TValue> CreatePropertyValueObserver<TValue>()
    {
        return CreatePropertyValueObserver<TValue>(null, false, false, null);
    }

    public ICorePropertyValueObserver<TValue> CreatePropertyValueObserver<TValue>(string propertyName = null, NCObject a = null, bool useWeakEvents = false, bool keepLastValue = false, IEqualityComparer<TValue> equalityComparer = null)
    {
        return CreatePropertyValueObserver<TValue>(propertyName, useWeakEvents, keepLastValue, equalityComparer);
    }

    public ICorePropertyValueObserver CreatePropertyValueObserver(Type typeOfValue)
    {
        return CreatePropertyValueObserver(typeOfValue, null, false, false, null);
    }

    public ICorePropertyValueObserver CreatePropertyValueObserver(Type typeOfValue, string propertyName = null, NCObject a = null, bool useWeakEvents = false, bool keepLastValue = false, object equalityComparer = null)
    {
        return CreatePropertyValueObserver(typeOfValue, propertyName, useWeakEvents, keepLastValue, equalityComparer);
    }

    #endregion ICorePropertyObserverFactory Members

    /// <summary>
    /// Non-generic signature for the per-type delegates, so they can be stored in one dictionary
    /// and called without knowing TValue.
    /// </summary>
    private delegate ICorePropertyValueObserver procCreatePropertyValueObserver(string propertyName, bool useWeakEvents, bool keepLastValue, object equalityComparer);
}
