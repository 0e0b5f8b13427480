/*
 * Splits the items of an observed source among prioritized branches, each defined by a key or
 * condition selector. Branches are kept sorted in _branchesInternal by _branchComparer, and each
 * item lands in the first branch whose IsMatch accepts it, or in _otherBranch when none does. Each
 * item gets one pooled node that records its current branch. Adding, removing or reordering a
 * branch moves only the nodes that its position can affect. Every structural change runs inside a
 * suspension of both _branchesInternal and the splitter, so branch item notifications are deferred
 * until the outermost Resume.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

internal abstract partial class CoreCollectionSplitterBase<TClass, TInterface, TPriority> where TClass : TInterface
{
	#region Properties

	/// <summary>
	/// Reads and writes go straight to _itemsSourceObserver, whose events drive the node
	/// bookkeeping in the constructor's handlers.
	/// </summary>
	public sealed override object? ItemsSource
	{
		get
		{
			return _itemsSourceObserver.ItemsSource;
		}
		set
		{
			_itemsSourceObserver.ItemsSource = value;
		}
	}

	public sealed override bool IsBoundToSource
	{
		get
		{
			return _itemsSourceObserver.IsBoundToSource;
		}
	}

	/// <summary>
	/// Exposes _branchesInternal in priority order as an interface-typed view; each interface
	/// flavour passes its own WeakReference field to Cast.
	/// </summary>
	public ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface, TPriority>> Branches
	{
		get
		{
			return _branchesInternal.Cast<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>, ICoreCollectionSplitterBranch<TInterface, TPriority>>(_branchesInterfacesPriority);
		}
	}

	ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch<TInterface>> ICoreCollectionSplitterOutput<TInterface>.Branches
	{
		get
		{
			return _branchesInternal.Cast<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>, ICoreCollectionSplitterBranch<TInterface>>(_branchesInterfaces);
		}
	}

	public ICoreReadOnlyObservableCollection<TInterface> OtherItems
	{
		get
		{
			return _otherBranch.Items;
		}
	}

	/// <summary>
	/// Returns this instance, which implements the accessor interface itself.
	/// </summary>
	public ICoreCollectionBranchAccessor<TClass, TInterface, TPriority> BranchAccessor
	{
		get
		{
			return this;
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Turns untyped arguments into typed ones for the private overload. A null expectedKey becomes
	/// default(TKey), a null priority becomes _defaultPriority, and a null comparer stays null
	/// until the private overload substitutes EqualityComparer&lt;TKey&gt;.Default. A non-null
	/// argument of the wrong type throws CoreInvalidCastException instead of being ignored.
	/// </summary>
	internal sealed override ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch<TKey>(LambdaExpression keySelector, object? expectedKey, object? priority, object? keyEqualityComparer)
	{
		Expression<Func<TClass, TKey>> convertedKeySelector;
		TKey convertedExpectedKey;
		TPriority convertedPriority;
		IEqualityComparer<TKey>? convertedKeyEqualityComparer;

		if (keySelector is null)
			throw new ArgumentNullException(nameof(keySelector));

		if (keySelector is not Expression<Func<TClass, TKey>> convertedKeySelector2)
			throw new CoreInvalidCastException(keySelector.GetType(), typeof(Expression<Func<TClass, TKey>>));

		convertedKeySelector = convertedKeySelector2;

		if (expectedKey != null)
		{
			if (expectedKey is not TKey convertedExpectedKey2)
				throw new CoreInvalidCastException(expectedKey.GetType(), typeof(TKey));

			convertedExpectedKey = convertedExpectedKey2;
		}
		else
		{
			convertedExpectedKey = default!;
		}

		convertedPriority = _defaultPriority;
		if (priority != null)
		{
			if (priority is not TPriority convertedPriority2)
				throw new CoreInvalidCastException(priority.GetType(), typeof(TPriority));

			convertedPriority = convertedPriority2;
		}

		convertedKeyEqualityComparer = null;
		if (keyEqualityComparer != null)
		{
			if (keyEqualityComparer is not IEqualityComparer<TKey> convertedKeyEqualityComparer2)
				throw new CoreInvalidCastException(keyEqualityComparer.GetType(), typeof(IEqualityComparer<TKey>));

			convertedKeyEqualityComparer = convertedKeyEqualityComparer2;
		}

		return CreateBranch(convertedKeySelector, convertedExpectedKey, convertedPriority, convertedKeyEqualityComparer);
	}

	/// <summary>
	/// Every public and internal CreateBranch path ends here, so a condition branch is simply a key
	/// branch with TKey = bool.
	/// </summary>
	private ICoreOwnerToken<CoreCollectionSplitterBranch<TClass, TInterface, TPriority, TKey>> CreateBranch<TKey>(Expression<Func<TClass, TKey>> keySelector, TKey expectedKey, TPriority priority, IEqualityComparer<TKey>? keyEqualityComparer)
	{
		IReadOnlyList<string> keyPropertyNames;
		Func<TClass, TKey> keyGetter;
		int id;
		CoreCollectionSplitterBranch<TClass, TInterface, TPriority, TKey> branch;

		keyEqualityComparer ??= EqualityComparer<TKey>.Default;

		// Only PropertyInfo members found in the selector are kept, so field accesses inside the
		// selector contribute no names here.
		keyPropertyNames = _expressionHelper.GetMemberInfos(keySelector).OfType<PropertyInfo>().Select(x => x.Name).AsReadOnly();

#pragma warning disable CA1851 // We don't enumerate multiple times
		keyGetter = keySelector.Compile();
#pragma warning restore CA1851

		// The id is handed to the branch constructor, so each branch created by this splitter gets
		// its own value.
		id = GetNextBranchId();

		branch = new CoreCollectionSplitterBranch<TClass, TInterface, TPriority, TKey>(this, _collectionFactory, _itemEqualityComparer, this, EventFactory, _priorityComparer, UseWeakEvents, id, priority, keyPropertyNames, keyGetter, expectedKey, keyEqualityComparer);

		// AddBranch inserts and rebalances nodes before the token exists, so the branch is already
		// populated when the caller receives it.
		AddBranch(branch);

		// The returned owner token wraps the branch and names RemoveBranch as its callback.
		return _tokenFactory.RelayToken.WithInstance(branch).Call(RemoveBranch).Create();
	}

	/// <summary>
	/// Treats the condition as a key selector that returns bool and expects true. A null priority
	/// falls back to _defaultPriority.
	/// </summary>
	public sealed override ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression conditionSelector, NCObject? _ = null, object? priority = null)
	{
		Expression<Func<TClass, bool>> convertedConditionSelector;
		TPriority convertedPriority;

		if (conditionSelector is null)
			throw new ArgumentNullException(nameof(conditionSelector));

		if (conditionSelector is not Expression<Func<TClass, bool>> convertedConditionSelector2)
			throw new CoreInvalidCastException(conditionSelector.GetType(), typeof(Expression<Func<TClass, bool>>));

		convertedConditionSelector = convertedConditionSelector2;

		if (priority == null)
		{
			convertedPriority = _defaultPriority;
		}
		else
		{
			if (priority is not TPriority convertedPriority2)
				throw new CoreInvalidCastException(priority.GetType(), typeof(TPriority));

			convertedPriority = convertedPriority2;
		}

		return CreateBranch(convertedConditionSelector, true, convertedPriority, null);
	}

	/// <summary>
	/// The selector's return type selects a factory from _branchFactoryProvider, which is handed
	/// this splitter, so condition selectors and key selectors of any type share a single untyped
	/// entry point.
	/// </summary>
	public sealed override ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression keySelector, object? expectedKey, NCObject? _ = null, object? priority = null, object? keyEqualityComparer = null)
	{
		Type keyOrConditionType;
		ICoreCollectionSplitterBranchFactory branchFactory;

		if (keySelector is null)
			throw new ArgumentNullException(nameof(keySelector));

		keyOrConditionType = keySelector.ReturnType;
		branchFactory = _branchFactoryProvider.GetFactory(keyOrConditionType);

		return branchFactory.CreateBranch(this, keySelector, expectedKey, priority, keyEqualityComparer);
	}

	/// <summary>
	/// Unlike the untyped overloads, an omitted priority here is default(TPriority), not
	/// _defaultPriority.
	/// </summary>
	public ICoreOwnerToken<ICoreCollectionSplitterBranch<TInterface, TPriority>> CreateBranch(Expression<Func<TClass, bool>> conditionSelector, NCObject? _ = null, TPriority priority = default!)
	{
		if (conditionSelector is null)
			throw new ArgumentNullException(nameof(conditionSelector));

		return CreateBranch(conditionSelector, true, priority, null);
	}

	public ICoreOwnerToken<ICoreCollectionSplitterBranch<TInterface, TPriority>> CreateBranch<TKey>(Expression<Func<TClass, TKey>> keySelector, TKey expectedKey, NCObject? _ = null, TPriority priority = default!, IEqualityComparer<TKey>? keyEqualityComparer = null)
	{
		if (keySelector is null)
			throw new ArgumentNullException(nameof(keySelector));

		return CreateBranch(keySelector, expectedKey, priority, keyEqualityComparer);
	}

	/// <summary>
	/// Moves a branch to the sorted position that its current priority calls for, then moves only
	/// the nodes whose first match changes. The branch must already be in _branchesInternal;
	/// otherwise CoreInvalidOperationException is thrown.
	/// </summary>
	internal void RelocateBranch(CoreCollectionSplitterBranch<TClass, TInterface, TPriority> branch)
	{
		int currentIndex;
		int futureIndex;

		currentIndex = _branchesInternal.IndexOf(branch);

		if (currentIndex < 0)
			throw new CoreInvalidOperationException(this);

		// Hides the branch from the search view so that the insertion point is computed as if the
		// branch were already removed. That index is then valid for Insert right after RemoveAt.
		_branchesWithExclusion.ExcludedRangeOffset = currentIndex;
		_branchesWithExclusion.ExcludedRangeLength = 1;

		// BinarySearch returns the complement of the insertion point when no equal element exists.
		// If an equal branch is found, the complement is negative and the operation throws.
		futureIndex = ~_collectionHelper.BinarySearch(_branchesWithExclusion, branch, _branchComparer);

		if (futureIndex < 0)
			throw new CoreInvalidOperationException(this);

		if (currentIndex == futureIndex)
			return;

		// The list is suspended first and resumed last, so the splitter's own Resume, which
		// flushes branch item notifications, runs while list notifications are still held.
		_branchesInternal.Suspend();

		try
		{
			Suspend();

			try
			{
				_branchesInternal.RemoveAt(currentIndex);
				_branchesInternal.Insert(futureIndex, branch);

				// Moving earlier, for example from index 3 to 1 in [A,B,C,D], leaves the branch
				// ahead of B and C at indices 2 and 3. Those may now lose nodes to it, so each is
				// asked in turn.
				if (futureIndex < currentIndex)
				{
					for (int i = futureIndex + 1; i <= currentIndex; i++)
					{
						RelocateNodes(_branchesInternal[i], branch);
					}
				}
				else
				{
					// Moving later, for example B from 1 to 3 in [A,B,C,D], gives [A,C,D,B]. C and
					// D at indices 1 and 2 now come first and can take B's nodes.
					if (branch.Nodes.Count != 0)
					{
						for (var i = currentIndex; i < futureIndex; i++)
						{
							CoreCollectionSplitterBranch<TClass, TInterface, TPriority> otherBranch;

							otherBranch = _branchesInternal[i];

							RelocateNodes(branch, otherBranch);

							// Stops once the branch is empty, since later branches could take
							// nothing more. Both finally blocks still resume.
							if (branch.Nodes.Count == 0)
								return;
						}
					}
				}
			}
			finally
			{
				Resume();
			}
		}
		finally
		{
			_branchesInternal.Resume();
		}
	}

	/// <summary>
	/// Inserts a new branch at its sorted position and pulls in the nodes it now wins. An equal
	/// branch already present makes the complemented search result negative and throws.
	/// </summary>
	private void AddBranch(CoreCollectionSplitterBranch<TClass, TInterface, TPriority> branch)
	{
		int index;
		int count;

		index = ~_collectionHelper.BinarySearch(_branchesInternal, branch, _branchComparer);

		if (index < 0)
			throw new CoreInvalidOperationException(this);

		_branchesInternal.Suspend();

		try
		{
			Suspend();

			try
			{
				_branchesInternal.Insert(index, branch);

				// Refreshed right after the insert, so OnPropertyChanged reacts to the properties
				// the new branch depends on.
				UpdateAffectedPropertyNames();

				count = _branchesInternal.Count;

				// Branches before the index outrank the new one and keep their nodes. Only the
				// branches after it, and then the fallback branch, may give nodes to it.
				for (int i = index + 1; i < count; i++)
				{
					RelocateNodes(_branchesInternal[i], branch);
				}

				RelocateNodes(_otherBranch, branch);
			}
			finally
			{
				Resume();
			}
		}
		finally
		{
			_branchesInternal.Resume();
		}

	}

	/// <summary>
	/// Removes a branch and reassigns each of its nodes to the next matching branch, falling back
	/// to _otherBranch.
	/// </summary>
	private void RemoveBranch(CoreCollectionSplitterBranch<TClass, TInterface, TPriority> branch)
	{
		int index;

		// Unlike AddBranch, this needs an exact match, so a branch that is not present throws.
		index = _collectionHelper.BinarySearch(_branchesInternal, branch, _branchComparer);

		if (index < 0)
			throw new CoreInvalidOperationException(this);

		_branchesInternal.Suspend();

		try
		{
			Suspend();

			try
			{
				_branchesInternal.RemoveAt(index);

				UpdateAffectedPropertyNames();

				if (_branchesInternal.Count != 0)
				{
					CoreArrayList<CoreCollectionSplitterNode<TClass>> nodes;
					int count;

					nodes = branch.Nodes;
					count = nodes.Count;

					// Walks backwards so that RemoveAt(i) never shifts a node that has not been
					// visited yet.
					for (var i = count - 1; i >= 0; i--)
					{
						CoreCollectionSplitterNode<TClass> node;
						TClass item;

						node = nodes[i];
						item = node.Item;

						// Starts at the removed branch's old index. Its nodes had not matched the
						// branches before it, so only the ones that followed it are candidates.
						for (int j = index; j < _branchesInternal.Count; j++)
						{
							CoreCollectionSplitterBranch<TClass, TInterface, TPriority> otherBranch;

							otherBranch = _branchesInternal[j];

							if (!otherBranch.IsMatch(item))
								continue;

							nodes.RemoveAt(i);
							otherBranch.Nodes.Add(node);
							node.Branch = otherBranch;
							break;
						}
					}
				}

				// Any node no remaining branch accepted goes to the fallback branch, subject to
				// that branch's IsMatch.
				if (branch.Nodes.Count != 0)
				{
					RelocateNodes(branch, _otherBranch);
				}
			}
			finally
			{
				Resume();
			}
		}
		finally
		{
			_branchesInternal.Resume();
		}
	}

	/// <summary>
	/// Implements the first-match rule: a linear scan in priority order, returning _otherBranch
	/// when no branch matches.
	/// </summary>
	private ICoreCollectionSplitterNodeBranch<TClass> FindNodeBranch(TClass item)
	{
		int count;

		count = _branchesInternal.Count;

		for (var i = 0; i < count; i++)
		{
			CoreCollectionSplitterBranch<TClass, TInterface, TPriority> branch;

			branch = _branchesInternal[i];

			if (branch.IsMatch(item))
				return branch;
		}

		return _otherBranch;
	}

	/// <summary>
	/// Rebuilds the set of property names from every branch, so removing a branch also drops names
	/// that no remaining branch uses.
	/// </summary>
	private void UpdateAffectedPropertyNames()
	{
		_affectedPropertyNames.Clear();

		foreach (string propertyName in _branchesInternal.SelectMany(x => x.AffectedPropertyNames))
		{
			_affectedPropertyNames.Add(propertyName);
		}
	}

	/// <summary>
	/// A null item cannot be a Dictionary key, so every null occurrence shares the single
	/// _defaultNode. Other items get one pooled node each, keyed with _itemEqualityComparer.
	/// </summary>
	private CoreCollectionSplitterNode<TClass> EnsureNode(TClass item)
	{
		CoreCollectionSplitterNode<TClass> node;

		if (item == null)
		{
			if (_defaultNode != null)
				return _defaultNode;

			node = _nodeInstancePool.GetInstance();
			node.Initialize(default!, this);

			_defaultNode = node;

			return node;
		}
		else
		{
			if (_nodeByItem.TryGetValue(item, out node!))
				return node;

			node = _nodeInstancePool.GetInstance();
			node.Initialize(item, this);
			_nodeByItem.Add(item, node);

			return node;
		}
	}

	/// <summary>
	/// Looks up without creating, so removals of untracked items can be skipped.
	/// </summary>
	private bool TryGetNode(TClass item, [MaybeNullWhen(false)] out CoreCollectionSplitterNode<TClass> node)
	{
		if (item == null)
		{
			node = _defaultNode;
			return node != null;
		}
		else
		{
			return _nodeByItem.TryGetValue(item, out node);
		}
	}

	private void RemoveNode(TClass item)
	{
		if (item == null)
			_defaultNode = null;
		else
			_nodeByItem.Remove(item);
	}

	/// <summary>
	/// Ignores property changes that no branch depends on. Otherwise it re-runs the first-match
	/// search and moves the node only when the result differs. A node with no branch throws
	/// InvalidOperationException.
	/// </summary>
	void ICoreCollectionSplitterNodeAdapter<TClass>.OnPropertyChanged(CoreCollectionSplitterNode<TClass> node, string propertyName)
	{
		TClass item;
		ICoreCollectionSplitterNodeBranch<TClass> currentBranch;

		if (!_affectedPropertyNames.Contains(propertyName))
			return;

		item = node.Item;
		currentBranch = node.Branch ?? throw new InvalidOperationException();

		ICoreCollectionSplitterNodeBranch<TClass> futureBranch;

		futureBranch = FindNodeBranch(item);

		if (currentBranch == futureBranch)
			return;

		currentBranch.Nodes.Remove(node);
		futureBranch.Nodes.Add(node);
		node.Branch = futureBranch;
	}

	bool ICoreCollectionSplitterNodeAdapter<TClass>.Recycle(CoreCollectionSplitterNode<TClass> node)
	{
		return _nodeInstancePool.Recycle(node);
	}

	/// <summary>
	/// Collects each suspended branch once in a pooled set created on demand, so Resume resumes
	/// each of them exactly once, even when several node moves touch the same branch.
	/// </summary>
	void ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface>.SuspendBranch(CoreCollectionSplitterBranchBase<TClass, TInterface> branch)
	{
		if ((_currentSuspendedBranches ??= _branchSetPool.GetInstance()).Add(branch))
			branch.ItemsInternal.Suspend();
	}

	#endregion
}
