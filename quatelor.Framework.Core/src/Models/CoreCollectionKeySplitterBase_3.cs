/*
 * Splits the items of an observed source collection into branches, one per key that a key function
 * computes for each item, and keeps those branches current as the source changes or as item
 * properties change. Each distinct item gets a pooled node holding its key and how many times it
 * occurs in the source; a null item uses one default node and a null key uses one default branch.
 * Source changes and key changes run inside a suspend batch. Branches touched in the batch are
 * collected, and on the outermost Resume their item lists are resumed and any branch left with no
 * items and no users is dropped from the branch list. Callers can keep a branch listed through
 * UseBranchByKey even while it has no items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal abstract class CoreCollectionKeySplitterBase<TClass, TInterface, TKey> : CoreCollectionKeySplitterBase, ICoreCollectionKeySplitter<TClass, TInterface, TKey>, ICoreCollectionKeyBranchAccessor<TClass, TInterface, TKey>, ICoreCollectionKeySplitterNodeAdapter<TClass, TKey>, ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface>
        where TClass : TInterface
    {
        // Const
        // Delegates

        // Dependency Properties
        // Fields
        private readonly ICoreOwnerTokenFactory _tokenFactory;
        private readonly ICoreCollectionFactory _collectionFactory;
        private readonly IEqualityComparer<TClass> _itemEqualityComparer;
        private readonly IEqualityComparer<TKey> _keyEqualityComparer;
        private readonly ICoreInstancePool<CoreCollectionKeySplitterNode<TClass, TKey>> _nodeInstancePool;
        private readonly ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> _branchSetPool;
        private readonly Func<TClass, TKey> _keyConstructor;
        /// <summary>
        /// Names of item properties whose change makes a node recompute its item's key;
        /// PropertyChanged notifications for any other name are ignored.
        /// </summary>
        private readonly HashSet<string> _affectedPropertyNames;
        private readonly ICoreCollectionObserver<TClass> _itemsSourceObserver;
        /// <summary>
        /// Branch for items whose key is null. It is created on first use and kept afterwards, even
        /// while it is absent from the branch list, and it never enters _branchByKey.
        /// </summary>
        private CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>? _defaultBranch;
        /// <summary>
        /// Branches for non-null keys, matched with the key comparer; an entry is removed together
        /// with its branch.
        /// </summary>
        private readonly Dictionary<TKey, CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>> _branchByKey;
        /// <summary>
        /// Branches currently visible to consumers; the Branches properties and GetBranches expose
        /// this one list through casts to the interface types.
        /// </summary>
        private readonly ICoreObservableCollection<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>> _branchesInternal;
        /// <summary>
        /// These start with no target and are passed to the Cast call for the matching interface
        /// view.
        /// </summary>
        private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface, TKey>>> _branchesInterfacesKey;
        private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface>>> _branchesInterfaces;
        private readonly WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch>> _branchesObjects;
        /// <summary>
        /// Node for the null item, kept apart from _nodeByItem because a Dictionary cannot hold a
        /// null key.
        /// </summary>
        private CoreCollectionKeySplitterNode<TClass, TKey>? _defaultNode;
        /// <summary>
        /// One node per distinct non-null item in the source, matched with the item comparer.
        /// Duplicates share the node through its Counter, so an item added twice has one node with
        /// Counter 2.
        /// </summary>
        private readonly Dictionary<TClass, CoreCollectionKeySplitterNode<TClass, TKey>> _nodeByItem;

        /// <summary>
        /// Nesting depth of Suspend calls; only the Resume that brings it back to 0 flushes the
        /// batch.
        /// </summary>
        private int _suspendCounter;
        /// <summary>
        /// Branches whose item lists were suspended in the current batch. The set is taken from
        /// _branchSetPool when the first branch is recorded and returned in Resume, and the field
        /// is null while no branch has been touched.
        /// </summary>
        private HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>? _currentSuspendedBranches;

        // Properties
        public sealed override object? ItemsSource
        {
            get => _itemsSourceObserver.ItemsSource;
            set => _itemsSourceObserver.ItemsSource = value;
        }
        public sealed override bool IsBoundToSource => _itemsSourceObserver.IsBoundToSource;
        public ICoreCollectionKeyBranchAccessor<TClass, TInterface, TKey> BranchAccessor => this;
        public ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface, TKey>> Branches
            => _branchesInternal.Cast<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>, ICoreCollectionKeySplitterBranch<TInterface, TKey>>(_branchesInterfacesKey);
        ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface>> ICoreCollectionKeySplitterOutput<TInterface>.Branches
            => _branchesInternal.Cast<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>, ICoreCollectionKeySplitterBranch<TInterface>>(_branchesInterfaces);

        // Events

        // Constructors
        protected CoreCollectionKeySplitterBase(ICoreEventFactory eventFactory,
                                                ICoreOwnerTokenFactory tokenFactory,
                                                ICoreCollectionObserverFactory collectionObserverFactory,
                                                ICoreCollectionFactory collectionFactory,
                                                IEqualityComparer<TClass> itemEqualityComparer,
                                                IEqualityComparer<TKey> keyEqualityComparer,
                                                bool useWeakEvents,
                                                ICoreInstancePool<CoreCollectionKeySplitterNode<TClass, TKey>> nodeInstancePool,
                                                ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> branchSetPool,
                                                Func<TClass, TKey> keyConstructor,
                                                HashSet<string> affectedPropertyNames)
            : base(eventFactory, useWeakEvents)
        {
            _tokenFactory = tokenFactory;
            _collectionFactory = collectionFactory;
            _itemEqualityComparer = itemEqualityComparer;
            _keyEqualityComparer = keyEqualityComparer;
            _nodeInstancePool = nodeInstancePool;
            _branchSetPool = branchSetPool;
            _keyConstructor = keyConstructor;
            _affectedPropertyNames = affectedPropertyNames;

            _defaultBranch = null;
            _branchByKey = new Dictionary<TKey, CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>>(keyEqualityComparer);

            _defaultNode = null;
            _nodeByItem = new Dictionary<TClass, CoreCollectionKeySplitterNode<TClass, TKey>>(itemEqualityComparer);

            // The observer starts with no source, and ItemsSource forwards to it, so every source
            // change reaches this class through the three handlers subscribed next.
            _itemsSourceObserver = collectionObserverFactory.CreateCollectionObserver<TClass>(null, itemEqualityComparer, false);
            _itemsSourceObserver.CollectionChanged += ItemsSourceObserver_CollectionChanged;
            _itemsSourceObserver.ItemsSourceChanged += ItemsSourceObserver_ItemsSourceChanged;
            _itemsSourceObserver.PropertyChanged += ItemsSourceObserver_PropertyChanged;
            _branchesInternal = collectionFactory.CreateObservableCollection<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>>();
            _branchesInterfacesKey = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface, TKey>>>(null);
            _branchesInterfaces = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch<TInterface>>>(null);
            _branchesObjects = new WeakReference<ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch>>(null);

            _suspendCounter = 0;
            _currentSuspendedBranches = null;
        }

        // Static constructors

        // Finalizers

        // Delegates
        private void ItemsSourceObserver_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TClass> e)
        {
            // The branch list is suspended outside the splitter's own batch, so the branch
            // removals made by Resume in the inner finally still happen while it is suspended.
            _branchesInternal.Suspend();
            try
            {
                Suspend();
                try
                {
                    int count;
                    // Removals run before additions. A single-occurrence item that is removed and
                    // added in the same notification has its node recycled and then gets a fresh
                    // one.
                    var removedItems = e.RemovedItems;
                    if ((count = removedItems.Count) != 0)
                    {
                        for (var i = 0; i < count; i++)
                        {
                            var removedItem = removedItems[i];
                            // Items without a node were never tracked by this splitter and are
                            // skipped.
                            if (TryGetNode(removedItem, out var node))
                            {
                                node.Counter--;
                                var key = node.Key;
                                // A node with a nonzero count has its items in a branch, and that
                                // keeps the branch used and findable, so a missing branch is
                                // treated as an invalid state.
                                if (!TryGetBranch(key, out var branch))
                                {
                                    throw new CoreInvalidOperationException(this);
                                }
                                // The branch is suspended before its items change. An emptied
                                // branch is not removed here but in Resume, once the whole
                                // notification has been applied.
                                branch.Suspend();
                                branch.ItemsInternal.Remove(removedItem);
                                // Only the last occurrence releases the node: for an item present
                                // three times, the third removal takes Counter from 1 to 0 and the
                                // node goes back to the pool.
                                if (node.Counter == 0)
                                {
                                    RemoveNode(removedItem);
                                    node.Recycle();
                                }
                            }
                        }
                    }
                    var addedItems = e.AddedItems;
                    if ((count = addedItems.Count) != 0)
                    {
                        for (var i = 0; i < count; i++)
                        {
                            var addedItem = addedItems[i];
                            // The key is computed only when the node is first created; later
                            // occurrences of the same item reuse node.Key.
                            var node = EnsureNode(addedItem);
                            node.Counter++;
                            var key = node.Key;
                            // A new key gets a branch that is created and listed; an existing key
                            // reuses its branch.
                            var branch = EnsureBranch(key);
                            branch.Suspend();
                            branch.ItemsInternal.Add(addedItem);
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
        private void ItemsSourceObserver_ItemsSourceChanged(object? sender, CoreValueChangedEventArgs<object?> e)
        {
            OnItemsSourceChanged(e);
        }
        private void ItemsSourceObserver_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only the notifications for the two properties that this class forwards to the
            // observer are passed on.
            switch (e.PropertyName)
            {
                case nameof(ItemsSource):
                case nameof(IsBoundToSource):
                    OnPropertyChanged(e);
                    break;
            }
        }

        // Event raisers

        // Methods
        private void Suspend()
            => _suspendCounter++;
        /// <summary>
        /// Ends one level of batching. At the outermost level it resumes the item list of each
        /// branch recorded by SuspendBranch, then unlists branches left with no items and no users,
        /// such as a branch whose only item moved to another key.
        /// </summary>
        private void Resume()
        {
            if (--_suspendCounter != 0)
            {
                return;
            }

            if (_currentSuspendedBranches is not HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>> suspendedBranches)
            {
                return;
            }
            // The field is cleared before iterating, so a later batch takes a fresh set from the
            // pool.
            _currentSuspendedBranches = null;
            try
            {
                // Every branch this class creates is a key branch, so the cast of the base-typed
                // set entries holds.
                foreach (var branch in suspendedBranches.Cast<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>>())
                {
                    branch.ItemsInternal.Resume();
                    if (!branch.IsUsed)
                    {
                        RemoveBranch(branch);
                    }
                }
            }
            finally
            {
                // This runs in finally, so the pooled set is emptied and returned even if resuming
                // a branch throws.
                suspendedBranches.Clear();
                _branchSetPool.Recycle(suspendedBranches);
            }
        }
        /// <summary>
        /// Records a branch in the current batch. HashSet.Add returns false for a branch already
        /// recorded, so its item list is suspended once per batch however many items it receives,
        /// which matches the single resume in Resume.
        /// </summary>
        void ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface>.SuspendBranch(CoreCollectionSplitterBranchBase<TClass, TInterface> branch)
        {
            var suspendedBranches = _currentSuspendedBranches ??= _branchSetPool.GetInstance();
            if (suspendedBranches.Add(branch))
            {
                branch.ItemsInternal.Suspend();
            }
        }
        protected sealed override ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch> GetBranches()
            => _branchesInternal.Cast<CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>, ICoreCollectionKeySplitterBranch>(_branchesObjects);

        /// <summary>
        /// Returns the branch for a key, creating and listing it when absent; a null key maps to
        /// the lone default branch instead of the dictionary.
        /// </summary>
        private CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> EnsureBranch(TKey key)
        {
            if (key is null)
            {
                var branch = _defaultBranch ??= new CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>(this, _collectionFactory, _itemEqualityComparer, default!);
                // The default branch object is reused after removal, so it is re-added to the
                // branch list only when it is not currently listed.
                if (!branch.IsUsed && !_branchesInternal.Contains(branch))
                {
                    _branchesInternal.Add(branch);
                }
                return branch;
            }

            if (_branchByKey.TryGetValue(key, out var splitBranch))
            {
                return splitBranch;
            }
            splitBranch = new CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>(this, _collectionFactory, _itemEqualityComparer, key);
            _branchByKey.Add(key, splitBranch);
            _branchesInternal.Add(splitBranch);
            return splitBranch;
        }
        /// <summary>
        /// The default branch counts as present only while it is used, because it stays allocated
        /// after being unlisted. Non-null keys are looked up in the dictionary.
        /// </summary>
        private bool TryGetBranch(TKey key, [MaybeNullWhen(false)] out CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> branch)
        {
            if (key is null)
            {
                var defaultBranch = _defaultBranch;
                if (defaultBranch is not null && defaultBranch.IsUsed)
                {
                    branch = defaultBranch;
                    return true;
                }

                branch = null;
                return false;
            }

            return _branchByKey.TryGetValue(key, out branch);
        }
        /// <summary>
        /// Unlists a branch. The default branch never enters _branchByKey, so only keyed branches
        /// are removed from it, and a later EnsureBranch for the same key builds a new branch.
        /// </summary>
        private void RemoveBranch(CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> branch)
        {
            _branchesInternal.Remove(branch);
            if (_defaultBranch is null || !ReferenceEquals(branch, _defaultBranch))
            {
                _branchByKey.Remove(branch.Key);
            }
        }

        /// <summary>
        /// Takes a node from the pool and fills it with the item and its freshly computed key; the
        /// caller decides where the node is stored.
        /// </summary>
        private CoreCollectionKeySplitterNode<TClass, TKey> GetUnusedNode(TClass item)
        {
            var key = GetKey(item);
            var node = _nodeInstancePool.GetInstance();
            node.Initialize(item, key, this);
            return node;
        }
        /// <summary>
        /// Returns the single node that tracks an item and creates one on first sight; the null
        /// item maps to _defaultNode.
        /// </summary>
        private CoreCollectionKeySplitterNode<TClass, TKey> EnsureNode(TClass item)
        {
            if (item is null)
            {
                return _defaultNode ?? (_defaultNode = GetUnusedNode(default!));
            }

            if (_nodeByItem.TryGetValue(item, out var node))
            {
                return node;
            }
            node = GetUnusedNode(item);
            _nodeByItem.Add(item, node);
            return node;
        }
        /// <summary>
        /// Finds an existing node without creating one, so removing an unknown item is a no-op.
        /// </summary>
        private bool TryGetNode(TClass item, [MaybeNullWhen(false)] out CoreCollectionKeySplitterNode<TClass, TKey> node)
        {
            if (item is null)
            {
                node = _defaultNode;
                return node is not null;
            }
            return _nodeByItem.TryGetValue(item, out node);
        }
        /// <summary>
        /// Only forgets the node; recycling it is left to the caller.
        /// </summary>
        private void RemoveNode(TClass item)
        {
            if (item is null)
            {
                _defaultNode = null;
                return;
            }
            _ = _nodeByItem.Remove(item);
        }

        /// <summary>
        /// Computes the key from the item on each call; the node's cached key is not consulted.
        /// </summary>
        public TKey GetKey(TClass item)
            => _keyConstructor(item);
        /// <summary>
        /// An item that is not a TClass throws InvalidCastException from the cast.
        /// </summary>
        public sealed override object GetKey(object item)
            => GetKey((TClass)item);
        /// <summary>
        /// A null key succeeds only while the default branch is used.
        /// </summary>
        public bool TryGetBranchByKey(TKey key, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch<TInterface, TKey> branch)
        {
            if (!TryGetBranch(key, out var splitBranch))
            {
                branch = null;
                return false;
            }
            branch = splitBranch;
            return true;
        }
        public sealed override bool TryGetBranchByKey(object key, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch)
        {
            if (!TryGetBranchByKey((TKey)key, out var splitBranch))
            {
                branch = null;
                return false;
            }
            branch = splitBranch;
            return true;
        }
        /// <summary>
        /// Only the key is needed, so this also works for items that are not in the source.
        /// </summary>
        public bool TryGetBranchByItem(TClass item, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch<TInterface, TKey> branch)
        {
            var key = GetKey(item);
            return TryGetBranchByKey(key, out branch);
        }
        public sealed override bool TryGetBranchByItem(object item, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch)
        {
            if (!TryGetBranchByItem((TClass)item, out var splitBranch))
            {
                branch = null;
                return false;
            }
            branch = splitBranch;
            return true;
        }
        /// <summary>
        /// Creates the branch if needed and raises its UsingCounter, so it stays listed even with
        /// no items; ReleaseBranch is attached to the returned token to undo this.
        /// </summary>
        public ICoreOwnerToken<ICoreCollectionKeySplitterBranch<TInterface, TKey>> UseBranchByKey(TKey key)
        {
            var branch = EnsureBranch(key);
            branch.UsingCounter++;
            return _tokenFactory.RelayToken
                                .WithInstance<ICoreCollectionKeySplitterBranch<TInterface, TKey>, CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>>(branch)
                                .Call(ReleaseBranch)
                                .Create();
        }
        /// <summary>
        /// Behaves like the typed overload once the key is cast to TKey.
        /// </summary>
        public sealed override ICoreOwnerToken<ICoreCollectionKeySplitterBranch> UseBranchByKey(object key)
        {
            var branch = EnsureBranch((TKey)key);
            branch.UsingCounter++;
            return _tokenFactory.RelayToken
                                .WithInstance<ICoreCollectionKeySplitterBranch, CoreCollectionKeySplitterBranch<TClass, TInterface, TKey>>(branch)
                                .Call(ReleaseBranch)
                                .Create();
        }
        /// <summary>
        /// Undoes one UseBranchByKey. The branch is unlisted as soon as no token holds it and it
        /// has no items, for example when UsingCounter goes from 1 to 0 on an empty branch.
        /// </summary>
        private void ReleaseBranch(CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> branch)
        {
            branch.UsingCounter--;
            if (!branch.IsUsed)
            {
                RemoveBranch(branch);
            }
        }

        /// <summary>
        /// Lets a node ignore property changes that cannot affect the key.
        /// </summary>
        bool ICoreCollectionKeySplitterNodeAdapter<TClass, TKey>.IsPropertyAffected(string propertyName)
            => _affectedPropertyNames.Contains(propertyName);
        bool ICoreCollectionKeySplitterNodeAdapter<TClass, TKey>.AreEqual(TKey a, TKey b)
            => _keyEqualityComparer.Equals(a, b);
        /// <summary>
        /// Moves every occurrence of the node's item from the old key's branch to the new one in
        /// one batch. With Counter 3, three copies are removed from the old branch and three are
        /// added to the new one.
        /// </summary>
        void ICoreCollectionKeySplitterNodeAdapter<TClass, TKey>.OnKeyChanged(CoreCollectionKeySplitterNode<TClass, TKey> node, TKey oldKey, TKey newKey)
        {
            _branchesInternal.Suspend();
            try
            {
                Suspend();
                try
                {
                    var counter = node.Counter;
                    var item = node.Item;
                    CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> branch;
                    // The single-occurrence case avoids building a repeated sequence.
                    if (counter == 1)
                    {
                        // The old branch may be missing, for example when the old key is null and
                        // the default branch is not in use.
                        if (TryGetBranch(oldKey, out branch))
                        {
                            branch.Suspend();
                            _ = branch.ItemsInternal.Remove(item);
                            // An emptied, unheld old branch is unlisted at once, and Resume checks
                            // it again after the batch.
                            if (!branch.IsUsed)
                            {
                                RemoveBranch(branch);
                            }
                        }
                        branch = EnsureBranch(newKey);
                        branch.Suspend();
                        branch.ItemsInternal.Add(item);
                        return;
                    }

                    if (TryGetBranch(oldKey, out branch))
                    {
                        branch.Suspend();
                        branch.ItemsInternal.RemoveRange(Enumerable.Repeat(item, counter));
                        if (!branch.IsUsed)
                        {
                            RemoveBranch(branch);
                        }
                    }
                    branch = EnsureBranch(newKey);
                    branch.Suspend();
                    branch.ItemsInternal.AddRange(Enumerable.Repeat(item, counter));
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
        /// Returns a node to the pool; it is called from the node's own Recycle after the node has
        /// cleared itself.
        /// </summary>
        bool ICoreCollectionKeySplitterNodeAdapter<TClass, TKey>.Recycle(CoreCollectionKeySplitterNode<TClass, TKey> node)
            => _nodeInstancePool.Recycle(node);

        // Static methods
    }
}
