/*
 * Declares general collection utilities as generic methods: expanding an item into sub-items
 * through a callback, sorting and binary searching with several comparer shapes, swapping two
 * positions, iterating with skip and break hooks, and adjusting int counters held in a
 * ConcurrentDictionary. Most operations come as overload families, where the shortest form leaves
 * out the comparer, range or hook and the longer forms add them. The type arguments are inferred
 * from the list, enumerable or dictionary passed in.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace quatelor.Framework.Components
{
    public interface ICoreCollectionHelper
    {
        /// <summary>
        /// Expands initialItem by calling getSubItemsCallback; by default recursive is true and
        /// includeInitialItem is false, and conditionCallback may be left null. The NCObject
        /// parameter is named p3 after its zero-based position, a naming pattern the factories
        /// below follow as well.
        /// </summary>
        IEnumerable<TItem> GetSubItems<TItem>(TItem initialItem, Func<TItem, IEnumerable<TItem>> getSubItemsCallback, Func<TItem, bool> conditionCallback = null, NCObject p3 = null, bool recursive = true, bool includeInitialItem = false);

        /// <summary>
        /// The shortest overload takes no comparer; the startIndex and count forms limit the sort
        /// to count elements from startIndex, e.g. startIndex 2 and count 3 cover positions 2, 3
        /// and 4.
        /// </summary>
        void Sort<TItem>(IList<TItem> list);
        void Sort<TItem>(IList<TItem> list, int startIndex, int count);

        void Sort<TItem>(IList<TItem> list, IComparer<TItem> comparer);
        void Sort<TItem>(IList<TItem> list, IComparer<TItem> comparer, int startIndex, int count);

        void Sort<TItem>(IList<TItem> list, Comparison<TItem> comparison);
        void Sort<TItem>(IList<TItem> list, Comparison<TItem> comparison, int startIndex, int count);

        /// <summary>
        /// Compares key against the value getKeyCallback projects from each item; like any binary
        /// search, this relies on items already being ordered by that same key and comparer.
        /// </summary>
        int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback, IComparer<TKey> comparer);
        int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback, Comparison<TKey> comparison);
        int BinarySearch<TKey, TItem>(IEnumerable<TItem> items, TKey key, Func<TItem, TKey> getKeyCallback);

        /// <summary>
        /// These overloads compare whole items with key instead of a projected key.
        /// </summary>
        int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key, IComparer<TItem> comparer);
        int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key, Comparison<TItem> comparison);
        int BinarySearch<TItem>(IEnumerable<TItem> items, TItem key);

        void Swap<TItem>(IList<TItem> list, int a, int b);

        /// <summary>
        /// Every ForEach returns an int. The skipItem forms take a per-item predicate, the
        /// breakCondition forms take a parameterless predicate and report through cancelled, and
        /// the Func itemCallback forms let the callback return a bool for each item.
        /// </summary>
        int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback);
        int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<TItem, bool> skipItem);
        int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TItem>(IEnumerable<TItem> items, Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TItem>(IEnumerable<TItem> items, Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TItem>(IEnumerable<TItem> items, Func<TItem, bool> itemCallback);

        /// <summary>
        /// Repeats the forms above for key/value pairs, handing key and value to the callbacks as
        /// two separate arguments.
        /// </summary>
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback);
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem);
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<TKey, TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Action<TKey, TItem> itemCallback, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Func<TKey, TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled);
        int ForEach<TKey, TItem>(IEnumerable<KeyValuePair<TKey, TItem>> items, Func<TKey, TItem, bool> itemCallback);

        #region Concurrent Dictionary

        void Increment<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key);
        /// <summary>
        /// A two-argument call binds to the shorter overload above rather than this one, because C#
        /// prefers a candidate that omits no optional parameters; this one is reached only when
        /// startValue or invalidValue is given, e.g. Increment(d, k, 10). Decrement follows the
        /// same rule.
        /// </summary>
        void Increment<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int startValue = 0, int invalidValue = int.MinValue);

        void Decrement<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key);
        void Decrement<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int startValue = 0, int invalidValue = int.MinValue);

        void DecrementOrRemove<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key);
        /// <summary>
        /// DecrementOrRemove takes a comparand defaulting to 0 where the others take a start value;
        /// here too, a two-argument call binds to the shorter overload.
        /// </summary>
        void DecrementOrRemove<TKey>(ConcurrentDictionary<TKey, int> dictionary, TKey key, int comparand = 0, int invalidValue = int.MinValue);
        #endregion
    }
}
