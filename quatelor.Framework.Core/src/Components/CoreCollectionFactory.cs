/*
 * Creates the library's collection types, checking arguments and filling in defaults before
 * handing off to the concrete classes. The four injected services are held for the instance's
 * lifetime and passed on where needed: reflection to detect nullable priority types, the relay and
 * instance-pool factories to prioritized queues and stacks, and the event factory to observable
 * collections. Async queues are built by wrapping an ordinary queue or prioritized queue of (item,
 * exception) pairs, with the item comparer adapted to those pairs. Prioritized variants choose
 * between a relay-based implementation driven by a next-higher-priority callback and a fixed one
 * built from a known set of priorities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using quatelor.Framework.Collections;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides methods to create instances of collections and related objects 
/// used throughout the quatelor.Framework library.
/// </summary>
public sealed class CoreCollectionFactory : ICoreCollectionFactory
{
    /// <summary>
    /// Used here only for the nullable check that finds the underlying type of a priority type.
    /// </summary>
    private readonly ICoreReflectionHelper _reflectionHelper;
    /// <summary>
    /// Passed, together with _instancePoolFactory, to every prioritized queue and stack
    /// implementation, and also to observable collections.
    /// </summary>
    private readonly ICoreSuspendableRelayFactory _suspendableRelayFactory;
    private readonly ICoreEventFactory _eventFactory;
    private readonly ICoreInstancePoolFactory _instancePoolFactory;

    public CoreCollectionFactory(ICoreReflectionHelper reflectionHelper, ICoreSuspendableRelayFactory suspendableRelayFactory, ICoreEventFactory eventFactory, ICoreInstancePoolFactory instancePoolFactory)
    {
        // All four dependencies are required, and the first null one is reported by its parameter
        // name.
        if (reflectionHelper is null)
        {
            throw new ArgumentNullException(nameof(reflectionHelper));
        }

        if (suspendableRelayFactory is null)
        {
            throw new ArgumentNullException(nameof(suspendableRelayFactory));
        }

        if (eventFactory is null)
        {
            throw new ArgumentNullException(nameof(eventFactory));
        }

        if (instancePoolFactory is null)
        {
            throw new ArgumentNullException(nameof(instancePoolFactory));
        }

        _reflectionHelper = reflectionHelper;
        _suspendableRelayFactory = suspendableRelayFactory;
        _eventFactory = eventFactory;
        _eventFactory = eventFactory;
        _instancePoolFactory = instancePoolFactory;
    }

    /// <see cref="ICoreCollectionFactory.CreateRelayList{T}"/>
    public ICoreList<TItem> CreateRelayList<TItem>(NCObject? owner = null, Func<int>? getCount = null, Func<int, TItem>? getItem = null, Action<int, TItem>? setItem = null, Action<int, TItem[], int, int>? copyTo = null, Func<TItem, bool>? contains = null, Func<TItem, int>? indexOf = null, Func<TItem, int, int, int>? indexOfRange = null, Func<TItem, int>? lastIndexOf = null, Func<TItem, int, int, int>? lastIndexOfRange = null, Action? clear = null, Action<TItem>? add = null, Func<TItem, int>? addIndexed = null, Action<int, TItem>? insert = null, Func<TItem, bool>? remove = null, Action<int>? removeAt = null, IEqualityComparer<TItem>? equalityComparer = null)
    {
        // Each callback is forwarded as given, including nulls, so how a missing callback behaves
        // is decided by CoreRelayList.
        return new CoreRelayList<TItem>(getCount, getItem, setItem, copyTo, contains, indexOf, indexOfRange, lastIndexOf, lastIndexOfRange, clear, addIndexed, add, insert, remove, removeAt, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateRelayReadOnlyList{T}"/>
    public ICoreReadOnlyList<TItem> CreateRelayReadOnlyList<TItem>(NCObject? owner = null, Func<int>? getCount = null, Func<int, TItem>? getItem = null, Action<int, TItem[], int, int>? copyTo = null, Func<TItem, bool>? contains = null, Func<TItem, int>? indexOf = null, Func<TItem, int, int, int>? indexOfRange = null, Func<TItem, int>? lastIndexOf = null, Func<TItem, int, int, int>? lastIndexOfRange = null, IEqualityComparer<TItem>? equalityComparer = null)
    {
        return new CoreRelayReadOnlyList<TItem>(getCount, getItem, copyTo, contains, indexOf, indexOfRange, lastIndexOf, lastIndexOfRange, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateArrayList{TItem}"/>
    public ICoreArrayList<TItem> CreateArrayList<TItem>(NCObject? owner = null, int? initialCapacity = null, IEqualityComparer<TItem>? equalityComparer = null)
    {
        // A null capacity becomes 0 here, whereas CreateQueue and CreateStack substitute 10.
        return new CoreArrayList<TItem>(initialCapacity ?? 0, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateArrayList(NCObject?, int?, IEqualityComparer?)"/>
    public ICoreArrayList<object?> CreateArrayList(NCObject? owner = null, int? initialCapacity = null, IEqualityComparer? equalityComparer = null)
    {
        // Non-generic variant that takes the non-generic IEqualityComparer for object items.
        return new CoreArrayList(initialCapacity ?? 0, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateReadOnlyArrayList{TItem}(ICoreArrayList{TItem})"/>
    public ICoreArrayList<TItem> CreateReadOnlyArrayList<TItem>(ICoreArrayList<TItem> list)
    {
        if (list is null)
        {
            throw new ArgumentNullException(nameof(list));
        }

        // Returns the list itself if it is already a CoreReadOnlyArrayList, otherwise its own
        // AsReadOnly result when that is an ICoreArrayList<TItem>, and only then wraps it. Passing
        // an earlier result back in therefore returns it unchanged instead of adding another
        // wrapper.
        return list as CoreReadOnlyArrayList<TItem> ?? list.AsReadOnly() as ICoreArrayList<TItem> ?? new CoreReadOnlyArrayList<TItem>(list);
    }

    /// <see cref="ICoreCollectionFactory.CreateReadOnlyArrayList(ICoreArrayList{object})"/>
    public ICoreArrayList<object?> CreateReadOnlyArrayList(ICoreArrayList<object?> list)
    {
        if (list is null)
        {
            throw new ArgumentNullException(nameof(list));
        }

        // Same three-step fallback as the generic overload, using the non-generic read-only type.
        return list as CoreReadOnlyArrayList ?? list.AsReadOnly() as ICoreArrayList<object?> ?? new CoreReadOnlyArrayList(list);
    }

    /// <see cref="ICoreCollectionFactory.CreateListSegment{TItem}"/>
    public ICoreListSegment<TItem> CreateListSegment<TItem>(IList<TItem> list, NCObject? owner = null, int? startIndex = null, int? count = null, IEqualityComparer<TItem>? equalityComparer = null)
    {
        if (list is null)
        {
            throw new ArgumentNullException(nameof(list));
        }

        // startIndex defaults to 0 and must not be negative. Only the signs of the arguments are
        // checked here, not their range against the list's length.
        var s = startIndex ?? 0;

        if (s < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(startIndex), s, 0);
        }

        // count is checked only when it is given; for example, -1 throws, while null passes.
        if (count is < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(count), count.Value, 0);
        }

        // A null count selects the constructor that takes no count.
        return count is null ? new CoreListSegment<TItem>(list, s, equalityComparer) : new CoreListSegment<TItem>(list, s, count.Value, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateReadOnlyListSegment{TItem}(IEnumerable{TItem}, NCObject?, int, int, IEqualityComparer{TItem}?)"/>
    public ICoreReadOnlyListSegment<TItem> CreateReadOnlyListSegment<TItem>(IEnumerable<TItem> list, NCObject? owner = null, int? startIndex = null, int? count = null, IEqualityComparer<TItem>? equalityComparer = null)
    {
        if (list is null)
        {
            throw new ArgumentNullException(nameof(list));
        }

        var s = startIndex ?? 0;

        if (s < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(startIndex), s, 0);
        }

        if (count is < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(count), count.Value, 0);
        }

        // Any enumerable is turned into an IReadOnlyList<TItem> through the AsReadOnly extension
        // before segmenting, which is why this overload accepts IEnumerable rather than a list.
        IReadOnlyList<TItem> readOnlyList = list.AsReadOnly();

        return count is null ? new CoreReadOnlyListSegment<TItem>(readOnlyList, s, equalityComparer) : new CoreReadOnlyListSegment<TItem>(readOnlyList, s, count.Value, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreateReadOnlyListWithExclusion{TItem}(IEnumerable{TItem}, NCObject?, int, int, IEqualityComparer{TItem}?)"/>
    public ICoreReadOnlyListWithExclusion<TItem> CreateReadOnlyListWithExclusion<TItem>(IEnumerable<TItem> list, NCObject? owner = null, int offset = 0, int length = 0, IEqualityComparer<TItem>? equalityComparer = null)
    {
        if (list is null)
        {
            throw new ArgumentNullException(nameof(list));
        }

        // Unlike the segment methods, offset and length are passed on without any checks here.
        return new CoreReadOnlyListWithExclusion<TItem>(list.AsReadOnly(), offset, length, equalityComparer);
    }

    /// <summary>
    /// Creates a <see cref="ICoreBinaryHeap{T}"/> from a new instance of the <see cref="CoreBinaryHeap{T}"/> class.
    /// </summary>
    public ICoreBinaryHeap<TItem> CreateBinaryHeap<TItem>(NCObject? owner = null, int? initialCapacity = null, IComparer<TItem>? comparer = null, eCoreTriState autoClear = eCoreTriState.UseDefault)
    {
        // The nullable capacity is passed through as is, unlike CreateQueue, which substitutes 10.
        return new CoreBinaryHeap<TItem>(initialCapacity, comparer, autoClear);
    }

    /// <see cref="ICoreCollectionFactory.CreateQueue{TItem}"/>
    public ICoreQueue<TItem> CreateQueue<TItem>(NCObject? owner = null, int? initialCapacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, IEqualityComparer<TItem>? equalityComparer = null)
    {
        // A null capacity becomes 10.
        return new CoreQueue<TItem>(initialCapacity ?? 10, autoClear, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreatePrioritizedQueue{TPriority,TItem}(NCObject?, eCoreTriState, int?, Func{TPriority}?, Func{TPriority, (bool Found, TPriority NextHigherPriority)}?, IComparer{TPriority}?, IEqualityComparer{TItem}?)"/>
    public ICorePrioritizedQueue<TPriority, TItem> CreatePrioritizedQueue<TPriority, TItem>(NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        // Null comparers are replaced by the type defaults, so both queue implementations receive
        // non-null comparers.
        priorityComparer ??= Comparer<TPriority>.Default;
        itemEqualityComparer ??= EqualityComparer<TItem>.Default;

        // getDefaultPriority is called once, at creation, and the queue receives the resulting
        // value, not the callback. Without the callback the default of TPriority is used; for
        // example, null for a nullable enum.
        var defaultPriority = getDefaultPriority is null ? default! : getDefaultPriority();

        // A next-higher-priority callback selects the relay-based queue, which then needs neither
        // an enum nor a fixed list of priorities.
        if (getNextHigherPriority is not null)
        {
            return new CoreRelayComparerBasedPrioritizedQueue<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, getNextHigherPriority, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
        }

        // For Nullable<E> the underlying E is tested, so nullable enums are accepted; any other
        // type is tested as it is.
        if (!_reflectionHelper.IsNullable(typeof(TPriority), out Type? underlyingType))
        {
            underlyingType = typeof(TPriority);
        }

        // Without a callback only enum priorities can be listed, so any other priority type throws
        // ArgumentNullException naming getNextHigherPriority.
        if (!underlyingType.IsEnum)
        {
            throw new ArgumentNullException(nameof(getNextHigherPriority));
        }

        // Enum.GetValues yields the declared values of the enum, and Cast converts each to
        // TPriority; for TPriority = E?, each boxed E unboxes to E?.
        var priorities = Enum.GetValues(underlyingType).Cast<TPriority>();

        return new CoreFixedComparerBasedPrioritizedQueue<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, priorities, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
    }

    /// <see cref="ICoreCollectionFactory.CreatePrioritizedQueue{TPriority,TItem}(IEnumerable{TPriority}, NCObject?, eCoreTriState, int?, Func{TPriority}?, IComparer{TPriority}?, IEqualityComparer{TItem}?)"/>
    public ICorePrioritizedQueue<TPriority, TItem> CreatePrioritizedQueue<TPriority, TItem>(IEnumerable<TPriority> priorities, NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        // With an explicit list of priorities there is no enum requirement, and the given values
        // are used as supplied.
        if (priorities is null)
        {
            throw new ArgumentNullException(nameof(priorities));
        }

        priorityComparer ??= Comparer<TPriority>.Default;
        itemEqualityComparer ??= EqualityComparer<TItem>.Default;

        var defaultPriority = getDefaultPriority is null ? default! : getDefaultPriority();

        return new CoreFixedComparerBasedPrioritizedQueue<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, priorities, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
    }

    public ICoreAsyncQueue<TItem> CreateAsyncQueue<TItem>(NCObject? owner = null, int? initialCapacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, IEqualityComparer<TItem>? equalityComparer = null)
    {
        // The caller's comparer is adapted to the (item, exception) pairs the queue stores. With
        // none, null is passed on to CreateQueue.
        var itemEqualityComparer = equalityComparer is not null
            ? new CoreAsyncQueueItemEqualityComparer<TItem>(equalityComparer)
            : null;

        // Going through CreateQueue means its capacity default of 10 applies here too.
        return new CoreAsyncQueue<TItem>(CreateQueue<(TItem, Exception)>(owner, initialCapacity, autoClear, itemEqualityComparer));
    }

    public ICoreAsyncPrioritizedQueue<TPriority, TItem> CreateAsyncPrioritizedQueue<TPriority, TItem>(NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        // Adapts the item comparer to (item, exception) pairs. If it is null,
        // CreatePrioritizedQueue substitutes the default comparer for the tuple type.
        var comparer = itemEqualityComparer is not null
            ? new CoreAsyncQueueItemEqualityComparer<TItem>(itemEqualityComparer)
            : null;

        // Routing through CreatePrioritizedQueue keeps the same choice of implementation, so a
        // priority type that is not an enum still needs getNextHigherPriority here.
        return new CoreAsyncPrioritizedQueue<TPriority, TItem>(CreatePrioritizedQueue<TPriority, (TItem, Exception)>(owner, autoClear, initialCapacityPerPriority, getDefaultPriority, getNextHigherPriority, priorityComparer, comparer));
    }

    public ICoreAsyncPrioritizedQueue<TPriority, TItem> CreateAsyncPrioritizedQueue<TPriority, TItem>(IEnumerable<TPriority> priorities, NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        var comparer = itemEqualityComparer is not null
            ? new CoreAsyncQueueItemEqualityComparer<TItem>(itemEqualityComparer)
            : null;

        // Uses the explicit-priorities overload, so neither an enum nor a callback is needed.
        return new CoreAsyncPrioritizedQueue<TPriority, TItem>(CreatePrioritizedQueue<TPriority, (TItem, Exception)>(priorities, owner, autoClear, initialCapacityPerPriority, getDefaultPriority, priorityComparer, comparer));
    }

    /// <see cref="ICoreCollectionFactory.CreateStack{TItem}"/>
    public ICoreStack<TItem> CreateStack<TItem>(NCObject? owner = null, int? initialCapacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, IEqualityComparer<TItem>? equalityComparer = null)
    {
        // A null capacity becomes 10, matching CreateQueue.
        return new CoreStack<TItem>(initialCapacity ?? 10, autoClear, equalityComparer);
    }

    /// <see cref="ICoreCollectionFactory.CreatePrioritizedStack{TPriority,TItem}(NCObject?, eCoreTriState, int?, Func{TPriority}?, Func{TPriority, (bool Found, TPriority NextHigherPriority)}?, IComparer{TPriority}?, IEqualityComparer{TItem}?)"/>
    public ICorePrioritizedStack<TPriority, TItem> CreatePrioritizedStack<TPriority, TItem>(NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        // Mirrors CreatePrioritizedQueue: default comparers are substituted, and the default
        // priority is evaluated once, at creation.
        priorityComparer ??= Comparer<TPriority>.Default;
        itemEqualityComparer ??= EqualityComparer<TItem>.Default;

        var defaultPriority = getDefaultPriority is null ? default! : getDefaultPriority();

        // A callback selects the relay-based stack; otherwise TPriority, or its nullable
        // underlying type, must be an enum.
        if (getNextHigherPriority is not null)
        {
            return new CoreRelayComparerBasedPrioritizedStack<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, getNextHigherPriority, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
        }

        if (!_reflectionHelper.IsNullable(typeof(TPriority), out Type? underlyingType))
        {
            underlyingType = typeof(TPriority);
        }

        if (!underlyingType.IsEnum)
        {
            // Thrown for priority types that are not enums when no callback was given, naming the
            // missing callback.
            throw new ArgumentNullException(nameof(getNextHigherPriority));
        }

        var priorities = Enum.GetValues(underlyingType).Cast<TPriority>();

        return new CoreFixedComparerBasedPrioritizedStack<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, priorities, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
    }

    /// <see cref="ICoreCollectionFactory.CreatePrioritizedStack{TPriority,TItem}(IEnumerable{TPriority}, NCObject?, eCoreTriState, int?, Func{TPriority}?, IComparer{TPriority}?, IEqualityComparer{TItem}?)"/>
    public ICorePrioritizedStack<TPriority, TItem> CreatePrioritizedStack<TPriority, TItem>(IEnumerable<TPriority> priorities, NCObject? owner = null, eCoreTriState autoClear = eCoreTriState.UseDefault, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TItem>? itemEqualityComparer = null)
    {
        // The explicit-priorities overload has no enum requirement; only a null list is rejected.
        if (priorities is null)
        {
            throw new ArgumentNullException(nameof(priorities));
        }

        priorityComparer ??= Comparer<TPriority>.Default;
        itemEqualityComparer ??= EqualityComparer<TItem>.Default;

        var defaultPriority = getDefaultPriority is null ? default! : getDefaultPriority();

        return new CoreFixedComparerBasedPrioritizedStack<TPriority, TItem>(autoClear, initialCapacityPerPriority, defaultPriority, priorities, priorityComparer, itemEqualityComparer, _instancePoolFactory, _suspendableRelayFactory);
    }

    /// <see cref="ICoreCollectionFactory.CreateObservableCollection{TItem}"/>
    public ICoreObservableCollection<TItem> CreateObservableCollection<TItem>(NCObject? owner = null, int? initialCapacity = null, IEqualityComparer<TItem>? equalityComparer = null, bool useWeakEvents = false)
    {
        // The capacity is used only when set, which chooses between the two constructors.
        // useWeakEvents and both injected factories go to either one.
        return initialCapacity is null
            ? new CoreObservableCollection<TItem>(_suspendableRelayFactory, _eventFactory, equalityComparer, useWeakEvents)
            : new CoreObservableCollection<TItem>(_suspendableRelayFactory, _eventFactory, initialCapacity.Value, equalityComparer, useWeakEvents);
    }

    /// <see cref="ICoreCollectionFactory.CreatePolymorphList{TItemClass,TItemInterface}()"/>
    public ICorePolymorphList<TItemClass, TItemInterface> CreatePolymorphList<TItemClass, TItemInterface>()
        where TItemClass : class, TItemInterface
        where TItemInterface : class
    {
        // Builds the list with the constructor that takes no arguments.
        return new CorePolymorphList<TItemClass, TItemInterface>();
    }

    /// <see cref="ICoreCollectionFactory.CreatePolymorphList{TItemClass,TItemInterface}(ICorePolymorphListState{TItemClass}?, Func{TItemInterface, TItemClass?}?)"/>
    public ICorePolymorphList<TItemClass, TItemInterface> CreatePolymorphList<TItemClass, TItemInterface>(NCObject? owner = null, ICorePolymorphListState<TItemClass>? state = null, Func<TItemInterface, TItemClass?>? castOrConvert = null)
        where TItemClass : class, TItemInterface
        where TItemInterface : class
    {
        // state and castOrConvert are forwarded as given, including nulls.
        return new CorePolymorphList<TItemClass, TItemInterface>(state, castOrConvert);
    }

    /// <see cref="ICoreCollectionFactory.CreatePolymorphList(Type, Type)"/>
    public ICorePolymorphList CreatePolymorphList(Type typeOfClass, Type typeOfInterface)
    {
        // The checks run in order: null arguments, then value types for either type, then
        // assignability. For example, (string, IComparable) passes, while (int, IComparable) fails
        // as a value type before assignability is tested. This mirrors the generic constraints,
        // which MakeGenericType would otherwise reject with ArgumentException.
        if (typeOfClass is null)
        {
            throw new ArgumentNullException(nameof(typeOfClass));
        }

        if (typeOfInterface is null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (typeOfClass.IsValueType)
        {
            throw new CoreTypeNotSupportedException(typeOfClass);
        }

        if (typeOfInterface.IsValueType)
        {
            throw new CoreTypeNotSupportedException(typeOfInterface);
        }

        if (!typeOfInterface.IsAssignableFrom(typeOfClass))
        {
            throw new CoreInvalidCastException(typeOfClass, typeOfInterface);
        }

        // Closes CorePolymorphList over the checked runtime types and creates it without
        // constructor arguments.
        var genericType = typeof(CorePolymorphList<,>).MakeGenericType(typeOfClass, typeOfInterface);

        return (ICorePolymorphList)genericType.CreateInstance();
    }

    /// <see cref="ICoreCollectionFactory.CreatePolymorphList(Type, Type, ICorePolymorphListState?, Delegate?)"/>
    public ICorePolymorphList CreatePolymorphList(Type typeOfClass, Type typeOfInterface, NCObject? owner = null, ICorePolymorphListState? state = null, Delegate? castOrConvert = null)
    {
        // Same checks in the same order as the overload above, before any reflection runs.
        if (typeOfClass is null)
        {
            throw new ArgumentNullException(nameof(typeOfClass));
        }

        if (typeOfInterface is null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (typeOfClass.IsValueType)
        {
            throw new CoreTypeNotSupportedException(typeOfClass);
        }

        if (typeOfInterface.IsValueType)
        {
            throw new CoreTypeNotSupportedException(typeOfInterface);
        }

        if (!typeOfInterface.IsAssignableFrom(typeOfClass))
        {
            throw new CoreInvalidCastException(typeOfClass, typeOfInterface);
        }

        var genericType = typeof(CorePolymorphList<,>).MakeGenericType(typeOfClass, typeOfInterface);

        // The untyped state and delegate are passed as constructor arguments to the closed generic
        // type.
        return (ICorePolymorphList)genericType.CreateInstance(state, castOrConvert);
    }

    /// <see cref="ICoreCollectionFactory.CreateMultiPointerQueue{TItem}(NCObject?, int?, eCoreTriState, bool)"/>
    public ICoreMultiPointerQueue<TItem> CreateMultiPointerQueue<TItem>(NCObject? owner = null, int? initialCapacity = null, eCoreTriState autoClear = eCoreTriState.UseDefault, bool isThreadSafe = false)
    {
        // isThreadSafe chooses the concurrent implementation. The nullable capacity and autoClear
        // go unchanged to either one.
        return isThreadSafe ? new CoreConcurrentMultiPointerQueue<TItem>(initialCapacity, autoClear) : new CoreMultiPointerQueue<TItem>(initialCapacity, autoClear);
    }
}
