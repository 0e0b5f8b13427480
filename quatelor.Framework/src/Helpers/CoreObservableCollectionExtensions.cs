using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Defines static helpers and extensions for use with <see cref="ICoreObservableCollection{TItem}"/> or <see cref="ICoreReadOnlyObservableCollection{TItem}"/>.
	/// </summary>
	public static class CoreObservableCollectionExtensions
	{
		/// <summary>
		/// Converts the elements in the current read only observable collection to another type, and returns a other observable collection containing the converted elements.
		/// </summary>
		/// <typeparam name="TSource">The type of the elements of <paramref name="items"/>.</typeparam>
		/// <typeparam name="TTarget">The type of the elements of the returned collection.</typeparam>
		/// <param name="items">A source collection.</param>
		/// <param name="reference">The reference to store the collection.</param>
		/// <returns>An converted collection if successful.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="items"/> or <paramref name="reference"/> is <see langword="null"/>.</exception>
		/// <exception cref="CoreInvalidCastException">If a invalid cast is attemted.</exception>
		public static ICoreReadOnlyObservableCollection<TTarget> Cast<TSource, TTarget>(this ICoreReadOnlyObservableCollection<TSource> items, WeakReference<ICoreReadOnlyObservableCollection<TTarget>> reference)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			if (reference == null)
			{
				throw new ArgumentNullException(nameof(reference));
			}

			// A collection still held by the weak reference is reused, so repeated calls share one
			// converted instance until it is collected.
			if (reference.TryGetTarget(out ICoreReadOnlyObservableCollection<TTarget>? result))
			{
				return result;
			}

			// The cast is checked before the conversion, so an invalid target type throws instead
			// of producing a collection with bad items.
			if (!items.CanCast<TTarget>())
			{
				throw new CoreInvalidCastException(typeof(TSource), typeof(TTarget));
			}

			result = items.Cast<TTarget>();
			// Stored only as a weak target, so the cache does not keep the converted collection
			// alive on its own.
			reference.SetTarget(result);
			return result;
		}

		/// <summary>
		/// Converts the elements in the current observable collection to another type, and returns a other observable collection containing the converted elements.
		/// </summary>
		/// <typeparam name="TSource">The type of the elements of <paramref name="items"/>.</typeparam>
		/// <typeparam name="TTarget">The type of the elements of the returned collection.</typeparam>
		/// <param name="items">A source collection.</param>
		/// <param name="reference">The reference to store the collection.</param>
		/// <returns>An converted collection if successful.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="items"/> or <paramref name="reference"/> is <see langword="null"/>.</exception>
		/// <exception cref="CoreInvalidCastException">If a invalid cast is attemted.</exception>
		public static ICoreReadOnlyObservableCollection<TTarget> Cast<TSource, TTarget>(this ICoreObservableCollection<TSource> items, WeakReference<ICoreReadOnlyObservableCollection<TTarget>> reference)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			if (reference == null)
			{
				throw new ArgumentNullException(nameof(reference));
			}

			if (reference.TryGetTarget(out ICoreReadOnlyObservableCollection<TTarget>? result))
			{
				return result;
			}

			// The writable collection is first taken as its read only view, so the result cannot
			// be used to change the source.
			var readonly_items = items.AsReadOnly();
			if (!readonly_items.CanCast<TTarget>())
			{
				throw new CoreInvalidCastException(typeof(TSource), typeof(TTarget));
			}

			result = readonly_items.Cast<TTarget>();
			reference.SetTarget(result);
			return result;
		}
	}
}
