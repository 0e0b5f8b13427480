/*
 * Keeps a sorted, observable copy of an observed source collection. Source changes reach SyncItems
 * through the collection observer, which groups equal items into one pooled node each, with a
 * Counter of how many copies are present. Nodes sit in _nodes in comparer order, and each node
 * caches its NodeIndex there and the ItemOffset of its first copy in _items, where its item
 * appears Counter times in a row. Every edit changes _nodes and _items together, then recomputes
 * the cached positions from the first affected node onward. A sort-property change moves one node,
 * while a changed sort specification re-sorts everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using System.Collections.Concurrent;
using System.Collections;
using System.Linq;

namespace quatelor.Framework.Models;

/// <summary>
/// Items are stored as TClass in nodes and exposed as TInterface in _items. Property metadata on
/// TClass is kept for trimming because sort properties can be looked up by name through reflection.
/// </summary>
internal abstract class CoreCollectionSorterBase<
    [DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicProperties |
        DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass,
    TInterface>
    : CoreCollectionSorterBase, ICoreCollectionSorter<TClass, TInterface> where TClass : TInterface
{
    #region Fields

    /// <summary>
    /// Backs the public CollectionChanged event, which only relays changes raised by _items.
    /// </summary>
    private readonly ICoreEvent<CoreNotifyCollectionChangedEventArgs<TInterface>> _collectionChanged;
    private readonly ICoreCollectionHelper _collectionHelper;
    private readonly ICoreReflectionHelper _reflectionHelper;
    /// <summary>
    /// Given to the observer and used as the key comparer of _nodeByItem, so items it considers
    /// equal share one node.
    /// </summary>
    private readonly IEqualityComparer<TClass> _equalityComparer;
    /// <summary>
    /// Supplies nodes; a node goes back through Recycle once its Counter drops to zero.
    /// </summary>
    private readonly ICoreInstancePool<CoreCollectionSorterNode<TClass>> _nodeInstancePool;
    /// <summary>
    /// Caches name lookups for sort entries that come without a PropertyInfo, with ordinal keys.
    /// </summary>
    private readonly ConcurrentDictionary<string, PropertyInfo> _propertyInfoByPropertyName;

    private readonly ICoreCollectionObserver<TClass> _itemsSourceObserver;
    /// <summary>
    /// Names of the properties the current comparer reads. CreateNodeComparer rebuilds it, and
    /// Item_PropertyChanged checks it to decide whether a change can move a node.
    /// </summary>
    private readonly HashSet<string> _sortProperties;

    /// <summary>
    /// Replaced, never mutated, when the sort specification changes.
    /// </summary>
    private CoreCollectionSorterNodeComparer<TClass> _nodeComparer;

    /// <summary>
    /// Last ID handed out by GetNextNodeId; IDs break ties between nodes whose items compare equal.
    /// </summary>
    private int _lastUsedNodeId;
    /// <summary>
    /// Shared node for null items, which cannot be keys of _nodeByItem; null while no null item is
    /// tracked.
    /// </summary>
    private CoreCollectionSorterNode<TClass>? _defaultValueNode;
    /// <summary>
    /// Maps each tracked non-null item to its node.
    /// </summary>
    private readonly Dictionary<TClass, CoreCollectionSorterNode<TClass>> _nodeByItem;
    /// <summary>
    /// Bound nodes in comparer order; each node's position here must equal its NodeIndex.
    /// </summary>
    private readonly CoreArrayList<CoreCollectionSorterNode<TClass>> _nodes;
    /// <summary>
    /// View over _nodes that can hide one range; RelocateItem uses it to search while skipping the
    /// node being moved.
    /// </summary>
    private readonly CoreReadOnlyListWithExclusion<CoreCollectionSorterNode<TClass>> _nodesWithExcludedRange;

    /// <summary>
    /// Flat sorted output: each node's item repeated Counter times starting at its ItemOffset.
    /// </summary>
    private readonly ICoreObservableCollection<TInterface> _items;

    #endregion


    #region Methods

    /// <summary>
    /// Finds an instance property of any visibility on TClass by name; it is the cache factory for
    /// the instance GetPropertyInfo.
    /// </summary>
    private static PropertyInfo GetPropertyInfo(string propertyName) => typeof(TClass).GetProperty(
        propertyName,
        BindingFlags.GetProperty |
        BindingFlags.NonPublic |
        BindingFlags.Public |
        BindingFlags.Instance);

    #endregion

    #region Constructors and Destructors

    internal CoreCollectionSorterBase
    (
        ICoreOwnerTokenFactory tokenFactory,
        ICoreEventFactory eventFactory,
        ICoreCollectionObserverFactory collectionObserverFactory,
        ICoreCollectionHelper collectionHelper,
        ICoreCollectionFactory collectionFactory,
        ICoreReflectionHelper reflectionHelper,
        ICoreCollectionSortSpecifictaion<TClass> sortSpecifictaion,
        IEqualityComparer<TClass>? equalityComparer,
        bool useWeakEvents,
        ICoreInstancePool<CoreCollectionSorterNode<TClass>> nodeInstancePool
    )
        : base(tokenFactory, eventFactory, collectionObserverFactory, useWeakEvents)
    {
        var convertedUseWeakEvents = CoreEventOptions.Default.Weak(useWeakEvents);

        _collectionChanged = eventFactory
            .CreateEvent<CoreNotifyCollectionChangedEventArgs<TInterface>>(convertedUseWeakEvents);

        _collectionHelper = collectionHelper;
        _reflectionHelper = reflectionHelper;
        _equalityComparer = equalityComparer ?? EqualityComparer<TClass>.Default;
        _nodeInstancePool = nodeInstancePool;
        _propertyInfoByPropertyName = new ConcurrentDictionary<string, PropertyInfo>(StringComparer.Ordinal);

        _itemsSourceObserver = collectionObserverFactory
            .CreateCollectionObserver<TClass>(null, _equalityComparer, false);

        _itemsSourceObserver.PropertyChanged += ItemsSourceObserver_PropertyChanged;
        _itemsSourceObserver.ItemsSourceChanged += ItemsSourceObserver_ItemsSourceChanged;
        _itemsSourceObserver.CollectionChanged += ItemsSourceObserver_CollectionChanged;

        _items = collectionFactory.CreateObservableCollection<TInterface>();
        _items.PropertyChanged += Items_PropertyChanged;
        _items.CollectionChanged += Items_CollectionChanged;

        SortSpecifictaion = sortSpecifictaion;
        SortSpecifictaion.Changed += SortSpecifictaion_Changed;

        _sortProperties = new HashSet<string>(StringComparer.Ordinal);

        // SortSpecifictaion and _sortProperties must already be set here, since CreateNodeComparer
        // reads the first and clears the second.
        _nodeComparer = CreateNodeComparer();
        _lastUsedNodeId = 0;
        _defaultValueNode = null;
        _nodeByItem = new Dictionary<TClass, CoreCollectionSorterNode<TClass>>(_equalityComparer);
        _nodes = new CoreArrayList<CoreCollectionSorterNode<TClass>>(0, null);
        _nodesWithExcludedRange = new CoreReadOnlyListWithExclusion<CoreCollectionSorterNode<TClass>>(_nodes, null);
    }

    #endregion


    #region ICoreCollectionSorter<TClass, TInterface> Members

    public event EventHandler<CoreNotifyCollectionChangedEventArgs<TInterface>>? CollectionChanged
    {
        add => _collectionChanged.AddHandler(value);
        remove => _collectionChanged.RemoveHandler(value);
    }

    public ICoreCollectionSortSpecifictaion<TClass> SortSpecifictaion { get; }

    #endregion


    #region ICoreCollectionSorterInput Members
    public sealed override object? ItemsSource
    {
        get { return _itemsSourceObserver.ItemsSource; }
        set { _itemsSourceObserver.ItemsSource = value; }
    }

    #endregion


    #region ICoreCollectionObserverOutput Members

    public sealed override bool IsBoundToSource => _itemsSourceObserver.IsBoundToSource;

    #endregion

    #region ICoreCount Members

    public sealed override int Count => _items.Count;

    #endregion


    #region ICoreIsEmpty Members

    public sealed override bool IsEmpty => _items.IsEmpty;

    #endregion Members


    #region Internal Methods

    private void OnCollectionChanged(CoreNotifyCollectionChangedEventArgs<TInterface> e) =>
        _collectionChanged.Invoke(this, e);

    /// <summary>
    /// Forwards only the observer's binding state and source changes as this object's own property
    /// changes; other names are dropped.
    /// </summary>
    private void ItemsSourceObserver_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(IsBoundToSource):
            case nameof(ItemsSource):
                OnPropertyChanged(e);
                return;
        }
    }

    private void ItemsSourceObserver_ItemsSourceChanged(
        object? sender,
        CoreValueChangedEventArgs<object?> e
    )
        => OnItemsSourceChanged(e);

    /// <summary>
    /// Each source change is applied as a removal batch followed by an addition batch.
    /// </summary>
    private void ItemsSourceObserver_CollectionChanged(
        object? sender,
        CoreNotifyCollectionChangedEventArgs<TClass> e
    )
        => SyncItems(e.AddedItems, e.RemovedItems);

    private void SortSpecifictaion_Changed(object? sender, EventArgs e)
        => UpdateNodeComparer();

    /// <summary>
    /// Only Count and IsEmpty are relayed from the private output collection.
    /// </summary>
    private void Items_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(Count):
            case nameof(IsEmpty):
                OnPropertyChanged(e);
                return;
        }
    }

    /// <summary>
    /// _items is private, so its change notifications reach subscribers only through this relay.
    /// </summary>
    private void Items_CollectionChanged(
        object? sender,
        CoreNotifyCollectionChangedEventArgs<TInterface> e
    )
        => OnCollectionChanged(e);

    private void Item_PropertyChanged(
        CoreCollectionSorterNode<TClass> node,
        PropertyChangedEventArgs e
    )
    {
        // A null property name does not move the node; only names used by the current comparer
        // trigger relocation.
        if (e.PropertyName is not null && _sortProperties.Contains(e.PropertyName))
        {
            RelocateItem(node);
        }
    }

    /// <summary>
    /// Re-sorts nodes with the new comparer and recomputes every NodeIndex and ItemOffset. It then
    /// replaces the whole content of _items instead of moving runs one by one.
    /// </summary>
    private void UpdateNodeComparer()
    {
        _nodeComparer = CreateNodeComparer();
        _nodes.Sort(_nodeComparer);

        CleanupNodes(0, 0);
        Resync(ResyncNodesAndGetItems());
    }

    #endregion


    #region Node Private Methods

    /// <summary>
    /// Called when a node's Counter has just gone from 0 to 1. Ties fall back to the unique NodeId,
    /// so the new node never matches an existing one and BinarySearch returns the complement of the
    /// insertion point. A non-negative search result would mean the node is already present.
    /// </summary>
    private void BindItem(CoreCollectionSorterNode<TClass> node)
    {
        var insertionIndex = ~_collectionHelper.BinarySearch(_nodes, node, _nodeComparer);
        if (insertionIndex < 0)
        {
            // This must never happen.
            throw new CoreInvalidOperationException(this, nameof(BindItem));
        }

        // The new run starts right after the preceding node's run; for example, a predecessor at
        // offset 3 with Counter 2 gives offset 5.
        int insertionOffset;
        if (insertionIndex == 0)
        {
            insertionOffset = 0;
        }
        else
        {
            var precedingNode = _nodes[insertionIndex - 1];
            insertionOffset = precedingNode.ItemOffset;
            insertionOffset += precedingNode.Counter;
        }

        _nodes.Insert(insertionIndex, node);
        // Positions are fixed before _items changes; offsets of later nodes already include this
        // node's copies.
        CleanupNodes(insertionIndex, insertionOffset);

        InsertRange(node.Item!, insertionOffset, node.Counter);
    }

    /// <summary>
    /// The caller has already lowered Counter to zero, so the number of copies to remove is passed
    /// in as oldCounter.
    /// </summary>
    private void UnbindItem(CoreCollectionSorterNode<TClass> node, int oldCounter)
    {
        var nodeIndex = node.NodeIndex;
        var itemOffset = node.ItemOffset;

        _nodes.RemoveAt(nodeIndex);
        RemoveRange(itemOffset, oldCounter);

        node.NodeIndex = -1;
        node.ItemOffset = 0;

        // After removal the next node takes over the removed node's index and offset, so the walk
        // restarts there with those values.
        CleanupNodes(nodeIndex, itemOffset);
    }

    /// <summary>
    /// Rebuilds _sortProperties as a side effect, and ToArray forces the lazy pipeline so the set
    /// is filled before the comparer is returned. Entries whose property cannot be resolved are
    /// skipped, so they neither affect order nor trigger relocation.
    /// </summary>
    private CoreCollectionSorterNodeComparer<TClass> CreateNodeComparer()
    {
        _sortProperties.Clear();

        var itemComparer = new CoreCollectionComparerChain<TClass>(
            SortSpecifictaion
                .GetSortDirections()
                .SelectMany(x => x.Value)
                .Select(x => (PropertyInfo: GetPropertyInfo(x.PropertyName, x.PropertyInfo),
                    x.SortDirection,
                    x.Comparer))
                .Where(x => x.PropertyInfo is not null)
                .Select(x =>
                {
                    // The resolved property's own name is stored, because Item_PropertyChanged
                    // compares against that name.
                    _sortProperties.Add(x.PropertyInfo!.Name);
                    return CoreCollectionComparerLevelFactory
                        .CreateValueComparer<TClass>(x.PropertyInfo, x.SortDirection, x.Comparer, _reflectionHelper);
                })
                .ToArray()
        );

        return new CoreCollectionSorterNodeComparer<TClass>(itemComparer);
    }

    /// <summary>
    /// An explicit PropertyInfo wins; otherwise the name is resolved once and cached.
    /// </summary>
    private PropertyInfo? GetPropertyInfo(string propertyName, PropertyInfo? propertyInfo) =>
        propertyInfo ?? _propertyInfoByPropertyName.GetOrAdd(propertyName, GetPropertyInfo);

    #endregion Private Methods


    #region INode Private Methods

    /// <summary>
    /// Increments until the result is non-zero, so wrap-around never yields 0, the ID a recycled
    /// node is reset to.
    /// </summary>
    private int GetNextNodeId()
    {
        do
        {
            _lastUsedNodeId++;
        } while (_lastUsedNodeId is 0);

        return _lastUsedNodeId;
    }

    /// <summary>
    /// The pooled node starts unbound with Counter 0 and NodeIndex -1; it joins _nodes only when a
    /// caller binds it.
    /// </summary>
    private CoreCollectionSorterNode<TClass> GetNode(int nodeId, TClass? item)
    {
        var node = _nodeInstancePool.GetInstance();

        node.Initialize(
            _nodeInstancePool,
            Item_PropertyChanged,
            nodeId,
            item!
        );

        return node;
    }

    #endregion INode Private Methods


    #region Items Private Methods

    /// <summary>
    /// Applies one source change. All edits to _items happen between Suspend and Resume, and Resume
    /// sits in finally so _items is resumed even if an edit throws.
    /// </summary>
    private void SyncItems
    (
        IReadOnlyList<TClass?> addedItems,
        IReadOnlyList<TClass?> removedItems
    )
    {
        Suspend();

        try
        {
            var numberOfRemovedItems = removedItems.Count;
            if (numberOfRemovedItems is not 0)
            {
                var lastIndex = numberOfRemovedItems - 1;

                // Removals walk the batch from its last element to its first.
                for (var i = lastIndex; i >= 0; i--)
                {
                    var item = removedItems[i];

                    if (item is null)
                    {
                        // Reuses the shared null node or creates an unbound one.
                        var node = _defaultValueNode ?? (_defaultValueNode = GetNode(GetNextNodeId(), default));

                        var oldCounter = node.Counter;
                        // A zero Counter means no null is tracked, so this removal changes
                        // nothing.
                        if (oldCounter is not 0)
                        {
                            var newCounter = --node.Counter;
                            if (newCounter is 0)
                            {
                                UnbindItem(node, oldCounter);

                                // Cleared before recycling so the next null addition creates a
                                // fresh node.
                                _defaultValueNode = null;
                                node.Recycle();
                            }
                            else
                            {
                                UpdateItemCount(node, oldCounter, newCounter);
                            }
                        }
                    }
                    else
                    {
                        // Items that are not tracked are ignored.
                        if (!_nodeByItem.TryGetValue(item, out var node))
                        {
                            continue;
                        }

                        var oldCounter = node.Counter;
                        var newCounter = --node.Counter;
                        if (newCounter is 0)
                        {
                            // The last copy is gone, so the node leaves _nodes, its run leaves
                            // _items, and the node returns to the pool.
                            UnbindItem(node, oldCounter);

                            _nodeByItem.Remove(item);
                            node.Recycle();
                        }
                        else
                        {
                            UpdateItemCount(node, oldCounter, newCounter);
                        }
                    }
                }
            }

            var numberOfAddedItems = addedItems.Count;
            if (numberOfAddedItems is not 0)
            {
                for (var i = 0; i < numberOfAddedItems; i++)
                {
                    var item = addedItems[i];

                    CoreCollectionSorterNode<TClass> node;

                    if (item is null)
                    {
                        node = _defaultValueNode ?? (_defaultValueNode = GetNode(GetNextNodeId(), default));
                    }
                    else
                    {
                        // Items equal under the equality comparer share the existing node.
                        if (!_nodeByItem.TryGetValue(item, out node!))
                        {
                            node = GetNode(GetNextNodeId(), item);
                            _nodeByItem.Add(item, node);
                        }
                    }

                    var oldCounter = node.Counter;
                    var newCounter = ++node.Counter;
                    // The first copy inserts the node at its sorted position with a one-item run.
                    // Later copies extend the run at its tail; for example, a second add of the
                    // same item goes from Counter 1 to 2 and inserts one copy at ItemOffset + 1.
                    if (oldCounter is 0)
                    {
                        BindItem(node);
                    }
                    else
                    {
                        UpdateItemCount(node, oldCounter, newCounter);
                    }
                }
            }
        }
        finally
        {
            Resume();
        }
    }

    /// <summary>
    /// Moves a node whose sort value changed. The search runs over _nodes with the node's own slot
    /// hidden, so the result is an index into the list without the node, which is exactly where to
    /// insert after RemoveAt.
    /// </summary>
    private void RelocateItem(CoreCollectionSorterNode<TClass> node)
    {
        var oldNodeIndex = node.NodeIndex;

        _nodesWithExcludedRange.ExcludedRangeOffset = oldNodeIndex;
        _nodesWithExcludedRange.ExcludedRangeLength = 1;

        var newNodeIndex = _collectionHelper.BinarySearch(_nodesWithExcludedRange, node, _nodeComparer);
        // A found index is used as is; otherwise the complement gives the insertion point.
        if (newNodeIndex < 0)
        {
            newNodeIndex = ~newNodeIndex;
        }

        // The position is unchanged, so the order still holds and nothing in _items moves.
        if (oldNodeIndex == newNodeIndex)
        {
            return;
        }

        var oldItemOffset = node.ItemOffset;

        _nodes.RemoveAt(oldNodeIndex);
        _nodes.Insert(newNodeIndex, node);

        // Nodes before the lower of the two indexes keep their positions. The walk therefore
        // starts one node earlier and reuses that node's unchanged offset; for example, moving
        // index 3 to index 1 restarts at index 0 with node 0's offset.
        var startIndex = Math.Min(oldNodeIndex, newNodeIndex) - 1;
        int itemOffset;

        if (startIndex >= 0)
        {
            itemOffset = _nodes[startIndex].ItemOffset;
        }
        else
        {
            itemOffset = 0;
            startIndex = 0;
        }

        CleanupNodes(startIndex, itemOffset);

        // The node's run of Counter copies then moves from its old offset to the recomputed one.
        var newItemOffset = node.ItemOffset;
        if (newItemOffset != oldItemOffset)
        {
            MoveRange(oldItemOffset, newItemOffset, node.Counter);
        }
    }

    /// <summary>
    /// Lazy iterator: each node's NodeIndex and ItemOffset are assigned only when enumeration
    /// reaches it, and each node yields its item Counter times.
    /// </summary>
    private IEnumerable<TInterface> ResyncNodesAndGetItems()
    {
        var itemOffset = 0;
        var numberOfNodes = _nodes.Count;

        for (var i = 0; i < numberOfNodes; i++)
        {
            var node = _nodes[i];
            node.NodeIndex = i;
            node.ItemOffset = itemOffset;

            var counter = node.Counter;
            for (var j = 0; j < counter; j++)
            {
                yield return (TInterface) (object) node.Item!;
            }

            itemOffset += counter;
        }
    }

    /// <summary>
    /// Precondition: itemOffset is the correct start of the node at nodeIndex. The walk assigns
    /// consecutive indexes and running offsets up to the end of the list, so its cost grows with
    /// the number of nodes after nodeIndex.
    /// </summary>
    private void CleanupNodes(int nodeIndex, int itemOffset)
    {
        var numberOfNodes = _nodes.Count;

        for (var i = nodeIndex; i < numberOfNodes; i++)
        {
            var node = _nodes[i];
            node.NodeIndex = i;
            node.ItemOffset = itemOffset;

            itemOffset += node.Counter;
        }
    }

    /// <summary>
    /// Grows or shrinks a node's run at its tail. For example, at offset 4, going from 3 to 5
    /// copies inserts 2 at index 7, and going from 3 to 1 removes 2 starting at 5. Later nodes then
    /// restart right after the new run.
    /// </summary>
    private void UpdateItemCount(
        CoreCollectionSorterNode<TClass> node,
        int oldCount,
        int newCount
    )
    {
        if (oldCount < newCount)
        {
            InsertRange((TInterface) (object) node.Item!, node.ItemOffset + oldCount, newCount - oldCount);
        }
        else
        {
            RemoveRange(node.ItemOffset + newCount, oldCount - newCount);
        }

        CleanupNodes(node.NodeIndex + 1, node.ItemOffset + newCount);
    }

    private void Suspend()
    {
        _items.Suspend();
    }

    private void Resume()
    {
        _items.Resume();
    }

    /// <summary>
    /// Replaces all content while _items is suspended.
    /// </summary>
    private void Resync(IEnumerable<TInterface> items)
    {
        _items.Suspend();

        try
        {
            _items.Clear();
            _items.AddRange(items);
        }
        finally
        {
            _items.Resume();
        }
    }

    /// <summary>
    /// A single copy uses Insert; larger counts insert repeated copies in one call.
    /// </summary>
    private void InsertRange(TInterface item, int index, int count)
    {
        if (count is 1)
        {
            _items.Insert(index, item);
            return;
        }

        _items.InsertRange(index, Enumerable.Repeat(item, count));
    }

    private void MoveRange(int oldIndex, int newIndex, int count)
    {
        _items.MoveRange(oldIndex, newIndex, count);
    }

    private void RemoveRange(int index, int count)
    {
        _items.RemoveRange(index, count);
    }

    #endregion Items Private Methods


    #region CoreObject Members

    protected sealed override ICoreCollectionSortSpecifictaion GetSortSpecification() => SortSpecifictaion;

    protected sealed override object GetEqualityComparer() => _equalityComparer;

    protected sealed override object GetItemsReadOnly() => _items.AsReadOnly();

    protected sealed override IEnumerable GetItemsAsEnumerable() => _items;

    #endregion CoreObject Members


    #region IEnumerable<T> Members

    public IEnumerator<TInterface> GetEnumerator() => _items.GetEnumerator();

    #endregion


    #region ICoreCollectionSorter<TClass> Members

    /// <summary>
    /// Hands out a read-only view of _items wrapped in a token built from the dummy token.
    /// </summary>
    public ICoreOwnerToken<ICoreReadOnlyObservableCollection<TInterface>> GetItems() =>
        TokenFactory.DummyToken.WithInstance<ICoreReadOnlyObservableCollection<TInterface>>(_items.AsReadOnly()).Create();

    #endregion


    #region ICoreForEach<T> Members

    public int ForEach(Action<TInterface> itemCallback) => _items.ForEach(itemCallback);

    public int ForEach(Action<TInterface> itemCallback, Func<TInterface, bool> skipItem) =>
        _items.ForEach(itemCallback, skipItem);

    public int ForEach(
        Action<TInterface> itemCallback,
        Func<TInterface, bool> skipItem,
        Func<bool> breakCondition,
        out bool cancelled
    ) => _items.ForEach(itemCallback, skipItem, breakCondition, out cancelled);

    public int ForEach(
        Action<TInterface> itemCallback,
        Func<bool> breakCondition,
        out bool cancelled
    ) => _items.ForEach(itemCallback, breakCondition, out cancelled);

    public int ForEach(
        Func<TInterface, bool> itemCallback,
        Func<bool> breakCondition,
        out bool cancelled
    ) => _items.ForEach(itemCallback, breakCondition, out cancelled);

    public int ForEach(Func<TInterface, bool> itemCallback) => _items.ForEach(itemCallback);

    #endregion
}
