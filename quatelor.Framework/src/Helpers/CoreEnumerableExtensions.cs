using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Defines static helpers and extensions for use with <see cref="IEnumerable{TItem}"/>.
	/// </summary>
	public static class CoreEnumerableExtensions
	{
		/// <summary>
		/// Removes the value with the specified key from the dictionary if the dictionary contains any keys, and retrieves the value that was removed.
		/// </summary>
		/// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
		/// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
		/// <param name="dictionary">A dictionary from which to remove the value.</param>
		/// <param name="key">The key of the value to remove and return.</param>
		/// <param name="value">
		/// When this method returns, the object that is removed from the dictionary if the dictionary contains the key specified by <paramref name="key"/>
		/// or default if the dictionary is empty or the key does not exist in the dictionary. This parameter is passed uninitialized.
		/// </param>
		/// <returns>true if the dictionary contains an element that has the specified key; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dictionary"/> is <see langword="null"/></exception>
		public static bool TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, [MaybeNullWhen(false)] out TValue value)
		{
			// Only the dictionary is checked; a null key is left to the dictionary's own lookup to
			// handle.
			if (dictionary == null)
			{
				throw new ArgumentNullException(nameof(dictionary));
			}
			// Remove runs only after a successful lookup, so a missing key leaves the dictionary
			// untouched and returns false with value set to default.
			return dictionary.TryGetValue(key, out value) && dictionary.Remove(key);
		}

		/// <summary>
		/// Creates a new read only dictionary from the specified source.
		/// </summary>
		/// <typeparam name="TKey">Type of key in the source.</typeparam>
		/// <typeparam name="TValue">Type of value in the source.</typeparam>
		/// <param name="items">Source for the read only collection.</param>
		/// <param name="forceIsReadOnly">Force a read only wrapper to be returned even if the source has already a read only interface.</param>
		/// <returns>A new read only wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static IReadOnlyDictionary<TKey, TValue>? AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue>? items, bool forceIsReadOnly)
		{
			if (items == null)
			{
				return null;
			}
			else if (forceIsReadOnly && !items.IsReadOnly)
			{
				// A writable source is always wrapped when forced, so callers cannot cast the
				// result back and mutate the source through it.
				return new ReadOnlyDictionary<TKey, TValue>(items);
			}
			else
			{
				// Reached when not forced or when the source already reports IsReadOnly; a
				// dictionary that also implements IReadOnlyDictionary is returned as is, even if
				// it is writable.
				return items as IReadOnlyDictionary<TKey, TValue> ?? new ReadOnlyDictionary<TKey, TValue>(items);
			}
		}

		/// <summary>
		/// Creates a new read only dictionary from the specified source.
		/// </summary>
		/// <typeparam name="TKey">Type of key in the source.</typeparam>
		/// <typeparam name="TValue">Type of value in the source.</typeparam>
		/// <param name="items">Source for the read only collection.</param>
		/// <returns>A new read only wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static IReadOnlyDictionary<TKey, TValue>? AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue>? items) => AsReadOnly(items, true);

		/// <summary>
		/// Creates a new read only collection from the specified source.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">Source for the read only collection.</param>
		/// <param name="forceIsReadOnly">Force a read only wrapper to be returned even if the source has already a read only interface.</param>
		/// <returns>A new read only wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static IReadOnlyList<TItem>? AsReadOnly<TItem>(this IEnumerable<TItem>? items, bool forceIsReadOnly)
		{
			// The source is returned itself when it is a read only list and either wrapping is not
			// forced, it is not an ICollection, or the collection reports IsReadOnly.
			if (items == null)
			{
				return null;
			}
			else if (items is IReadOnlyList<TItem> readOnlyList && (!forceIsReadOnly || !(items is ICollection<TItem> collection) || collection.IsReadOnly)) //Optimization, if is already read only we use the source
			{
				return readOnlyList;
			}
			else if (items is ICoreAsReadOnlyList<TItem> coreAsReadOnlyList)
			{
				// Collections of this framework supply their own read only view, which is
				// preferred over a generic wrapper.
				return coreAsReadOnlyList.AsReadOnly();
			}
			else if (items is ObservableCollection<TItem> observableCollection)
			{
				// The observable wrapper keeps change notifications flowing to the caller, which a
				// plain ReadOnlyCollection would not do.
				return new ReadOnlyObservableCollection<TItem>(observableCollection);
			}
			else if (items is ReadOnlyObservableCollection<TItem> readOnlyObservableCollection)
			{
				return readOnlyObservableCollection;
			}
			// A sequence that is not already a list is copied once here by AsList, so later
			// changes to a lazy source are not seen by the wrapper.
			return new ReadOnlyCollection<TItem>(items.AsList());
		}

		/// <summary>
		/// Creates a new read only collection from the specified source.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">Source for the read only collection.</param>
		/// <returns>A new read only wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static IReadOnlyList<TItem>? AsReadOnly<TItem>(this IEnumerable<TItem>? items) => AsReadOnly(items, true);

		/// <summary>
		/// Creates a new collection with items from the specified source.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">Source for the collection.</param>
		/// <returns>A new wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static IList<TItem>? AsList<TItem>(this IEnumerable<TItem>? items)
		{
			if (items == null)
			{
				return null;
			}
			// Lists are returned without copying; any other sequence is enumerated once into a new
			// List.
			return items as IList<TItem> ?? items.ToList();
		}

		/// <summary>
		/// Creates a new collection with items from the specified source.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">Source for the collection.</param>
		/// <returns>A new wrapper or <paramref name="items"/> itself if is already read only.</returns>
		[return: NotNullIfNotNull("items")]
		public static ICollection<TItem>? AsCollection<TItem>(this IEnumerable<TItem>? items)
		{
			if (items == null)
			{
				return null;
			}
			// Collections are returned without copying; any other sequence is enumerated once into
			// a new List.
			return items as ICollection<TItem> ?? items.ToList();
		}


		/// <summary>
		/// Searches for an item that matches the conditions defined by the specified predicate, and returns the index of the first occurrence.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">The collection to search.</param>
		/// <param name="predicate">The predicate that defines the conditions of the element to search for.</param>
		/// <returns>The index of the first occurrence of an element that matches the conditions defined by <paramref name="predicate"/>, if found; otherwise, -1.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="items"/> or <paramref name="predicate"/> is <see langword="null"/></exception>
		public static int FindIndex<TItem>(this IEnumerable<TItem> items, Predicate<TItem> predicate)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			if (predicate == null)
			{
				throw new ArgumentNullException(nameof(predicate));
			}
			// IList is tested before IReadOnlyList, so a type that implements both is indexed
			// through IList.
			if (items is IList<TItem> items2)
			{
				// The count is read once, so items added by the predicate during the search are
				// not visited.
				int l = items2.Count;
				for (int i = 0; i < l; i++)
				{
					if (predicate(items2[i]))
					{
						return i;
					}
				}
			}
			else if (items is IReadOnlyList<TItem> items3)
			{
				int l = items3.Count;
				for (int i = 0; i < l; i++)
				{
					if (predicate(items3[i]))
					{
						return i;
					}
				}
			}
			else
			{
				// For plain sequences the index counts enumerated items, so a lazy source is
				// enumerated from its start on each call.
				int i = 0;
				foreach (TItem item in items)
				{
					if (predicate(item))
					{
						return i;
					}
					i++;
				}
			}

			return -1;
		}

		/// <summary>
		/// Searches for an item that matches the conditions defined by the specified predicate, and returns the index of the last occurrence.
		/// </summary>
		/// <typeparam name="TItem">Type of items in the collection.</typeparam>
		/// <param name="items">The collection to search.</param>
		/// <param name="predicate">The predicate that defines the conditions of the element to search for.</param>
		/// <returns>The index of the last occurrence of an element that matches the conditions defined by <paramref name="predicate"/>, if found; otherwise, -1.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="items"/> or <paramref name="predicate"/> is <see langword="null"/></exception>
		public static int FindLastIndex<TItem>(this IEnumerable<TItem> items, Predicate<TItem> predicate)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			if (predicate == null)
			{
				throw new ArgumentNullException(nameof(predicate));
			}
			if (items is IList<TItem> items2)
			{
				for (int i = items2.Count - 1; i >= 0; i--)
				{
					if (predicate(items2[i]))
					{
						return i;
					}
				}
			}
			else if (items is IReadOnlyList<TItem> items3)
			{
				for (int i = items3.Count - 1; i >= 0; i--)
				{
					if (predicate(items3[i]))
					{
						return i;
					}
				}
			}
			else
			{
				// A plain sequence cannot be walked backwards, so every item is tested and the
				// last match wins; for example matches at 1 and 4 give 4.
				int i = -1;
				int matchingIndex = -1;
				foreach (TItem item in items)
				{
					++i;
					if (predicate(item))
					{
						matchingIndex = i;
					}
				}
				return matchingIndex;
			}

			// Reached only by the list branches when no item matches.
			return -1;

		}
	}
}
