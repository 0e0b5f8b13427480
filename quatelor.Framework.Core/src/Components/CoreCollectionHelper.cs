/*
 * Provides reusable collection routines: a lazy walk over an item and its sub-items that yields
 * each newly seen item at most once, an in-place quicksort over a list or a range of it, a binary
 * search that returns a match index or the complement of the insertion point, counting ForEach
 * loops with optional skip and break callbacks, and lock-free increment and decrement of integer
 * counts held in a ConcurrentDictionary. The walk takes a visited-set and pending-queue pair from
 * a pool kept per item type, finds that pool through a dictionary keyed by the type, and gives the
 * pair back when enumeration ends or the enumerator is disposed. The Sort, BinarySearch and
 * ForEach overloads check their arguments, then call a shared internal routine or switch on the
 * collection's runtime type, using indexed loops for IList and IReadOnlyList. DecrementOrRemove
 * writes the invalid marker into an entry before removing it, and Increment and Decrement wait
 * while they see that marker.
 */
using System.Collections.Concurrent;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// The only instance state is the pool factory and the per-item-type cache map. Apart from the
/// walk, the methods here work only on their arguments and use this only when building exceptions.
/// </summary>
public sealed class CoreCollectionHelper : ICoreCollectionHelper
{

   #region "Fields"

   /// <summary>
   /// Used only when a GetSubItemsCache&lt;TItem&gt; is first built for an item type, to create
   /// that type's pool of visited/pending pairs.
   /// </summary>
   private readonly ICoreInstancePoolFactory _instancePoolFactory;
   /// <summary>
   /// Maps an item type to its GetSubItemsCache&lt;TItem&gt;, stored under the non-generic base so
   /// one map holds every item type. GetGetSubItemsCache relies on the value for typeof(TItem)
   /// always being the matching closed type when it casts.
   /// </summary>
   private readonly ConcurrentDictionary<Type, GetSubItemsCache> _getSubItemsCacheByTypeOfItem;

   #endregion

   #region "Constructor"

   /// <summary>
   /// A null factory is rejected here; otherwise the failure would surface only on the first
   /// GetSubItems walk of a new item type.
   /// </summary>
   public CoreCollectionHelper(ICoreInstancePoolFactory instancePoolFactory)
   {
      if (instancePoolFactory == null)
         throw new ArgumentNullException(nameof(instancePoolFactory));
      _instancePoolFactory = instancePoolFactory;
      _getSubItemsCacheByTypeOfItem = new ConcurrentDictionary<Type, GetSubItemsCache>();
   }

   #endregion

   /// <summary>
   /// Returns the cache for TItem and builds it on first use. GetOrAdd may run the factory more
   /// than once when threads race for a new type, but only one result is stored and all callers get
   /// that one.
   /// </summary>
   private GetSubItemsCache<TItem> GetGetSubItemsCache<TItem>()
   {
      return (GetSubItemsCache<TItem>)_getSubItemsCacheByTypeOfItem.GetOrAdd(typeof(TItem), CreateGetSubItemsCache);
   }

   /// <summary>
   /// Closes GetSubItemsCache&lt;&gt; over the runtime item type, because the type argument is only
   /// available here as a Type value. It constructs the cache through the CreateInstance helper,
   /// passing this helper as the owner argument of the internal constructor.
   /// </summary>
   private GetSubItemsCache CreateGetSubItemsCache(Type typeOfItem)
   {
      return (GetSubItemsCache)typeof(GetSubItemsCache<>).MakeGenericType(typeOfItem).CreateInstance(this);
   }

   #region "GetSubItemsCache"

   /// <summary>
   /// Non-generic base with no members of its own, so caches for different item types fit in one
   /// dictionary.
   /// </summary>
   private abstract class GetSubItemsCache
   {
      protected GetSubItemsCache()
      {
      }
   }

   /// <summary>
   /// For one item type, keeps a pool of visited-set and pending-queue pairs so that repeated walks
   /// can reuse the collections.
   /// </summary>
   private sealed class GetSubItemsCache<TItem> : GetSubItemsCache
   {
      private readonly ICoreInstancePool<(HashSet<TItem> VisitedItems, CoreQueue<TItem> PendingItems)> _instancePool;

      /// <summary>
      /// Given to the pool together with the factory below. It empties both collections so that a
      /// pair starting a new walk holds no items from an earlier one, which would otherwise be
      /// skipped as already visited.
      /// </summary>
      private static void Cleanup((HashSet<TItem> VisitedItems, CoreQueue<TItem> PendingItems) instance)
      {
         instance.VisitedItems.Clear();
         instance.PendingItems.Clear();
      }

      /// <summary>
      /// The factory lambda builds an empty set and an empty queue for each new pooled pair, and
      /// Cleanup is passed alongside it.
      /// </summary>
      internal GetSubItemsCache(CoreCollectionHelper owner)
      {
         _instancePool = owner._instancePoolFactory.CreateInstancePool(() => (new HashSet<TItem>(), new CoreQueue<TItem>()), null, 0, null, null, Cleanup, true);
      }

      /// <summary>
      /// The pair returned here belongs to the walk until it is passed to RecycleInstance.
      /// </summary>
      internal (HashSet<TItem> VisitedItems, CoreQueue<TItem> PendingItems) GetInstance()
      {
         return _instancePool.GetInstance();
      }

      /// <summary>
      /// Must receive the same pair that GetInstance handed out, once the walk no longer touches
      /// it.
      /// </summary>
      internal void RecycleInstance((HashSet<TItem> VisitedItems, CoreQueue<TItem> PendingItems) instance)
      {
         _instancePool.Recycle(instance);
      }
   }

   #endregion

   /// <summary>
   /// Walks outward from initialItem. It expands each accepted item with getSubItemsCallback and
   /// yields every newly seen sub-item that passes conditionCallback. Because this is an iterator,
   /// nothing runs until the caller starts enumerating, and that includes the null checks. With
   /// recursive false, only the initial item's direct sub-items are produced. Items are compared
   /// with the HashSet's default equality, so an item reachable along several paths or through a
   /// cycle is yielded once.
   /// </summary>
   public IEnumerable<TItem> GetSubItems<TItem>(TItem initialItem, Func<TItem, IEnumerable<TItem>> getSubItemsCallback,
      Func<TItem, bool> conditionCallback = null, NCObject caller = null, bool recursive = true, bool includeInitialItem = false)
   {
      // The cast to Object lets the null check compile for any TItem. A value-type item boxes to a
      // non-null reference and never throws.
      if ((Object)initialItem == null)
         throw new ArgumentNullException(nameof(initialItem));
      if (getSubItemsCallback == null)
         throw new ArgumentNullException(nameof(getSubItemsCallback));

      // A rejected initial item ends the walk before anything is yielded and before a pooled pair
      // is taken, even when includeInitialItem is true.
      if (conditionCallback != null && !conditionCallback(initialItem))
         yield break;

      if (includeInitialItem)
         yield return initialItem;

      // The cache and pair are taken only after the optional initial yield, so a caller that stops
      // after that first item never touches the pool.
      GetSubItemsCache<TItem> cache = GetGetSubItemsCache<TItem>();

      (HashSet<TItem> VisitedItems, CoreQueue<TItem> PendingItems) instance = cache.GetInstance();
      // Unpacked into locals so the same set and queue are passed to every sub-item pass and
      // handed back together in finally.
      HashSet<TItem> visitedItems = instance.VisitedItems;
      CoreQueue<TItem> pendingItems = instance.PendingItems;
      // Inside an iterator, the finally block runs when enumeration finishes or when the
      // enumerator is disposed, as foreach does on break. The pair goes back to the pool only in
      // those two cases.
      try
      {
         // Marking the initial item visited first keeps a cycle back to it from yielding it again
         // or expanding it a second time.
         visitedItems.Add(initialItem);
         // Each pass expands currentItem and then takes the next pending item; the same pass fills
         // the queue. Example with recursive true, where A has sub-items B and C and B has
         // sub-item A. Pass one yields B and C and queues both. Pass two, on B, finds A already
         // visited. Pass three, on C, finds nothing, and the walk ends.
         for (TItem currentItem = initialItem ;; )
         {
            // Get sub-items of current item.

            // Add new sub-items to respective collections.
            foreach (TItem subItem in GetSubItemsOfItem(getSubItemsCallback, conditionCallback, recursive, visitedItems, pendingItems, currentItem))
               yield return subItem;

            // Dequeue next pending item. If none is available, exit.
            if (!pendingItems.Dequeue(out currentItem))
               break;
         }
      }
      finally
      {
         // The pair is returned even when a callback throws or the caller stops early, so later
         // walks of this item type can reuse it.
         cache.RecycleInstance((visitedItems, pendingItems));
      }
   }

   /// <summary>
   /// Calls getSubItemsCallback once for currentItem and picks the sub-item loop by the runtime
   /// type of the result. A null result counts as no sub-items. The returned sequence is lazy, so
   /// visited and pending change only while the caller enumerates it.
   /// </summary>
   private static IEnumerable<TItem> GetSubItemsOfItem<TItem>(Func<TItem, IEnumerable<TItem>> getSubItemsCallback,
      Func<TItem, bool> conditionCallback, bool recursive, HashSet<TItem> visitedItems, CoreQueue<TItem> pendingItems, TItem currentItem)
   {
      IEnumerable<TItem> subItemsOfCurrentItem = getSubItemsCallback(currentItem);
      switch (subItemsOfCurrentItem)
      {
         case null:
            return Enumerable.Empty<TItem>();
         // IList is tested before IReadOnlyList, so a type implementing both, such as List<T>,
         // takes the IList loop. The static type of the pattern variable is what selects the
         // overload.
         case IList<TItem> subItems:
            return GetSubItemsFromSubItems(conditionCallback, recursive, visitedItems, pendingItems, subItems);
         case IReadOnlyList<TItem> subItems:
            return GetSubItemsFromSubItems(conditionCallback, recursive, visitedItems, pendingItems, subItems);
         // Any other sequence is walked with its own enumerator.
         default:
            return GetSubItemsFromSubItems(conditionCallback, recursive, visitedItems, pendingItems, subItemsOfCurrentItem);
      }
   }

   /// <summary>
   /// Fallback for plain sequences. The visited check comes before the condition, so a sub-item the
   /// condition rejects is still recorded as visited. It is never yielded or expanded, even if a
   /// later parent reaches it again.
   /// </summary>
   private static IEnumerable<TItem> GetSubItemsFromSubItems<TItem>(Func<TItem, bool> conditionCallback, bool recursive, HashSet<TItem> visitedItems,
      CoreQueue<TItem> pendingItems, IEnumerable<TItem> subItems)
   {
      foreach (TItem subItem in subItems)
      {
         if (!visitedItems.Add(subItem))
            continue;
         if (conditionCallback != null && !conditionCallback(subItem))
            continue;
         // Only accepted items are queued, so a rejected item's sub-items are reached only through
         // other accepted parents.
         if (recursive)
            pendingItems.Enqueue(subItem);
         yield return subItem;
      }
   }

   /// <summary>
   /// Same rules as the sequence overload, using indexed access. Count is read once before the
   /// loop, so the list must keep its size while this runs; a callback that shrinks it would push
   /// the index past the end.
   /// </summary>
   private static IEnumerable<TItem> GetSubItemsFromSubItems<TItem>(Func<TItem, bool> conditionCallback, bool recursive, HashSet<TItem> visitedItems,
      CoreQueue<TItem> pendingItems, IReadOnlyList<TItem> list)
   {
      int numberOfSubItems = list.Count;
      for (int i = 0; i < numberOfSubItems; i++)
      {
         TItem subItem = list[i];
         if (!visitedItems.Add(subItem))
            continue;
         if (conditionCallback != null && !conditionCallback(subItem))
            continue;
         if (recursive)
            pendingItems.Enqueue(subItem);
         yield return subItem;
      }
   }

   /// <summary>
   /// Twin of the IReadOnlyList overload, needed because IList&lt;TItem&gt; does not derive from
   /// IReadOnlyList&lt;TItem&gt; and so cannot bind to that parameter.
   /// </summary>
   private static IEnumerable<TItem> GetSubItemsFromSubItems<TItem>(Func<TItem, bool> conditionCallback, bool recursive, HashSet<TItem> visitedItems,
      CoreQueue<TItem> pendingItems, IList<TItem> list)
   {
      int numberOfSubItems = list.Count;
      for (int i = 0; i < numberOfSubItems; i++)
      {
         TItem subItem = list[i];
         if (!visitedItems.Add(subItem))
            continue;
         if (conditionCallback != null && !conditionCallback(subItem))
            continue;
         // With recursive false nothing is queued, so GetSubItems stops after the initial item's
         // pass.
         if (recursive)
            pendingItems.Enqueue(subItem);
         yield return subItem;
      }
   }

   /// <summary>
   /// Sorts the whole list in place with the default comparer of TItem. An empty list gives right =
   /// -1, and SortInternal returns at once.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      SortInternal(list, Comparer<TItem>.Default.Compare, 0, list.Count - 1);
   }

   /// <summary>
   /// Sorts count items starting at startIndex; startIndex may equal list.Count only when count is
   /// 0. Example with a list of 6 and startIndex 2: maxCount is 4, so count 3 passes and sorts
   /// indices 2 to 4, while count 5 throws.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list, int startIndex, int count)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      if (startIndex < 0)
         throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
      if (startIndex > list.Count)
         throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, list.Count);
      if (count < 0)
         throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
      int maxCount = list.Count - startIndex;
      if (count > maxCount)
         throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
      // The last index is startIndex + count - 1, so count 0 puts right below left and nothing is
      // sorted.
      SortInternal(list, Comparer<TItem>.Default.Compare, startIndex, startIndex + count - 1);
   }

   /// <summary>
   /// Passes the comparer's Compare method as a Comparison delegate so that all sort overloads
   /// share one routine.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list, IComparer<TItem> comparer)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      if (comparer == null)
         throw new ArgumentNullException(nameof(comparer));
      SortInternal(list, comparer.Compare, 0, list.Count - 1);
   }

   /// <summary>
   /// Combines the comparer form with the same range checks as the ranged default-comparer
   /// overload.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list, IComparer<TItem> comparer, int startIndex, int count)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      if (comparer == null)
         throw new ArgumentNullException(nameof(comparer));
      if (startIndex < 0)
         throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
      if (startIndex > list.Count)
         throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, list.Count);
      if (count < 0)
         throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
      int maxCount = list.Count - startIndex;
      if (count > maxCount)
         throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
      SortInternal(list, comparer.Compare, startIndex, startIndex + count - 1);
   }

   /// <summary>
   /// The delegate is used directly as the comparison for the whole list.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list, Comparison<TItem> comparison)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      if (comparison == null)
         throw new ArgumentNullException(nameof(comparison));
      SortInternal(list, comparison, 0, list.Count - 1);
   }

   /// <summary>
   /// Same range checks as the other ranged overloads, using the caller's delegate.
   /// </summary>
   public void Sort<TItem>(IList<TItem> list, Comparison<TItem> comparison, int startIndex, int count)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      if (comparison == null)
         throw new ArgumentNullException(nameof(comparison));
      if (startIndex < 0)
         throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
      if (startIndex > list.Count)
         throw new CoreArgumentValueTooHighException(nameof(startIndex), startIndex, list.Count);
      if (count < 0)
         throw new CoreArgumentValueTooLowException(nameof(count), count, 0);
      int maxCount = list.Count - startIndex;
      if (count > maxCount)
         throw new CoreArgumentValueTooHighException(nameof(count), count, maxCount);
      SortInternal(list, comparison, startIndex, startIndex + count - 1);
   }

   /// <summary>
   /// Quicksort over the inclusive range left..right, with the middle element as pivot and
   /// Hoare-style partitioning. After partitioning, a recursive call sorts left..b and the do loop
   /// handles a..right with a new left, so each partition makes only one recursive call. The sort
   /// is not stable: equal items can change order.
   /// </summary>
   private static void SortInternal<TItem>(IList<TItem> list, Comparison<TItem> comparison, int left, int right)
   {
      // Ranges of zero or one item are already sorted. This also covers the empty list, where
      // right is -1.
      if (left >= right)
         return;
      do
      {
         int a = left;
         int b = right;
         // The pivot value is copied out before any swaps, so moving the pivot's slot does not
         // change what the scans compare against.
         TItem pivot = list[(left + right) / 2];
         // Trace on [3, 1, 2] with left 0 and right 2. The pivot is 1; a stops at 0 (value 3) and
         // b steps down to 1 (value 1). The swap gives [1, 3, 2] with a 1 and b 0. Then left
         // becomes 1 and the pivot is 3; a stays 1 and b stays 2. The swap gives [1, 2, 3] with a
         // 2 and b 1, and both parts are done.
         while (a <= b)
         {
            // ReSharper disable once LoopVariableIsNeverChangedInsideLoop
            while (comparison(list[a], pivot) < 0)
               a++;
            // Each scan stops at an item equal to the pivot, so with a consistent comparison the
            // pivot value bounds both scans.
            while (comparison(list[b], pivot) > 0)
               b--;
            // Items equal to the pivot are swapped as well, which keeps both scans moving on runs
            // of equal values.
            if (a <= b)
            {
               (list[a], list[b]) = (list[b], list[a]);
               a++;
               b--;
            }
         }
         // Items in left..b are all not greater than the pivot and items in a..right are all not
         // less, so the two parts can be sorted separately.
         if (left < b)
            SortInternal(list, comparison, left, b);
         // The right part is handled by the next turn of the do loop instead of a second recursive
         // call.
         if (a < right)
            left = a;
         else
            break;
      }
      while (true);
   }

   /// <summary>
   /// Searches items, which must be sorted ascending by the keys getKeyCallback extracts, for key.
   /// It returns the index of a match, or the bitwise complement of the index where key would be
   /// inserted, which is always negative.
   /// </summary>
   public int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback, IComparer<TKey> comparer)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (getKeyCallback == null)
         throw new ArgumentNullException(nameof(getKeyCallback));
      if (comparer == null)
         throw new ArgumentNullException(nameof(comparer));

      return BinarySearchInternal(items, key, getKeyCallback, comparer.Compare);
   }

   /// <summary>
   /// Same search with a Comparison delegate in place of a comparer.
   /// </summary>
   public int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback, Comparison<TKey> comparison)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (getKeyCallback == null)
         throw new ArgumentNullException(nameof(getKeyCallback));
      if (comparison == null)
         throw new ArgumentNullException(nameof(comparison));

      return BinarySearchInternal(items, key, getKeyCallback, comparison);
   }

   /// <summary>
   /// Same search, comparing keys with the default comparer of TKey.
   /// </summary>
   public int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (getKeyCallback == null)
         throw new ArgumentNullException(nameof(getKeyCallback));

      return BinarySearchInternal(items, key, getKeyCallback, Comparer<TKey>.Default.Compare);
   }

   /// <summary>
   /// Searches the items themselves, with no separate key.
   /// </summary>
   public int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key, IComparer<TItem> comparer)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (comparer == null)
         throw new ArgumentNullException(nameof(comparer));

      // The identity key selector lets each item serve as its own key.
      return BinarySearchInternal(items, key, item => item, comparer.Compare);
   }

   public int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key, Comparison<TItem> comparison)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (comparison == null)
         throw new ArgumentNullException(nameof(comparison));

      return BinarySearchInternal(items, key, item => item, comparison);
   }

   /// <summary>
   /// Item search with the default comparer of TItem.
   /// </summary>
   public int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));

      return BinarySearchInternal(items, key, item => item, Comparer<TItem>.Default.Compare);
   }

   /// <summary>
   /// Lists are indexed directly. Any other sequence is passed through AsList first and searched as
   /// a list.
   /// </summary>
   private static int BinarySearchInternal<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback, Comparison<TKey> comparison)
   {
      switch (items)
      {
         case IList<TItem> list: return BinarySearchInternal(list, key, getKeyCallback, comparison);
         case IReadOnlyList<TItem> list: return BinarySearchInternal(list, key, getKeyCallback, comparison);
         default: return BinarySearchInternal(items.AsList(), key, getKeyCallback, comparison);
      }
   }

   /// <summary>
   /// Checks both ends first so the loop starts with list[left] &lt; key &lt; list[right]. An empty
   /// list and a key below the first item both return -1, which is ~0, the insertion point 0.
   /// Example with keys 10, 20, 30, 40, 50 and key 35: mid 2 (30) is less, so left becomes 3. Mid 3
   /// (40) is greater and list[2] (30) is less, so it returns ~3, which is -4.
   /// </summary>
   private static int BinarySearchInternal<TKey, TItem>(IList<TItem> list, TKey key, Func<TItem, TKey> getKeyCallback, Comparison<TKey> comparison)
   {
      int count = list.Count;
      if (count == 0)
         return -1;
      int cmp = comparison(getKeyCallback(list[0]), key);
      if (cmp == 0)
         return 0;
      if (cmp > 0)
         return -1;
      int left = 0;
      int right = count - 1;
      cmp = comparison(getKeyCallback(list[right]), key);
      if (cmp == 0)
         return right;
      // A key above the last item is inserted at the end, giving ~count.
      if (cmp < 0)
         return ~count;
      // right only moves to an index whose item is not less than key, and left only moves to one
      // past an item less than key. The loop therefore ends with left equal to right.
      while (left < right)
      {
         int mid = (left + right) / 2;
         // With equal keys, the first match hit is returned, which is not necessarily the lowest.
         // For 1, 2, 2, 2, 2, 3 and key 2, the first mid is 2 while the lowest match is 1.
         cmp = comparison(getKeyCallback(list[mid]), key);
         if (cmp < 0)
            left = mid + 1;
         else if (cmp > 0)
         {
            // mid - 1 never drops below zero here. list[0] is known to be less than key, so mid 0
            // cannot compare greater, and when mid equals a raised left, mid - 1 is the earlier
            // mid that compared less. If the item just below mid is less, mid is the insertion
            // point.
            cmp = comparison(getKeyCallback(list[mid - 1]), key);
            if (cmp < 0)
               return ~mid;
            right = mid - 1;
         }
         else
            return mid;
      }
      // After the loop, left equals right and its item is not less than key, so it is either the
      // match or the insertion point.
      if (left < count && comparison(getKeyCallback(list[left]), key) == 0)
         return left;
      return ~left;
   }

   /// <summary>
   /// Same algorithm as the IList overload, for IReadOnlyList inputs; the two must be changed
   /// together.
   /// </summary>
   private static int BinarySearchInternal<TKey, TItem>(IReadOnlyList<TItem> list, TKey key, Func<TItem, TKey> getKeyCallback, Comparison<TKey> comparison)
   {
      int count = list.Count;
      if (count == 0)
         return -1;
      int cmp = comparison(getKeyCallback(list[0]), key);
      if (cmp == 0)
         return 0;
      if (cmp > 0)
         return -1;
      int left = 0;
      int right = count - 1;
      cmp = comparison(getKeyCallback(list[right]), key);
      if (cmp == 0)
         return right;
      if (cmp < 0)
         return ~count;
      while (left < right)
      {
         int mid = (left + right) / 2;
         cmp = comparison(getKeyCallback(list[mid]), key);
         if (cmp < 0)
            left = mid + 1;
         else if (cmp > 0)
         {
            cmp = comparison(getKeyCallback(list[mid - 1]), key);
            if (cmp < 0)
               return ~mid;
            right = mid - 1;
         }
         else
            return mid;
      }
      if (left < count && comparison(getKeyCallback(list[left]), key) == 0)
         return left;
      return ~left;
   }

   /// <summary>
   /// Exchanges two items through the list indexer. Range checks on a and b are left to that
   /// indexer, and a equal to b leaves the list unchanged.
   /// </summary>
   public void Swap<TItem>(IList<TItem> list, int a, int b)
   {
      if (list == null)
         throw new ArgumentNullException(nameof(list));
      (list[a], list[b]) = (list[b], list[a]);
   }

   /// <summary>
   /// Calls itemCallback on every item and returns how many calls were made. A collection
   /// implementing ICoreForEach runs its own loop. IList and IReadOnlyList are walked by index with
   /// Count read once, so callbacks must not change the list's size. Anything else uses foreach.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            // The count returned here comes from that collection's own ForEach.
            return forEach.ForEach(itemCallback);
         case IList<TItem> list:
         {
            int count = list.Count;
            for (int index = 0; index < count; index++)
               itemCallback(list[index]);
            return count;
         }
         case IReadOnlyList<TItem> list:
         {
            int count = list.Count;
            for (int index = 0; index < count; index++)
               itemCallback(list[index]);
            return count;
         }
         default:
         {
            int counter = 0;
            foreach (TItem item in items)
            {
               itemCallback(item);
               counter++;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Items for which skipItem returns true are not passed to itemCallback and are not counted.
   /// Example: items 1 to 5 with skipItem x =&gt; x % 2 == 0 call itemCallback on 1, 3 and 5 and
   /// return 3.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<TItem, bool> skipItem)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (skipItem == null)
         throw new ArgumentNullException(nameof(skipItem));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            return forEach.ForEach(itemCallback, skipItem);
         case IList<TItem> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (skipItem(item))
                  continue;
               itemCallback(item);
               counter++;
            }
            return counter;
         }
         case IReadOnlyList<TItem> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (skipItem(item))
                  continue;
               itemCallback(item);
               counter++;
            }
            return counter;
         }
         default:
         {
            int counter = 0;
            foreach (TItem item in items)
            {
               if (skipItem(item))
                  continue;
               itemCallback(item);
               counter++;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// breakCondition is asked once before the first item and again after each item, skipped or not.
   /// If it is already true at the start, nothing runs, cancelled is true and 0 is returned.
   /// Otherwise the item just handled still counts, and cancelled is true even when the break comes
   /// after the last item.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (skipItem == null)
         throw new ArgumentNullException(nameof(skipItem));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            return forEach.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
         case IList<TItem> list:
         {
            // An already-true condition returns 0 with cancelled true, even for an empty list.
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            // cancelled is set before the loop so that every path out of it leaves the out value
            // assigned.
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (!skipItem(item))
               {
                  itemCallback(item);
                  counter++;
               }
               // The check also follows skipped items, so a long run of skipped items can still be
               // cancelled.
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<TItem> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (!skipItem(item))
               {
                  itemCallback(item);
                  counter++;
               }
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (TItem item in items)
            {
               if (!skipItem(item))
               {
                  itemCallback(item);
                  counter++;
               }

               // Leaving the foreach with break disposes the enumerator, as foreach does on any
               // exit.
               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// The break overload without skipping, so the count equals the number of callback calls.
   /// Example: with five items and a breakCondition that turns true during the second callback,
   /// there are two calls, the method returns 2 and cancelled is true.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            return forEach.ForEach(itemCallback, breakCondition, out cancelled);
         case IList<TItem> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               itemCallback(item);
               counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<TItem> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               itemCallback(item);
               counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (TItem item in items)
            {
               itemCallback(item);
               counter++;

               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// itemCallback returns a flag here, and only true results are counted. Every item up to the
   /// break is still visited, and the break check follows each item whatever its flag.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            return forEach.ForEach(itemCallback, breakCondition, out cancelled);
         case IList<TItem> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (itemCallback(item))
                  counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<TItem> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (itemCallback(item))
                  counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (TItem item in items)
            {
               if (itemCallback(item))
                  counter++;

               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Counts the items for which itemCallback returns true; the callback is called on every item.
   /// </summary>
   public int ForEach<TItem>(IEnumerable<TItem> items, Func<TItem, bool> itemCallback)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));

      switch (items)
      {
         case ICoreForEach<TItem> forEach:
            return forEach.ForEach(itemCallback);
         case IList<TItem> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (itemCallback(item))
                  counter++;
            }
            return counter;
         }
         case IReadOnlyList<TItem> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               TItem item = list[index];
               if (itemCallback(item))
                  counter++;
            }
            return counter;
         }
         default:
            // LINQ Count with a predicate calls the callback on every item and counts the true
            // results, matching the list branches.
            return items.Count(itemCallback);
      }
   }

   /// <summary>
   /// Key-value form of the plain ForEach: each pair's Key and Value are passed as separate
   /// arguments, and ICoreForEach&lt;TKey, TItem&gt; collections run their own loop.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               itemCallback(item.Key, item.Value);
            }
            return count;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               itemCallback(item.Key, item.Value);
            }
            return count;
         }
         default:
         {
            int counter = 0;
            foreach (KeyValuePair<TKey, TItem> item in items)
            {
               itemCallback(item.Key, item.Value);
               counter++;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Key-value form of the skip overload; skipItem sees the key and value of each pair.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (skipItem == null)
         throw new ArgumentNullException(nameof(skipItem));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback, skipItem);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (skipItem(item.Key, item.Value))
                  continue;
               itemCallback(item.Key, item.Value);
               counter++;
            }
            return counter;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (skipItem(item.Key, item.Value))
                  continue;
               itemCallback(item.Key, item.Value);
               counter++;
            }
            return counter;
         }
         default:
         {
            int counter = 0;
            foreach (KeyValuePair<TKey, TItem> item in items)
            {
               if (skipItem(item.Key, item.Value))
                  continue;
               itemCallback(item.Key, item.Value);
               counter++;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Key-value form of the skip-and-break overload, with the same break checks before the first
   /// pair and after each pair, and the same counting.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem,
      Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (skipItem == null)
         throw new ArgumentNullException(nameof(skipItem));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback, skipItem, breakCondition, out cancelled);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (!skipItem(item.Key, item.Value))
               {
                  itemCallback(item.Key, item.Value);
                  counter++;
               }
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (!skipItem(item.Key, item.Value))
               {
                  itemCallback(item.Key, item.Value);
                  counter++;
               }
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (KeyValuePair<TKey, TItem> item in items)
            {
               if (!skipItem(item.Key, item.Value))
               {
                  itemCallback(item.Key, item.Value);
                  counter++;
               }

               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Key-value form of the break overload; each pair reached before the break is passed and
   /// counted.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback, breakCondition, out cancelled);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               itemCallback(item.Key, item.Value);
               counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               itemCallback(item.Key, item.Value);
               counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (KeyValuePair<TKey, TItem> item in items)
            {
               itemCallback(item.Key, item.Value);
               counter++;

               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Key-value form in which only pairs whose callback returns true are counted; the break check
   /// follows every pair.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Func<TKey, TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));
      if (breakCondition == null)
         throw new ArgumentNullException(nameof(breakCondition));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback, breakCondition, out cancelled);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (itemCallback(item.Key, item.Value))
                  counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (itemCallback(item.Key, item.Value))
                  counter++;
               if (breakCondition())
               {
                  cancelled = true;
                  break;
               }
            }
            return counter;
         }
         default:
         {
            if (breakCondition())
            {
               cancelled = true;
               return 0;
            }
            cancelled = false;
            int counter = 0;
            foreach (KeyValuePair<TKey, TItem> item in items)
            {
               if (itemCallback(item.Key, item.Value))
                  counter++;

               if (!breakCondition())
                  continue;
               cancelled = true;
               break;
            }
            return counter;
         }
      }
   }

   /// <summary>
   /// Key-value form of the counting overload; every pair is passed to the callback.
   /// </summary>
   public int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Func<TKey, TItem, bool> itemCallback)
   {
      if (items == null)
         throw new ArgumentNullException(nameof(items));
      if (itemCallback == null)
         throw new ArgumentNullException(nameof(itemCallback));

      switch (items)
      {
         case ICoreForEach<TKey, TItem> forEach:
            return forEach.ForEach(itemCallback);
         case IList<KeyValuePair<TKey, TItem>> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (itemCallback(item.Key, item.Value))
                  counter++;
            }
            return counter;
         }
         case IReadOnlyList<KeyValuePair<TKey, TItem>> list:
         {
            int counter = 0;
            int count = list.Count;
            for (int index = 0; index < count; index++)
            {
               KeyValuePair<TKey, TItem> item = list[index];
               if (itemCallback(item.Key, item.Value))
                  counter++;
            }
            return counter;
         }
         default:
            // The lambda unpacks each pair so LINQ Count can use the two-argument callback.
            return items.Count(kv => itemCallback(kv.Key, kv.Value));
      }
   }

   /// <summary>
   /// Uses start value 0 and int.MinValue as the invalid marker.
   /// </summary>
   public void Increment<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key)
   {
      Increment(dictionary, key, 0, int.MinValue);
   }

   /// <summary>
   /// Adds one to the count stored under key, or adds the key with startValue + 1 when it is
   /// missing. Each turn reads the count, computes the new one and calls TryUpdate with the read
   /// value as comparand. It retries whenever another thread changed or added the entry in between.
   /// </summary>
   public void Increment<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int startValue = 0, int invalidValue = int.MinValue)
   {
      if (dictionary == null)
         throw new ArgumentNullException(nameof(dictionary));
      // Rejected because a missing key would be added with exactly the invalid marker. Example:
      // startValue -1 with invalidValue 0.
      if (startValue + 1 == invalidValue)
         throw new CoreArgumentValueTooHighException(nameof(startValue), startValue, startValue - 1);
      SpinWait sw = new SpinWait();
      while (true)
      {
         if (!dictionary.TryGetValue(key, out int referenceCount))
         {
            // Losing the add race means the key now exists, so the next turn takes the update
            // path.
            if (!dictionary.TryAdd(key, startValue + 1))
               continue;
            break;
         }
         {
            // DecrementOrRemove writes the marker into an entry just before removing it. While an
            // entry holds the marker, this waits and retries instead of counting on it; once the
            // entry is removed, the add path creates it again. The wait is off when startValue
            // equals invalidValue.
            if (startValue != invalidValue)
            {
               if (referenceCount == invalidValue)
               {
                  // SpinOnce spins at first and can yield the thread after repeated calls.
                  sw.SpinOnce();
                  continue;
               }
            }
            // In an unchecked context int.MaxValue + 1 wraps to int.MinValue, the default marker.
            // So with the defaults, a count at int.MaxValue makes the next Increment throw instead
            // of storing the marker.
            int newReferenceCount = referenceCount + 1;
            if (newReferenceCount == invalidValue)
               throw new CoreInvalidOperationException(this, nameof(Increment));
            // TryUpdate succeeds only if the entry still holds referenceCount, so a concurrent
            // change forces a fresh read.
            if (dictionary.TryUpdate(key, newReferenceCount, referenceCount))
               break;
         }
      }
   }

   public void Decrement<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key)
   {
      Decrement(dictionary, key, 0, int.MinValue);
   }

   /// <summary>
   /// Mirror of Increment: subtracts one, or adds a missing key with startValue - 1, which is -1
   /// with the defaults. The same marker wait, wrap guard and compare-and-retry loop apply.
   /// </summary>
   public void Decrement<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int startValue = 0, int invalidValue = int.MinValue)
   {
      if (dictionary == null)
         throw new ArgumentNullException(nameof(dictionary));
      // A startValue - 1 equal to the marker would add the marker for a missing key. With the
      // defaults this happens for startValue int.MinValue + 1.
      if (startValue - 1 == invalidValue)
         throw new CoreArgumentValueTooLowException(nameof(startValue), startValue, startValue + 1);
      while (true)
      {
         if (!dictionary.TryGetValue(key, out int referenceCount))
         {
            if (!dictionary.TryAdd(key, startValue - 1))
               continue;
            break;
         }
         {
            if (startValue != invalidValue)
            {
               if (referenceCount == invalidValue)
               {
                  // Spins briefly before re-reading the entry.
                  Thread.SpinWait(1);
                  continue;
               }
            }
            int newReferenceCount = referenceCount - 1;
            // With the defaults, a count of int.MinValue + 1 would drop to the marker, so it
            // throws instead.
            if (newReferenceCount == invalidValue)
               throw new CoreInvalidOperationException(this, nameof(Decrement));
            if (dictionary.TryUpdate(key, newReferenceCount, referenceCount))
               break;
         }
      }
   }

   /// <summary>
   /// Uses comparand 0 and int.MinValue as the marker, so the entry is removed once its count would
   /// reach 0 or below.
   /// </summary>
   public void DecrementOrRemove<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key)
   {
      DecrementOrRemove(dictionary, key, 0, int.MinValue);
   }

   /// <summary>
   /// Decrements the count under key and removes the entry once the new count is at or below
   /// comparand; a missing key is left alone. Removal takes two steps: TryUpdate swaps the current
   /// count for the marker, then TryRemove takes the entry out. Between the two steps, Increment
   /// and Decrement here see the marker and wait, so they do not change the entry.
   /// </summary>
   public void DecrementOrRemove<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int comparand = 0, int invalidValue = int.MinValue)
   {
      if (dictionary == null)
         throw new ArgumentNullException(nameof(dictionary));
      // Rejects a comparand whose decremented value equals the marker.
      if (comparand - 1 == invalidValue)
         throw new CoreArgumentValueTooLowException(nameof(comparand), comparand, comparand + 1);
      while (true)
      {
         // A missing key leaves nothing to decrement, and unlike Decrement no entry is created.
         if (!dictionary.TryGetValue(key, out int referenceCount))
            break;
         // Another thread is between marking and removing this entry. Wait until the entry is gone
         // or replaced.
         if (referenceCount == invalidValue)
         {
            Thread.SpinWait(1);
            continue;
         }
         int newReferenceCount = referenceCount - 1;
         // Example with the defaults: a count of 1 gives 0, which is at or below comparand 0, so
         // the entry is marked and removed. A count of 3 is stored as 2.
         if (newReferenceCount <= comparand)
         {
            // If the count changed since it was read, the mark fails and the loop starts over with
            // a fresh read.
            if (!dictionary.TryUpdate(key, invalidValue, referenceCount))
               continue;
            // The removed value must be the marker just written. If another writer replaced or
            // removed the entry between the two steps, this throws.
            if (!dictionary.TryRemove(key, out referenceCount) || (referenceCount != invalidValue))
               throw new CoreInvalidOperationException(this, nameof(DecrementOrRemove));
            break;
         }
         // Keeps the plain update path from storing the marker, which can happen when invalidValue
         // is above comparand.
         if (newReferenceCount == invalidValue)
            throw new CoreInvalidOperationException(this, nameof(DecrementOrRemove));
         // A failed TryUpdate means a concurrent change, so the loop retries from a fresh read.
         if (dictionary.TryUpdate(key, newReferenceCount, referenceCount))
            break;
      }
   }
}
