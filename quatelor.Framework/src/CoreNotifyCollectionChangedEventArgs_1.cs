/*
 * Holds the typed added and removed items of a collection change and hands them to the non-generic
 * base through GetAddedItems and GetRemovedItems. A null list becomes the shared EmptyList, and
 * Clone, also reached through GetClone, copies each non-empty list into a new List before building
 * a new instance.
 */
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace quatelor.Framework
{
	public class CoreNotifyCollectionChangedEventArgs<TItem> : CoreNotifyCollectionChangedEventArgs, ICoreCloneable<CoreNotifyCollectionChangedEventArgs<TItem>>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly IReadOnlyList<TItem> EmptyList = Array.Empty<TItem>();

		public IReadOnlyList<TItem> AddedItems { get; }
		public IReadOnlyList<TItem> RemovedItems { get; }

		public CoreNotifyCollectionChangedEventArgs(IReadOnlyList<TItem>? addedItems, IReadOnlyList<TItem>? removedItems)
		{
			AddedItems = addedItems?.AsReadOnly() ?? EmptyList;
			RemovedItems = removedItems?.AsReadOnly() ?? EmptyList;
		}

		protected override IEnumerable GetAddedItems()
		{
			return AddedItems;
		}

		protected override IEnumerable GetRemovedItems()
		{
			return RemovedItems;
		}

		public CoreNotifyCollectionChangedEventArgs<TItem> Clone()
		{
			var addedItems = AddedItems;
			var removedItems = RemovedItems;

			// Reference comparison: a side counts as empty only if it holds this exact EmptyList
			// object.
			var addedItemsIsEmpty = addedItems == EmptyList;
			var removedItemsIsEmpty = removedItems == EmptyList;

			if (addedItemsIsEmpty)
			{
				if (removedItemsIsEmpty)
				{
					// With nothing to copy, the same instance serves as its own clone.
					return this;
				}

				removedItems = new List<TItem>(removedItems).AsReadOnly();
			}
			else
			{
				if (!removedItemsIsEmpty)
				{
					removedItems = new List<TItem>(removedItems).AsReadOnly();
				}

				addedItems = new List<TItem>(addedItems).AsReadOnly();
			}

			return new CoreNotifyCollectionChangedEventArgs<TItem>(addedItems, removedItems);
		}

		protected override CoreNotifyCollectionChangedEventArgs GetClone()
		{
			return Clone();
		}
	}
}
