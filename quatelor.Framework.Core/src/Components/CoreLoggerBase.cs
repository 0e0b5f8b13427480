/*
 * Builds logging events on demand and caches them for a logger subclass. A subclass calls GetEvent
 * from inside one of its own methods or properties, and the caller's member name becomes the cache
 * key. The first request for a name reflects over the runtime type's members with that name and
 * the interface members they implement. It then reads the event and property attributes from them
 * and registers the resulting options with the product. The product itself is registered with the
 * logging context lazily, on first use, under the name and optional code the subclass supplies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using quatelor.Framework.Attributes;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Keeps the methods and properties of derived types available to trimming, because GetEventMembers
/// finds them by name through GetType() at run time.
/// </summary>
[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
public abstract class CoreLoggerBase
{
    #region Fields

    private readonly ICoreLoggingContext _loggingContext;
    /// <summary>
    /// Registering through a Lazy defers the calls to GetProductName and GetProductCode until first
    /// use, after any derived constructor has run, and runs them at most once.
    /// </summary>
    private readonly Lazy<ICoreLoggingProduct> _product;
    private readonly Lazy<string> _productName;
    private readonly Lazy<int?> _productCode;
    /// <summary>
    /// The instance method group is converted to a delegate once here, so each GetEvent call can
    /// pass it to GetOrAdd without allocating a new delegate.
    /// </summary>
    private readonly Func<string, ICoreLoggingEvent> _evaluateEvent;
    /// <summary>
    /// Event cache keyed by caller member name with ordinal comparison, so "Start" and "start" are
    /// separate entries.
    /// </summary>
    private readonly ConcurrentDictionary<string, ICoreLoggingEvent> _loggingEventByEventName;

    #endregion



    #region Constructors

    protected CoreLoggerBase(ICoreLoggingContext loggingContext)
    {
        if (loggingContext is null)
        {
            throw new ArgumentNullException(nameof(loggingContext));
        }

        _loggingContext = loggingContext;
        _product = new Lazy<ICoreLoggingProduct>(GetProduct);
        _productName = new Lazy<string>(GetProductName);
        _productCode = new Lazy<int?>(GetProductCode);
        _evaluateEvent = EvaluateEvent;
        _loggingEventByEventName = new ConcurrentDictionary<string, ICoreLoggingEvent>(StringComparer.Ordinal);
    }

    #endregion



    #region Properties

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ICoreLoggingProduct Product => _product.Value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected string ProductName => _productName.Value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int? ProductCode => _productCode.Value;

    #endregion



    #region Methods

    protected abstract string GetProductName();

    /// <summary>
    /// Without an argument the compiler fills in the calling member's name. Passing null explicitly
    /// throws, so in practice a non-null event is always returned.
    /// </summary>
    [return: NotNullIfNotNull(nameof(memberName))]
    protected ICoreLoggingEvent? GetEvent([CallerMemberName] string? memberName = default(string?))
    {
        if (memberName is null)
        {
            throw new ArgumentNullException(nameof(memberName));
        }

        // Under contention, ConcurrentDictionary.GetOrAdd may run EvaluateEvent more than once for
        // the same name, but it stores and returns a single result.
        return _loggingEventByEventName.GetOrAdd(memberName, _evaluateEvent);
    }

    private ICoreLoggingProduct GetProduct()
    {
        return _loggingContext.RegisterProduct(ProductName, NCObject.Null, productCode: ProductCode);
    }

    /// <summary>
    /// Returning null means the product is registered without a code.
    /// </summary>
    protected virtual int? GetProductCode()
    {
        return default(int?);
    }

    private ICoreLoggingEvent EvaluateEvent(string memberName)
    {
        // Reading Product first forces the product to be registered before any of its events.
        var product = Product;
        var members = GetEventMembers(memberName).AsReadOnly();
        var eventAttribute = GetEventAttribute(members);
        var propertyAttributes = GetPropertyAttributes(members);

        // These are the defaults when no event attribute is found: the event is named after the
        // member, at Trace level. Each attribute value below replaces a default only when the
        // attribute reports that the value is set.
        var loggingEventOptions = new CoreLoggingEventOptions(memberName, eCoreLoggingLevel.Trace);
        if (eventAttribute is not null)
        {
            var eventName = eventAttribute.EventName;
            if (eventName is not null)
            {
                loggingEventOptions = loggingEventOptions.SetEventName(eventName);
            }

            if (eventAttribute.HasEventCode())
            {
                loggingEventOptions = loggingEventOptions.SetEventCode(eventAttribute.EventCode);
            }

            if (eventAttribute.HasLevel())
            {
                loggingEventOptions = loggingEventOptions.SetLevel(eventAttribute.Level);
            }

            if (eventAttribute.HasPriority())
            {
                loggingEventOptions = loggingEventOptions.SetPriority(eventAttribute.Priority);
            }

            var eventLink = eventAttribute.EventLink;
            if (eventLink is not null)
            {
                // The link must parse as an absolute URI; otherwise the Uri constructor throws
                // UriFormatException, which propagates out of GetEvent.
                loggingEventOptions = loggingEventOptions.SetEventLink(new Uri(eventLink));
            }

            if (eventAttribute.HasIsEnabled())
            {
                loggingEventOptions = loggingEventOptions.SetIsEnabled(eventAttribute.IsEnabled.ToNullableBoolean());
            }
        }

        // Keeps the first value for each key, in order of first appearance. For example, ("A",1),
        // ("B",2), ("A",3) becomes ("A",1), ("B",2). Attributes of the type's own member come
        // before those of the interface members, so on a duplicate key the type's own member wins.
        var properties = propertyAttributes.Select((x, i) => (x.Key, x.Value, Index: i)).GroupBy(x => x.Key, StringComparer.Ordinal).Select(x => (x.Key, x.MinBy(y => y.Index).Value));
        loggingEventOptions = loggingEventOptions.SetProperty(properties);

        return product.RegisterEvent(loggingEventOptions, false);
    }

    private IEnumerable<MemberInfo> GetEventMembers(string memberName)
    {
        // Overloads with the same name all match, and static members are excluded. If nothing
        // matches, the sequence is empty and the event keeps all its defaults.
        var members = GetType().GetMember(memberName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.GetProperty);
        // The interface maps are only built when a matched member is a property or method, and are
        // then shared by every member in this call.
        var implementedInterfaces = new Lazy<IReadOnlyList<(Type, InterfaceMapping)>>(GetImplementedInterfaces);
        for (int numberOfMembers = members.Length, i = 0; i < numberOfMembers; ++i)
        {
            var member = members[i];

            yield return member;

            switch (member)
            {
                case PropertyInfo property:
                    # region Search the property in all implemeted interfaces

                    foreach (var x in GetEventMembers(property, implementedInterfaces))
                    {
                        yield return x;
                    }

                    # endregion
                    break;

                case MethodInfo method:
                    # region Search the method in all implemeted interfaces

                    foreach (var x in GetEventMembers(method, implementedInterfaces))
                    {
                        yield return x;
                    }

                    # endregion
                    break;
                    
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Finds the interface properties that a property implements by matching getters: a target
    /// method equal to the getter gives the interface method at the same index, and the interface
    /// property with that getter is yielded. A property without a getter yields nothing.
    /// </summary>
    private static IEnumerable<MemberInfo> GetEventMembers(PropertyInfo property, Lazy<IReadOnlyList<(Type, InterfaceMapping)>> implementedInterfaces)
    {
        var getter = property.GetMethod;
        if (getter is null)
        {
            yield break;
        }

        var mappings = implementedInterfaces.Value;
        for (int numberOfMappings = mappings.Count, j = 0; j < numberOfMappings; ++j)
        {
            var (type, interfaceMap) = mappings[j];
            var interfaceProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            for (int numberOfMethods = interfaceMap.TargetMethods.Length, k = 0; k < numberOfMethods; ++k)
            {
                if (interfaceMap.TargetMethods[k] != getter)
                {
                    continue;
                }

                for (int numberOfInterfaceProperties = interfaceProperties.Length, l = 0; l < numberOfInterfaceProperties; ++l)
                {
                    var interfaceProperty = interfaceProperties[l];
                    if (interfaceProperty.GetMethod == interfaceMap.InterfaceMethods[k])
                    {
                        yield return interfaceProperty;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields the interface method at the same index in each mapping whose target method is this
    /// method.
    /// </summary>
    private static IEnumerable<MemberInfo> GetEventMembers(MethodInfo method, Lazy<IReadOnlyList<(Type, InterfaceMapping)>> implementedInterfaces)
    {
        var mappings = implementedInterfaces.Value;
        for (int numberOfMappings = mappings.Count, j = 0; j < numberOfMappings; ++j)
        {
            var (_, interfaceMap) = mappings[j];
            for (int numberOfMethods = interfaceMap.TargetMethods.Length, k = 0; k < numberOfMethods; ++k)
            {
                if (interfaceMap.TargetMethods[k] == method)
                {
                    yield return interfaceMap.InterfaceMethods[k];
                }
            }
        }
    }

    private IReadOnlyList<(Type, InterfaceMapping)> GetImplementedInterfaces()
    {
        var typeOfInstance = GetType();
        // Interfaces that map no methods are dropped, since they can never match a member.
        return EvaluateImplementedInterfaces().Select(x => (x, typeOfInstance.GetInterfaceMap(x))).Where(x => x.Item2.TargetMethods.Length != 0).AsReadOnly();
    }

    /// <summary>
    /// Yields each interface once. It first takes those of the runtime type and every base type,
    /// then breadth-first the interfaces of those interfaces. The set and queue are only allocated
    /// once an interface is found.
    /// </summary>
    private IEnumerable<Type> EvaluateImplementedInterfaces()
    {
        HashSet<Type>? returnedTypes = null;
        CoreQueue<Type>? pendingTypes = null;

        foreach (var baseType in GetBaseTypes())
        {
            var implementedInterfaces = baseType.GetInterfaces();
            for (int numberOfImplementedInterfaces = implementedInterfaces.Length, i = 0; i < numberOfImplementedInterfaces; ++i)
            {
                var implementedInterface = implementedInterfaces[i];

                returnedTypes ??= new HashSet<Type>();
                if (returnedTypes.Add(implementedInterface))
                {
                    yield return implementedInterface;

                    pendingTypes ??= new CoreQueue<Type>();
                    pendingTypes.Enqueue(implementedInterface);
                }
            }
        }

        // No base type had an interface, so neither collection was created.
        if (returnedTypes is null)
        {
            yield break;
        }

        if (pendingTypes is null)
        {
            yield break;
        }

        // Runs until the queue reports that it is empty. Newly discovered interfaces are enqueued
        // so their own base interfaces get visited too.
        while (pendingTypes.Dequeue(out var baseInterfaceType))
        {
            var implementedInterfaces = baseInterfaceType.GetInterfaces();
            for (int numberOfImplementedInterfaces = implementedInterfaces.Length, i = 0; i < numberOfImplementedInterfaces; ++i)
            {
                var implementedInterface = implementedInterfaces[i];
                if (returnedTypes.Add(implementedInterface))
                {
                    yield return implementedInterface;

                    pendingTypes.Enqueue(implementedInterface);
                }
            }
        }
    }

    /// <summary>
    /// Walks from the runtime type up to object, whose BaseType is null and ends the loop.
    /// </summary>
    private IEnumerable<Type> GetBaseTypes()
    {
        var current = GetType();
        do
        {
            yield return current;
        } while ((current = current.BaseType!) is not null);
    }

    /// <summary>
    /// Uses the first member in sequence order that carries the event attribute, so the type's own
    /// member takes precedence over interface members.
    /// </summary>
    private static CoreLoggingEventAttribute? GetEventAttribute(IEnumerable<MemberInfo> members)
    {
        return members.Select(x => x.GetCustomAttribute<CoreLoggingEventAttribute>(inherit: true)).FirstOrDefault(x => x is not null);
    }

    private static IEnumerable<CoreLoggingEventPropertyAttribute> GetPropertyAttributes(IEnumerable<MemberInfo> members)
    {
        return members.SelectMany(x => x.GetCustomAttributes<CoreLoggingEventPropertyAttribute>(inherit: true));
    }

    #endregion
}
