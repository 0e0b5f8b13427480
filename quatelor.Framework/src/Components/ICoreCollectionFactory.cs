/*
 * Factory contract for the framework's collections: delegate-backed relay lists, array lists, list
 * segments, heaps, queues, stacks, prioritized and async variants, observable collections,
 * polymorph lists and multi-pointer queues. Most methods take a leading NCObject parameter that
 * defaults to null, so later options are given by name. Capacities are nullable ints with null as
 * default, and autoClear is an eCoreTriState defaulting to UseDefault.
 */
using System;
using System.Collections.Generic;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  public interface ICoreCollectionFactory
  {
    /// <summary>
    /// Relay list: every list operation is supplied as an optional delegate, all null by default.
    /// For example, getCount backs Count and getItem/setItem back the indexer, while addIndexed
    /// returns an index, unlike add. indexOfRange and lastIndexOfRange take the item plus two ints.
    /// </summary>
    ICoreList<TItem> CreateRelayList<TItem>(
        NCObject p0 = null, // default
        Func<int>? getCount = null,
        Func<int, TItem?>? getItem = null,
        Action<int, TItem?>? setItem = null,
        Action<int, TItem?[], int, int>? copyTo = null,
        Func<TItem?, bool>? contains = null,
        Func<TItem?, int>? indexOf = null,
        Func<TItem?, int, int, int>? indexOfRange = null,
        Func<TItem?, int>? lastIndexOf = null,
        Func<TItem?, int, int, int>? lastIndexOfRange = null,
        Action? clear = null,
        Action<TItem?>? add = null,
        Func<TItem?, int>? addIndexed = null,
        Action<int, TItem?>? insert = null,
        Func<TItem?, bool>? remove = null,
        Action<int>? removeAt = null,
        IEqualityComparer<TItem?>? equalityComparer = null
      )
    ;

    /// <summary>
    /// Read-only counterpart takes the same lookup delegates as the relay list, without setItem,
    /// clear, add, addIndexed, insert, remove or removeAt.
    /// </summary>
    ICoreReadOnlyList<TItem> CreateRelayReadOnlyList<TItem>(
        NCObject p0 = null, // default
        Func<int> getCount = null,
        Func<int, TItem?>? getItem = null,
        Action<int, TItem?[], int, int>? copyTo = null,
        Func<TItem?, bool>? contains = null,
        Func<TItem?, int>? indexOf = null,
        Func<TItem?, int, int, int>? indexOfRange = null,
        Func<TItem?, int>? lastIndexOf = null,
        Func<TItem?, int, int, int>? lastIndexOfRange = null,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Typed array list with an optional starting capacity and an optional item equality comparer.
    /// </summary>
    ICoreArrayList<TItem> CreateArrayList<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Untyped form: it holds object? items and takes the non-generic
    /// System.Collections.IEqualityComparer instead of the generic one.
    /// </summary>
    ICoreArrayList<object?> CreateArrayList(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        System.Collections.IEqualityComparer? equalityComparer = null
    );

    /// <summary>
    /// Both overloads take an existing array list and return a read-only ICoreArrayList for it.
    /// They have no further options.
    /// </summary>
    ICoreArrayList<TItem> CreateReadOnlyArrayList<TItem>(ICoreArrayList<TItem> list);

    ICoreArrayList<object?> CreateReadOnlyArrayList(ICoreArrayList<object?> list);

    /// <summary>
    /// Segment over an IList, with startIndex and count both nullable and null by default.
    /// </summary>
    ICoreListSegment<TItem> CreateListSegment<TItem>(
        IList<TItem> list,
        NCObject p1 = null, // default
        int? startIndex = default,
        int? count = default,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Read-only segment; unlike the writable one, it accepts any IEnumerable rather than an IList.
    /// </summary>
    ICoreReadOnlyListSegment<TItem> CreateReadOnlyListSegment<TItem>(
        IEnumerable<TItem> list,
        NCObject p1 = null, // default
        int? startIndex = default,
        int? count = default,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Read-only view with exclusion over an IEnumerable, where offset and length are plain ints
    /// defaulting to 0.
    /// </summary>
    ICoreReadOnlyListWithExclusion<TItem> CreateReadOnlyListWithExclusion<TItem>(
        IEnumerable<TItem> list,
        NCObject p1 = null, // default
        int offset = 0,
        int length = 0,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Binary heap ordered by an optional IComparer, with a tri-state autoClear setting.
    /// </summary>
    ICoreBinaryHeap<TItem> CreateBinaryHeap<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        IComparer<TItem?>? comparer = null,
        eCoreTriState autoClear = eCoreTriState.UseDefault
    );

    /// <summary>
    /// Queue with an optional capacity, an autoClear setting and an item equality comparer.
    /// </summary>
    ICoreQueue<TItem> CreateQueue<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Prioritized queue whose priorities are described by delegates. getDefaultPriority yields the
    /// default priority, and getNextHigherPriority returns a flag telling whether a higher priority
    /// exists, together with that priority. Capacity is given per priority.
    /// </summary>
    ICorePrioritizedQueue<TPriority, TItem> CreatePrioritizedQueue<TPriority, TItem>(
        NCObject p0 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
    );

    /// <summary>
    /// This overload takes the priorities as an explicit sequence, so it has no
    /// getNextHigherPriority delegate.
    /// </summary>
    ICorePrioritizedQueue<TPriority, TItem> CreatePrioritizedQueue<TPriority, TItem>(
        IEnumerable<TPriority?> priorities,
        NCObject p1 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
    );

    /// <summary>
    /// Async queue with the same options as CreateQueue.
    /// </summary>
    ICoreAsyncQueue<TItem> CreateAsyncQueue<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        IEqualityComparer<TItem?>? equalityComparer = null
      )
    ;

    /// <summary>
    /// Async prioritized queue with the same delegate-based priority options as
    /// CreatePrioritizedQueue.
    /// </summary>
    ICoreAsyncPrioritizedQueue<TPriority, TItem> CreateAsyncPrioritizedQueue<TPriority, TItem>(
        NCObject p0 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
      )
    ;

    /// <summary>
    /// Async prioritized queue taking an explicit priorities sequence instead of
    /// getNextHigherPriority.
    /// </summary>
    ICoreAsyncPrioritizedQueue<TPriority, TItem> CreateAsyncPrioritizedQueue<TPriority, TItem>(
        IEnumerable<TPriority?> priorities,
        NCObject p1 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
    );

    /// <summary>
    /// Stack with an optional capacity, an autoClear setting and an item equality comparer.
    /// </summary>
    ICoreStack<TItem> CreateStack<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        IEqualityComparer<TItem?>? equalityComparer = null
    );

    /// <summary>
    /// Prioritized stack whose priorities are described by delegates, as in CreatePrioritizedQueue.
    /// </summary>
    ICorePrioritizedStack<TPriority, TItem> CreatePrioritizedStack<TPriority, TItem>(
        NCObject p0 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        Func<TPriority, (bool hasNextHigherPriority, TPriority nextHigherPriority)>? getNextHigherPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
    );

    /// <summary>
    /// Prioritized stack taking an explicit priorities sequence instead of getNextHigherPriority.
    /// </summary>
    ICorePrioritizedStack<TPriority, TItem> CreatePrioritizedStack<TPriority, TItem>(
        IEnumerable<TPriority?> priorities,
        NCObject p1 = null, // default
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        int? initialCapacityPerPriority = default,
        Func<TPriority>? getDefaultPriority = null,
        IComparer<TPriority?>? priorityComparer = null,
        IEqualityComparer<TItem?>? itemEqualityComparer = null
    );

    /// <summary>
    /// Observable collection; useWeakEvents defaults to false.
    /// </summary>
    ICoreObservableCollection<TItem> CreateObservableCollection<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        IEqualityComparer<TItem?>? equalityComparer = null,
        bool useWeakEvents = false
      )
    ;

    /// <summary>
    /// Polymorph list in which TItemClass must be a class implementing TItemInterface; this
    /// overload takes no options.
    /// </summary>
    ICorePolymorphList<TItemClass, TItemInterface> CreatePolymorphList<TItemClass, TItemInterface>()
      where TItemClass : class, TItemInterface
      where TItemInterface : class
    ;

    /// <summary>
    /// Adds an optional state and a castOrConvert delegate that maps a TItemInterface to a
    /// TItemClass.
    /// </summary>
    ICorePolymorphList<TItemClass, TItemInterface> CreatePolymorphList<TItemClass, TItemInterface>(
        NCObject p0 = null, // default
        ICorePolymorphListState<TItemClass>? state = null,
        Func<TItemInterface, TItemClass>? castOrConvert = null
      )
      where TItemClass : class, TItemInterface
      where TItemInterface : class
    ;

    /// <summary>
    /// Non-generic forms receive the class and interface as Type values and return an untyped
    /// ICorePolymorphList.
    /// </summary>
    ICorePolymorphList CreatePolymorphList(
      Type typeOfClass,
      Type typeOfInterface
    );

    /// <summary>
    /// Here castOrConvert is an untyped Delegate and state is the non-generic
    /// ICorePolymorphListState.
    /// </summary>
    ICorePolymorphList CreatePolymorphList(
        Type typeOfClass,
        Type typeOfInterface,
        NCObject p2 = null, // default
        ICorePolymorphListState? state = null,
        Delegate? castOrConvert = null
      )
    ;

    /// <summary>
    /// Multi-pointer queue; isThreadSafe defaults to false.
    /// </summary>
    ICoreMultiPointerQueue<TItem> CreateMultiPointerQueue<TItem>(
        NCObject p0 = null, // default
        int? initialCapacity = default,
        eCoreTriState autoClear = eCoreTriState.UseDefault,
        bool isThreadSafe = false
      )
    ;
  }
}
