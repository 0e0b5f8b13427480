/*
 * Flattens a tree of nested collections into one observable collection of TItem. The root Node
 * watches ItemsSources through a collection observer. Each change it reports is split into TItem
 * entries, which are added to or removed from the merged _items, and enumerables, which get a
 * child Node one level deeper that watches them in turn. Child nodes are shared per enumerable
 * through a reference count and dropped when it reaches zero. MinMergeLevel, MaxMergeLevel and an
 * optional filter limit which levels and types contribute, and changes on _items are re-raised as
 * the merger's own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

#pragma warning disable SA1402  // File may only contain a single type

namespace quatelor.Framework.Models;

internal sealed partial class CoreCollectionMerger<TItem> : ICoreCollectionMerger<TItem>
{
    private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;
    private readonly ICoreEvent<CoreNotifyCollectionChangedEventArgs<TItem>> _collectionChanged;
    private readonly ICoreOwnerTokenFactory _tokenFactory;
    private readonly ICoreCollectionObserverFactory _collectionObserverFactory;
    private readonly IEqualityComparer<TItem> _equalityComparer;
    /// <summary>
    /// Default weak setting, also used by CreateObserver when its caller passes UseDefault.
    /// </summary>
    private readonly bool _useWeakEvents;
    private readonly Func<int, Type, bool>? _filter;
    /// <summary>
    /// Exists only when a filter is given; CanMerge tests _filter first, so its null-forgiving
    /// access never meets a null dictionary.
    /// </summary>
    private readonly Dictionary<(int Level, Type Type), bool>? _filterResultByKey;
    private readonly ICoreObservableCollection<TItem> _items;
    private readonly Node _rootNode; // The root node will never be weak referenced.

    public event PropertyChangedEventHandler PropertyChanged
    {
        // Null handlers are rejected here, while CollectionChanged hands null straight to its
        // event.
        add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
        remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
    }

    public event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>>? CollectionChanged
    {
        add => _collectionChanged.AddHandler(value);
        remove => _collectionChanged.RemoveHandler(value);
    }

    public ICoreObservableCollection<object> ItemsSources { get; }

    public int MinMergeLevel { get; }

    public int MaxMergeLevel { get; }

    public int Count => _items.Count;

    public bool IsEmpty => _items.IsEmpty;

    internal CoreCollectionMerger(ICoreOwnerTokenFactory tokenFactory, ICoreEventFactory eventFactory, ICoreCollectionFactory collectionFactory, ICoreCollectionObserverFactory collectionObserverFactory, IEqualityComparer<TItem>? equalityComparer, bool useWeakEvents, int minMergeLevel, int maxMergeLevel, Func<int, Type, bool>? filter)
    {
        // Both events share this weak setting.
        CoreEventOptions options = CoreEventOptions.Default.Weak(useWeakEvents);
        _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(options);
        _collectionChanged = eventFactory.CreateEvent<CoreNotifyCollectionChangedEventArgs<TItem>>(options);
        _tokenFactory = tokenFactory;
        _collectionObserverFactory = collectionObserverFactory;
        _equalityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;
        _useWeakEvents = useWeakEvents;
        _filter = filter;
        _filterResultByKey = filter != null ? [] : null;
        
        // Merged observable collection. (holds all mergable items)
        _items = collectionFactory.CreateObservableCollection<TItem>(equalityComparer: _equalityComparer);
        // Changes on _items reach subscribers only through these two handlers, which re-raise them
        // with this merger as sender.
        _items.PropertyChanged += Items_PropertyChanged;
        _items.CollectionChanged += Items_CollectionChanged;

        // Items sources observable collection.
        ItemsSources = collectionFactory.CreateObservableCollection<object>();
        // Negative minimums clamp to 0. Maximums below -1 clamp to -1, which Node treats as no
        // depth limit.
        MinMergeLevel = Math.Max(0, minMergeLevel);
        MaxMergeLevel = Math.Max(-1, maxMergeLevel);
        // The root sits at level 0. With MinMergeLevel 1 its direct TItem entries are never
        // merged, and only enumerables among them are walked as child sources.
        _rootNode = new Node(this, 0)
        {
            ItemsSource = ItemsSources,
        };
    }

    private void OnPropertyChanged(PropertyChangedEventArgs e) => _propertyChanged.Invoke(this, e);

    private void OnCollectionChanged(CoreNotifyCollectionChangedEventArgs<TItem> e) => _collectionChanged.Invoke(this, e);

    private void Items_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only the two properties the merger mirrors from _items are forwarded; any other property
        // name is dropped.
        switch (e.PropertyName)
        {
            case nameof(Count):
            case nameof(IsEmpty):
                OnPropertyChanged(e);
                break;
        }
    }

    private void Items_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TItem> e)
        => OnCollectionChanged(e);

    public IEnumerator<TItem> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Hands out a read-only view of _items wrapped in the factory's dummy token.
    /// </summary>
    public ICoreOwnerToken<ICoreReadOnlyObservableCollection<TItem>> GetItems()
        => _tokenFactory.DummyToken.WithInstance(_items.AsReadOnly()).Create();

    /// <inheritdoc/>
    public int ForEach(Action<TItem> itemCallback)
        => _items.ForEach(itemCallback);

    /// <inheritdoc/>
    public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem)
        => _items.ForEach(itemCallback, skipItem);

    /// <inheritdoc/>
    public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
        => _items.ForEach(itemCallback, skipItem, breakCondition, out cancelled);

    /// <inheritdoc/>
    public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
        => _items.ForEach(itemCallback, breakCondition, out cancelled);

    /// <inheritdoc/>
    public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
        => _items.ForEach(itemCallback, breakCondition, out cancelled);

    /// <inheritdoc/>
    public int ForEach(Func<TItem, bool> itemCallback)
        => _items.ForEach(itemCallback);

    public ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TCustom>(IEqualityComparer<TCustom>? equalityComparer = null, eCoreTriState useWeakEvents = eCoreTriState.UseDefault)
    {
        // True and False override the merger's weak setting; any other value keeps it.
        bool useWeak = useWeakEvents switch
        {
            eCoreTriState.True => true,
            eCoreTriState.False => false,
            _ => _useWeakEvents,
        };
        // `as` binds tighter than `??`, so without an explicit comparer the merger's comparer is
        // used only when it is also an IEqualityComparer<TCustom>; otherwise null is passed.
        var observer = _collectionObserverFactory.CreateCollectionObserver<TCustom>(equalityComparer: equalityComparer ?? _equalityComparer as IEqualityComparer<TCustom>, useWeakEvents: useWeak);
        observer.ItemsSource = _items.AsReadOnly();
        // The token exposes only the observer's output side and calls
        // CoreCollectionMerger.ReleaseObserver when released.
        return _tokenFactory.RelayToken.WithInstance<ICoreCollectionObserverOutput<TCustom>, ICoreCollectionObserver<TCustom>>(observer).Call(CoreCollectionMerger.ReleaseObserver<TCustom>).Create();
    }

    /// <summary>
    /// Caches results per (level, type) pair, so the filter runs once per pair. For example, ten
    /// items of one type at level 2 call it once and reuse the stored answer nine times. If the
    /// filter throws, nothing is stored and the next call retries.
    /// </summary>
    private bool CanMerge(int level, Type typeOfItem)
    {
        if (_filter is null)
        {
            return true;
        }
        var key = (level, typeOfItem);
        if (_filterResultByKey!.TryGetValue(key, out bool cached))
        {
            return cached;
        }

        return _filterResultByKey[key] = _filter(level, typeOfItem);
    }

    private sealed partial class Node // This is a performance critical node.
    {
        private readonly CoreCollectionMerger<TItem> _owner;
        private readonly int _level;
        /// <summary>
        /// Fixed at construction: nodes above MinMergeLevel never add or remove items.
        /// </summary>
        private readonly bool _tryResolveItem;
        private readonly ICoreCollectionObserver<object> _observer;
        /// <summary>
        /// Maps each child enumerable to the single node shared by all its occurrences in this
        /// node's source.
        /// </summary>
        private readonly Dictionary<object, Node>? _subNodeByItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _refCounter;

        internal object? ItemsSource
        {
            set => _observer.ItemsSource = value;
        }

        /// <summary>
        /// Number of entries in the parent's source that refer to this node's enumerable.
        /// </summary>
        private int RefCounter
        {
            get => _refCounter;

            set
            {
                int oldRefCounter = _refCounter;
                if (oldRefCounter == value)
                {
                    return;
                }

                _refCounter = value;
                OnRefCounterChanged(oldRefCounter, value);
            }
        }

        partial void OnRefCounterChanged(int oldRefCounter, int newRefCounter);

        internal Node(CoreCollectionMerger<TItem> owner, int level)
        {
            _owner = owner;
            _level = level;
            _tryResolveItem = _level >= _owner.MinMergeLevel;
            _observer = _observer = owner._collectionObserverFactory.CreateCollectionObserver<object>();
            // With MaxMergeLevel 1, the level-0 root gets a dictionary but level-1 nodes get null,
            // so enumerables nested two deep are ignored. MaxMergeLevel 0 leaves even the root
            // without children.
            _subNodeByItem = _owner.MaxMergeLevel == -1 || _owner.MaxMergeLevel > level ? [] : null; // The last level holds no sub nodes.
            _refCounter = 0;

            // Every change in the watched source, for the root or a child, ends up in this
            // handler.
            _observer.CollectionChanged += ItemsSource_CollectionChanged;
        }

        private void ItemsSource_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<object> e)
        {
            // _items stays suspended for the whole event and is resumed in finally, so an
            // exception from a handler cannot leave it suspended.
            _owner._items.Suspend();

            try
            {
                // Removed.
                {
                    int count = e.RemovedItems.Count;
                    // Removals run before additions. A source referenced once that is removed and
                    // re-added in one event drops to zero, is released, and then gets a fresh
                    // node.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        switch (e.RemovedItems[i])
                        {
                            // Case order matters: a TItem that fails the level or filter test
                            // falls through to the IEnumerable case if it is also enumerable.
                            case TItem item when _tryResolveItem && (_owner._filter is null || _owner.CanMerge(_level, item.GetType())): // Remove, if it can be resolved.
                                _owner._items.Remove(item);

                                break;

                            case IEnumerable childItemsSource: // Release the child node when reference counter for item is 0.
                                if (_subNodeByItem is not null && _subNodeByItem.TryGetValue(childItemsSource, out Node? childNode))
                                {
                                    // Example: a source listed twice has count 2, so one removal
                                    // leaves 1 and keeps the node alive.
                                    var counter = --childNode.RefCounter;

                                    if (counter == 0)
                                    {
                                        _ = _subNodeByItem.Remove(childItemsSource);
                                        // Clearing the source detaches the released child from the
                                        // enumerable it watched.
                                        childNode.ItemsSource = null;
                                    }
                                }

                                break;
                        }
                    }
                }

                // Added.
                {
                    int count = e.AddedItems.Count;
                    for (int i = 0; i < count; i++)
                    {
                        switch (e.AddedItems[i])
                        {
                            // Same guard as removal, so an item is merged on add exactly when it
                            // would be removed on remove.
                            case TItem item when _tryResolveItem && (_owner._filter is null || _owner.CanMerge(_level, item.GetType())): // Add, if it can be resolved.
                                _owner._items.Add(item);

                                break;

                            case IEnumerable childItemsSource: // Increase reference counter for item.
                                if (_subNodeByItem is not null)
                                {
                                    // The new child is registered before its source is set, and is
                                    // created one level deeper so depth limits and MinMergeLevel
                                    // apply to it.
                                    if (!_subNodeByItem.TryGetValue(childItemsSource, out Node? childNode))
                                    {
                                        childNode = new Node(_owner, _level + 1);
                                        _subNodeByItem.Add(childItemsSource, childNode);
                                        childNode.ItemsSource = childItemsSource;
                                    }

                                    // Counts every occurrence, including the first one that
                                    // created the node.
                                    childNode.RefCounter++;
                                }

                                break;
                        }
                    }
                }
            }
            finally
            {
                // Runs whether the batch completed or threw.
                _owner._items.Resume();
            }
        }
    }
}
