/*
 * Builds event objects in five kinds: non-generic events typed by a handler type, plain events,
 * generic events, async events and generic async events. Every public overload funnels into a
 * private overload that takes a thread-safety flag and an implementation choice. Parameterless
 * overloads pass true and Weak, option overloads copy both values from CoreEventOptions, and
 * overloads with an NCObject parameter ignore it. All events from one factory share one method
 * invocator provider and one static binding pool. Each event also gets the weak or strong binding
 * pool, depending on the implementation.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreEventFactory : ICoreEventFactory
{
    /// <summary>
    /// Passed only to thread-safe events and to handler-typed event factories, which receive it
    /// along with the isThreadSafe flag.
    /// </summary>
    private readonly ICoreLockFactory _lockFactory;
    /// <summary>
    /// One provider, built once from the interrupt registry, is shared by every event this factory
    /// creates.
    /// </summary>
    private readonly CoreEventMethodInvocatorProvider _eventMethodInvocatorProvider;
    /// <summary>
    /// Static bindings come from this single pool whichever implementation is chosen, so weak and
    /// strong events share it.
    /// </summary>
    private readonly ICoreInstancePool<CoreStaticEventBinding> _staticEventBiningInstancePool;
    /// <summary>
    /// Handed to events created with eCoreEventImplementation.Weak, which is also the default.
    /// </summary>
    private readonly ICoreInstancePool<CoreWeakEventBinding> _weakEventBindingInstancePool;
    /// <summary>
    /// Handed to events created with eCoreEventImplementation.Strong.
    /// </summary>
    private readonly ICoreInstancePool<CoreStrongEventBinding> _strongEventBindingInstancePool;

    /// <summary>
    /// All three arguments must be non-null. The interrupt registry is not stored; it is consumed
    /// here to build the invocator provider.
    /// </summary>
    public CoreEventFactory(ICoreLockFactory lockFactory, ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry, ICoreInstancePoolFactory instancePoolFactory)
    {
        _lockFactory = lockFactory ?? throw new ArgumentNullException(nameof(lockFactory));
        if (eventHandlerInterruptRegistry == null) throw new ArgumentNullException(nameof(eventHandlerInterruptRegistry));
        if (instancePoolFactory == null) throw new ArgumentNullException(nameof(instancePoolFactory));

        _eventMethodInvocatorProvider = new CoreEventMethodInvocatorProvider(eventHandlerInterruptRegistry);
        // Each pool gets a creator method that builds a binding holding a reference to that same
        // pool. The field is read when a binding is created, not here.
        _staticEventBiningInstancePool = instancePoolFactory.CreateInstancePool(CreateStaticEventBinding, maxCapacity: 0);
        _weakEventBindingInstancePool = instancePoolFactory.CreateInstancePool(CreateWeakEventBinding, maxCapacity: 0);
        _strongEventBindingInstancePool = instancePoolFactory.CreateInstancePool(CreateStrongEventBinding, maxCapacity: 0);
    }

    /// <summary>
    /// Uses the defaults that every parameterless overload shares: thread-safe and Weak.
    /// </summary>
    public ICoreNonGenericEvent CreateEvent(Type typeOfHandler)
    {
        if (typeOfHandler == null)
        {
            throw new ArgumentNullException(nameof(typeOfHandler));
        }

        return CreateEvent(typeOfHandler, isThreadSafe: true /* Conform with documentation. */, eCoreEventImplementation.Weak /* Conform with documentation. */);
    }

    public ICoreNonGenericEvent CreateEvent(Type typeOfHandler, CoreEventOptions options)
    {
        if (typeOfHandler == null)
        {
            throw new ArgumentNullException(nameof(typeOfHandler));
        }

        // Only IsThreadSafe and EventImplementation are read from the options.
        return CreateEvent(typeOfHandler, options.IsThreadSafe, options.EventImplementation);
    }

    /// <summary>
    /// The NCObject argument is accepted but never used; only isThreadSafe and implementation reach
    /// the private overload.
    /// </summary>
    public ICoreNonGenericEvent CreateEvent(Type typeOfHandler, NCObject? a = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak)
    {
        if (typeOfHandler == null)
        {
            throw new ArgumentNullException(nameof(typeOfHandler));
        }

        return CreateEvent(typeOfHandler, isThreadSafe, implementation);
    }

    /// <summary>
    /// Resolves a per-handler-type factory, then lets it build the event with this factory's shared
    /// lock factory, provider and pools. The public overloads validate the handler type, and this
    /// method checks it again.
    /// </summary>
    private ICoreNonGenericEvent CreateEvent(Type typeOfHandler, bool isThreadSafe, eCoreEventImplementation implementation)
    {
        if (typeOfHandler == null)
            throw new ArgumentNullException(nameof(typeOfHandler));

        // Get event factory based on the event handler type
        if (!CoreNonGenericEventFactoryBase.TryGetFactory(typeOfHandler, out var factory, out var exception))
        {
            // When TryGetFactory fails, the exception it reports is rethrown as is. The
            // null-forgiving operator relies on it always setting that out value on failure.
            throw exception!;
        }

        // Get event binding instance pool
        var eventBindingInstancePool = GetEventBindingInstancePool(implementation);

        // Create new event
        return factory.CreateEvent(_lockFactory, isThreadSafe, _eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
    }

    public ICoreEvent CreateEvent()
    {
        return CreateEvent(true /* Conform with documentation. */, eCoreEventImplementation.Weak /* Conform with documentation. */);
    }

    public ICoreEvent CreateEvent(CoreEventOptions options)
    {
        return CreateEvent(options.IsThreadSafe, options.EventImplementation);
    }

    public ICoreEvent CreateEvent(NCObject? a = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak)
    {
        return CreateEvent(isThreadSafe, implementation);
    }

    /// <summary>
    /// Chooses between the plain and concurrent event classes. The implementation value decides
    /// only which binding pool is passed in, not which class is built.
    /// </summary>
    private ICoreEvent CreateEvent(bool isThreadSafe, eCoreEventImplementation implementation)
    {
        // Get event binding instance pool
        var eventBindingInstancePool = GetEventBindingInstancePool(implementation);

        ICoreEvent coreEvent;
        // A non-thread-safe event is built without the lock factory. For example, isThreadSafe
        // false with Strong gives a CoreEvent that uses the strong pool.
        if (!isThreadSafe)
        {
            coreEvent = new CoreEvent(_eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }
        else
        {
            coreEvent = new CoreConcurrentEvent(_lockFactory, _eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }

        return coreEvent;
    }

    public ICoreEvent<TEventArgs> CreateEvent<TEventArgs>()
    {
        return CreateEvent<TEventArgs>(isThreadSafe: true /* Conform with documentation. */, eCoreEventImplementation.Weak /* Conform with documentation. */);
    }

    public ICoreEvent<TEventArgs> CreateEvent<TEventArgs>(CoreEventOptions options)
    {
        return CreateEvent<TEventArgs>(options.IsThreadSafe, options.EventImplementation);
    }

    public ICoreEvent<TEventArgs> CreateEvent<TEventArgs>(NCObject? a = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak)
    {
        return CreateEvent<TEventArgs>(isThreadSafe, implementation);
    }

    /// <summary>
    /// Same selection as the non-generic overload, producing CoreEvent&lt;TEventArgs&gt; or
    /// CoreConcurrentEvent&lt;TEventArgs&gt;.
    /// </summary>
    private ICoreEvent<TEventArgs> CreateEvent<TEventArgs>(bool isThreadSafe, eCoreEventImplementation implementation)
    {
        // Get event binding instance pool
        var eventBindingInstancePool = GetEventBindingInstancePool(implementation);

        ICoreEvent<TEventArgs> coreEvent;
        if (!isThreadSafe)
        {
            coreEvent = new CoreEvent<TEventArgs>(_eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }
        else
        {
            coreEvent = new CoreConcurrentEvent<TEventArgs>(_lockFactory, _eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }

        return coreEvent;
    }

    public ICoreAsyncEvent CreateAsyncEvent()
    {
        return CreateAsyncEvent(isThreadSafe: true /* Conform with documentation. */, eCoreEventImplementation.Weak /* Conform with documentation. */);
    }

    public ICoreAsyncEvent CreateAsyncEvent(CoreEventOptions options)
    {
        return CreateAsyncEvent(options.IsThreadSafe, options.EventImplementation);
    }

    public ICoreAsyncEvent CreateAsyncEvent(NCObject? a = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak)
    {
        return CreateAsyncEvent(isThreadSafe, implementation);
    }

    /// <summary>
    /// Same selection for async events: CoreAsyncEvent without a lock factory, or
    /// CoreConcurrentAsyncEvent with one.
    /// </summary>
    private ICoreAsyncEvent CreateAsyncEvent(bool isThreadSafe, eCoreEventImplementation implementation)
    {
        // Get event binding instance pool
        var eventBindingInstancePool = GetEventBindingInstancePool(implementation);

        ICoreAsyncEvent coreAsyncEvent;
        if (!isThreadSafe)
        {
            coreAsyncEvent = new CoreAsyncEvent(_eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }
        else
        {
            coreAsyncEvent = new CoreConcurrentAsyncEvent(_lockFactory, _eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }

        return coreAsyncEvent;
    }

    public ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>()
    {
        return CreateAsyncEvent<TEventArgs>(isThreadSafe: true /* Conform with documentation. */, eCoreEventImplementation.Weak /* Conform with documentation. */);
    }

    public ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>(CoreEventOptions options)
    {
        return CreateAsyncEvent<TEventArgs>(options.IsThreadSafe, options.EventImplementation);
    }

    public ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>(NCObject? a = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak)
    {
        return CreateAsyncEvent<TEventArgs>(isThreadSafe, implementation);
    }

    /// <summary>
    /// Generic async variant of the same selection. The binding pool is resolved first, so an
    /// invalid implementation throws before any event is built.
    /// </summary>
    private ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>(bool isThreadSafe, eCoreEventImplementation implementation)
    {
        // Get event binding instance pool
        var eventBindingInstancePool = GetEventBindingInstancePool(implementation);

        ICoreAsyncEvent<TEventArgs> coreAsyncEvent;
        if (!isThreadSafe)
        {
            coreAsyncEvent = new CoreAsyncEvent<TEventArgs>(_eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }
        else
        {
            coreAsyncEvent = new CoreConcurrentAsyncEvent<TEventArgs>(_lockFactory, _eventMethodInvocatorProvider, _staticEventBiningInstancePool, eventBindingInstancePool);
        }

        return coreAsyncEvent;
    }

    /// <summary>
    /// Creator for the static pool. Each new binding is given that pool, which is not null once
    /// construction has finished.
    /// </summary>
    private CoreStaticEventBinding CreateStaticEventBinding()
    {
        return new CoreStaticEventBinding(_staticEventBiningInstancePool);
    }

    /// <summary>
    /// Creator for the weak pool. It passes the binding its own pool instance.
    /// </summary>
    private CoreWeakEventBinding CreateWeakEventBinding()
    {
        return new CoreWeakEventBinding(_weakEventBindingInstancePool);
    }

    /// <summary>
    /// Creator for the strong pool. It passes the binding its own pool instance.
    /// </summary>
    private CoreStrongEventBinding CreateStrongEventBinding()
    {
        return new CoreStrongEventBinding(_strongEventBindingInstancePool);
    }

    /// <summary>
    /// Maps the implementation choice to a pool exposed through the shared base type. This lets
    /// every event constructor take one parameter type for both weak and strong bindings.
    /// </summary>
    private ICoreInstancePoolBase<CoreEventBinding> GetEventBindingInstancePool(eCoreEventImplementation implementation)
    {
        switch (implementation)
        {
            case eCoreEventImplementation.Weak:
                return _weakEventBindingInstancePool;
            case eCoreEventImplementation.Strong:
                return _strongEventBindingInstancePool;
            default:
                // Any other value throws, including numbers cast to the enum that match no member;
                // for example (eCoreEventImplementation)7 ends up here.
                throw new CoreArgumentOutOfRangeException(nameof(implementation), implementation);
        }
    }
}
