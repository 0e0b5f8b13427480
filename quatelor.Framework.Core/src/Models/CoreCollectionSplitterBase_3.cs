/*
 * Keeps items from an observed source grouped into branches through reference-counted nodes, one
 * per distinct item under the item comparer. Collection changes from _itemsSourceObserver
 * decrement or increment those counters, and a node is placed on its first occurrence and dropped
 * on its last. Branch ordering, ids, suspension counting and the pooled set of suspended branches
 * are shared state with the branch management methods. A static helper moves nodes between two
 * branches when the target now matches them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

internal abstract partial class CoreCollectionSplitterBase<TClass, TInterface, TPriority> : CoreCollectionSplitterBase, ICoreCollectionSplitter<TClass, TInterface, TPriority>, ICoreCollectionSplitterInput<TClass, TInterface, TPriority>, ICoreCollectionObserverInput<TClass>, ICoreCollectionSplitterOutput<TInterface, TPriority>, ICoreCollectionSplitterOutput<TInterface>, ICoreCollectionBranchAccessor<TClass, TInterface, TPriority>, ICoreCollectionSplitterNodeAdapter<TClass>, ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> where TClass : TInterface
{
	#region Fields

	private readonly ICoreOwnerTokenFactory _tokenFactory;

	private readonly ICoreExpressionHelper _expressionHelper;

	private readonly ICoreCollectionHelper _collectionHelper;

	private readonly ICoreCollectionFactory _collectionFactory;

	private readonly ICoreCollectionSplitterBranchFactoryProvider _branchFactoryProvider;

	private readonly ICoreInstancePool<CoreCollectionSplitterNode<TClass>> _nodeInstancePool;

	private readonly ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> _branchSetPool;

	private readonly IEqualityComparer<TClass> _itemEqualityComparer;

	private readonly TPriority _defaultPriority;

	private readonly IComparer<TPriority> _priorityComparer;

	/// <summary>
	/// Orders _branchesInternal, and is built from the priority comparer; the binary searches used
	/// to insert, find and relocate branches all depend on that ordering.
	/// </summary>
	private readonly CoreCollectionSplitterBranchComparer<TClass, TInterface, TPriority> _branchComparer;

	private readonly ICoreCollectionObserver<TClass> _itemsSourceObserver;

	private readonly ICoreObservableCollection<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>> _branchesInternal;

	/// <summary>
	/// A view over _branchesInternal that can hide a range; it starts empty (offset 0, length 0)
	/// and is reconfigured before each relocation search.
	/// </summary>
	private readonly ICoreReadOnlyListWithExclusion<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>> _branchesWithExclusion;

	/// <summary>
	/// These three weak references start empty and are handed to Cast when each interface view of
	/// the branches is requested.
	/// </summary>
	private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface, TPriority>>> _branchesInterfacesPriority;

	private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface>>> _branchesInterfaces;

	private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch>> _branchesObject;

	/// <summary>
	/// Holds every node that no prioritized branch accepts; it is never in _branchesInternal.
	/// </summary>
	private readonly CoreCollectionSplitterBranch<TClass, TInterface> _otherBranch;

	private CoreCollectionSplitterNode<TClass>? _defaultNode;

	/// <summary>
	/// Maps each non-null item to its node; null items use _defaultNode.
	/// </summary>
	private readonly Dictionary<TClass, CoreCollectionSplitterNode<TClass>> _nodeByItem;

	/// <summary>
	/// Compared ordinally; filled from branch AffectedPropertyNames by UpdateAffectedPropertyNames.
	/// </summary>
	private readonly HashSet<string> _affectedPropertyNames;

	private int _lastUsedBranchId;

	/// <summary>
	/// Nesting depth of Suspend calls; deferred branch notifications are released only when it
	/// returns to zero.
	/// </summary>
	private int _suspendCounter;

	private HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>? _currentSuspendedBranches;

	#endregion

	#region Static Methods

	/// <summary>
	/// Moves to targetBranch every node of sourceBranch that the target matches. It iterates
	/// backwards so RemoveAt does not skip nodes, and appends moved nodes to the end of the target.
	/// </summary>
	private static void RelocateNodes(CoreCollectionSplitterBranch<TClass, TInterface> sourceBranch, CoreCollectionSplitterBranch<TClass, TInterface> targetBranch)
	{
		CoreArrayList<CoreCollectionSplitterNode<TClass>> sourceNodes;
		CoreArrayList<CoreCollectionSplitterNode<TClass>> targetNodes;

		sourceNodes = sourceBranch.Nodes;
		targetNodes = targetBranch.Nodes;

		for (var i = sourceNodes.Count - 1; i >= 0; i--)
		{
			CoreCollectionSplitterNode<TClass> node;

			node = sourceNodes[i];

			if (!targetBranch.IsMatch(node.Item))
				continue;

			sourceNodes.RemoveAt(i);
			targetNodes.Add(node);
			node.Branch = targetBranch;
		}
	}

	#endregion

	#region Constructors

	protected CoreCollectionSplitterBase(ICoreEventFactory eventFactory, ICoreOwnerTokenFactory tokenFactory, ICoreExpressionHelper expressionHelper, ICoreCollectionHelper collectionHelper, ICoreCollectionObserverFactory collectionObserverFactory, ICoreCollectionFactory collectionFactory, ICoreCollectionSplitterBranchFactoryProvider branchFactoryProvider, ICoreInstancePool<CoreCollectionSplitterNode<TClass>> nodeInstancePool, ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> branchSetPool, IEqualityComparer<TClass> itemEqualityComparer, TPriority defaultPriority, IComparer<TPriority> priorityComparer, bool useWeakEvents)
		: base(eventFactory, useWeakEvents)
	{
		_tokenFactory = tokenFactory;
		_expressionHelper = expressionHelper;
		_collectionHelper = collectionHelper;
		_collectionFactory = collectionFactory;
		_branchFactoryProvider = branchFactoryProvider;
		_nodeInstancePool = nodeInstancePool;
		_branchSetPool = branchSetPool;
		_itemEqualityComparer = itemEqualityComparer;
		_defaultPriority = defaultPriority;
		_priorityComparer = priorityComparer;
		_branchComparer = new CoreCollectionSplitterBranchComparer<TClass, TInterface, TPriority>(priorityComparer);

		// Created with no source; ItemsSource assignments later bind it.
		_itemsSourceObserver = collectionObserverFactory.CreateCollectionObserver<TClass>(null, itemEqualityComparer, false);
		_itemsSourceObserver.CollectionChanged += ItemsSourceObserver_CollectionChanged;
		_itemsSourceObserver.ItemsSourceChanged += ItemsSourceObserver_ItemsSourceChanged;
		_itemsSourceObserver.PropertyChanged += ItemsSourceObserver_PropertyChanged;

		_branchesInternal = collectionFactory.CreateObservableCollection<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>>(null, null, null, false);
		_branchesWithExclusion = collectionFactory.CreateReadOnlyListWithExclusion<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>>(_branchesInternal, null, 0, 0, null);

		_branchesInterfacesPriority = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface, TPriority>>>(null!);
		_branchesInterfaces = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface>>>(null!);
		_branchesObject = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch>>(null!);

		_otherBranch = new CoreCollectionSplitterBranch<TClass, TInterface>(this, collectionFactory, itemEqualityComparer);
		_defaultNode = null;
		_nodeByItem = new Dictionary<TClass, CoreCollectionSplitterNode<TClass>>(itemEqualityComparer);
		_affectedPropertyNames = new HashSet<string>(StringComparer.Ordinal);
		_lastUsedBranchId = 0;
		_suspendCounter = 0;
		_currentSuspendedBranches = null;
	}

	#endregion

	#region Events

	/// <summary>
	/// Removals are processed before additions, so a change that lists the same item on both sides
	/// leaves its node in place, with the counter going down and back up.
	/// </summary>
	private void ItemsSourceObserver_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TClass> e)
	{
		IReadOnlyList<TClass> items;
		int count;

		items = e.RemovedItems;
		count = items.Count;

		if (count != 0)
		{
			for (var i = 0; i < count; i++)
			{
				TClass item;
				CoreCollectionSplitterNode<TClass> node;

				item = items[i];

				if (!TryGetNode(item, out node!))
					continue;

				if (node.Branch is not { } branch)
					throw new CoreInvalidOperationException(this);

				// The counter tracks duplicate occurrences: an item present twice is only unplaced
				// and recycled when both are removed.
				if (--node.Counter == 0)
				{
					branch.Nodes.Remove(node);
					node.Branch = null;

					RemoveNode(item);
					node.Recycle();
				}
			}
		}

		items = e.AddedItems;
		count = items.Count;

		if (count != 0)
		{
			for (var i = 0; i < count; i++)
			{
				TClass item;
				CoreCollectionSplitterNode<TClass> node;

				item = items[i];
				node = EnsureNode(item);

				// Post-increment: only the first occurrence, counter 0 to 1, triggers the branch
				// search; later duplicates just count.
				if (node.Counter++ == 0)
				{
					ICoreCollectionSplitterNodeBranch<TClass> nodeBranch;

					nodeBranch = FindNodeBranch(item);
					nodeBranch.Nodes.Add(node);
					node.Branch = nodeBranch;
				}
			}
		}
	}

	private void ItemsSourceObserver_ItemsSourceChanged(object? sender, CoreValueChangedEventArgs<object?> e)
	{
		OnItemsSourceChanged(e);
	}

	/// <summary>
	/// Forwards only the two properties that this splitter exposes from the observer.
	/// </summary>
	private void ItemsSourceObserver_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case nameof(ItemsSource):
			case nameof(IsBoundToSource):
				OnPropertyChanged(e);
				break;
		}
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Skips zero when the counter wraps around in an unchecked context, for example int.MaxValue
	/// to int.MinValue and eventually back to 0, so zero is never returned.
	/// </summary>
	private int GetNextBranchId()
	{
		do
		{
			_lastUsedBranchId++;
		} while (_lastUsedBranchId == 0);

		return _lastUsedBranchId;
	}

	private void Suspend()
	{
		_suspendCounter++;
	}

	/// <summary>
	/// Does nothing until the outermost suspension ends and some branch was registered by
	/// SuspendBranch.
	/// </summary>
	private void Resume()
	{
		HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>? branches;

		if (--_suspendCounter != 0)
			return;

		branches = _currentSuspendedBranches;

		if (branches == null)
			return;

		// Detached before resuming, so a branch suspended during these Resume calls starts a new
		// set. The old set is cleared and returned to the pool even if a Resume throws.
		_currentSuspendedBranches = null;

		try
		{
			foreach (CoreCollectionSplitterBranchBase<TClass, TInterface> branch in branches)
				branch.ItemsInternal.Resume();
		}
		finally
		{
			branches.Clear();
			_branchSetPool.Recycle(branches);
		}
	}

	#endregion

	#region Protected Methods

	protected sealed override ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch> GetBranches()
	{
		return _branchesInternal.Cast<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>, ICoreCollectionSplitterBranch>(_branchesObject);
	}

	protected override ICoreCollectionSplitterBranchBase GetOtherBranch()
	{
		return _otherBranch;
	}

	#endregion
}

/// <summary>
/// Holds one shared PropertyChangedEventArgs for the Priority property, fetched once in the static
/// constructor through CorePropertyChangedEventArgsHelper.GetShared.
/// </summary>
internal static class CoreCollectionSplitterBranch
{
	#region Static Fields

	internal static readonly PropertyChangedEventArgs PriorityPropertyChangedEventArgs;

	#endregion

	#region Constructors

	static CoreCollectionSplitterBranch()
	{
		PriorityPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ICoreCollectionSplitterBranch<int, int>.Priority));
	}

	#endregion
}
