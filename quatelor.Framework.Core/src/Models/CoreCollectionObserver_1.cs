/*
 * Mirrors the contents of a bound items source into a tracker and republishes source changes as
 * batched added/removed notifications. BindItemsSource picks a strategy from the source's type,
 * subscribes to its change event where one exists, and feeds every item through AddItem/RemoveItem
 * into the tracker, whose pooled nodes carry pending and effective occurrence counts. Each source
 * change runs between BeginBatch and CommitBatch; the commit flushes the tracker's net changes
 * into two reused lists, mirrors them into the optional Items collection, adjusts Count and raises
 * CollectionChanged. The Items collection exists only while the GetItems counter is non-zero and
 * is filled from the tracker when it is created.
 */
#nullable enable
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Models
{
    internal sealed class CoreCollectionObserver<TItem> : CoreCollectionObserver, ICoreCollectionObserver<TItem>
    {
        //***
        // NOTE
        // The observer caches items available from its items source since multiple dependencies could use the same items source instance and
        // iterating over values of an ICoreObservableCollection should be faster than enumerating an e.g. IEnumerable instance.
        //***

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly procCreateTracker<TItem> _createTrackerCallback = CreateTrackerFactoryCallback<TItem>();

        /// <summary>
        /// Backing event for CollectionChanged, weak or strong according to the constructor's
        /// useWeakEvents flag.
        /// </summary>
        private readonly ICoreEvent<CoreNotifyCollectionChangedEventArgs<TItem>> _collectionChanged;
        /// <summary>
        /// Number of GetItems tokens not yet released; moving between zero and non-zero is what
        /// creates or drops the Items cache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _itemsUsingCounter;
        /// <summary>
        /// Tracks whether ItemsUsingCounter is non-zero and only fires OnHasItemsUsersChanged on a
        /// real transition, so going from 1 to 2 users does not rebuild the cache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _hasItemsUsers;
        /// <summary>
        /// Cached copy of the tracked items; null whenever no GetItems token is outstanding.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreObservableCollection<TItem>? _items;

        private readonly ICoreOwnerTokenFactory _tokenFactory;
        private readonly ICoreCollectionHelper _collectionHelper;
        private readonly ICoreCollectionFactory _collectionFactory;
        /// <summary>
        /// Shared by the tracker and the cached Items collection so both treat the same items as
        /// equal; EqualityComparer&lt;TItem&gt;.Default when none is passed in.
        /// </summary>
        private readonly IEqualityComparer<TItem> _equalityComparer;
        private readonly BaseTracker<TItem> _tracker;
        /// <summary>
        /// Reusable buffers that CommitBatch fills from the tracker; the read-only wrappers over
        /// them are created once and passed to every CollectionChanged event, and because the lists
        /// are cleared right after the event, handlers can read their contents only during the
        /// call.
        /// </summary>
        private readonly List<TItem> _addedItems;
        private readonly ReadOnlyCollection<TItem> _addedItemsPublic;
        private readonly List<TItem> _removedItems;
        private readonly ReadOnlyCollection<TItem> _removedItemsPublic;
        /// <summary>
        /// True between BeginBatch and CommitBatch; a second BeginBatch before the commit throws,
        /// so batches cannot nest.
        /// </summary>
        private bool _isInBatch;

        #region Properties

        public event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>>? CollectionChanged
        {
            add => _collectionChanged.AddHandler(value);
            remove => _collectionChanged.RemoveHandler(value);
        }

        /// <summary>
        /// Ignores unchanged values and otherwise hands the new count to
        /// OnItemsUsingCounterChanged, which derives HasItemsUsers from it.
        /// </summary>
        private int ItemsUsingCounter
        {
            get => _itemsUsingCounter;
            set
            {
                if (_itemsUsingCounter == value)
                    return;

                _itemsUsingCounter = value;
                OnItemsUsingCounterChanged(value);
            }
        }

        private bool HasItemsUsers
        {
            set
            {
                if (_hasItemsUsers == value)
                    return;

                _hasItemsUsers = value;
                OnHasItemsUsersChanged(value);
            }
        }

        /// <summary>
        /// Assigning the same reference does nothing; a different one goes through OnItemsChanged,
        /// which empties the old collection and fills the new one from the tracker.
        /// </summary>
        private ICoreObservableCollection<TItem>? Items
        {
            get => _items;
            set
            {
                ICoreObservableCollection<TItem>? oldItems = _items;
                if (ReferenceEquals(oldItems, value))
                    return;

                _items = value;
                OnItemsChanged(oldItems, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The resolved comparer, not the possibly null argument, is what the per-type tracker
        /// factory and the later Items collection receive.
        /// </summary>
        internal CoreCollectionObserver(ICoreOwnerTokenFactory tokenFactory, ICoreEventFactory eventFactory, ICoreCollectionHelper collectionHelper, ICoreCollectionFactory collectionFactory, ICoreInstancePool<CoreCollectionObserverNode<TItem>> nodePool, IEqualityComparer<TItem>? equalityComparer, bool useWeakEvents) :
            base(eventFactory, useWeakEvents)
        {
            _collectionChanged = eventFactory.CreateEvent<CoreNotifyCollectionChangedEventArgs<TItem>>(CoreEventOptions.Default.Weak(useWeakEvents));

            _equalityComparer = equalityComparer ?? EqualityComparer<TItem>.Default;

            _tokenFactory = tokenFactory;
            _collectionHelper = collectionHelper;
            _collectionFactory = collectionFactory;

            _tracker = _createTrackerCallback(nodePool, _equalityComparer);

            _addedItemsPublic = (_addedItems = new List<TItem>()).AsReadOnly();
            _removedItemsPublic = (_removedItems = new List<TItem>()).AsReadOnly();

            _items = null;

            _isInBatch = false;
        }

        #endregion

        #region Methods

        #region CollectionChanged

        private void OnCollectionChanged(CoreNotifyCollectionChangedEventArgs<TItem> e)
        {
            _collectionChanged.Invoke(this, e);
        }

        #endregion

        #region ItemsUsers/Items

        private void OnItemsUsingCounterChanged(int newValue)
        {
            HasItemsUsers = newValue != 0;
        }

        /// <summary>
        /// Example: the first GetItems while Count is 4 creates a collection with capacity 4, and
        /// OnItemsChanged copies the four tracked items into it; the last ReleaseItems assigns
        /// null, which clears that collection.
        /// </summary>
        private void OnHasItemsUsersChanged(bool newValue)
        {
            Items = newValue ?
                _collectionFactory.CreateObservableCollection<TItem>(
                    initialCapacity: Count,
                    equalityComparer: _equalityComparer)
                :
                null;
        }

        private void OnItemsChanged(ICoreObservableCollection<TItem>? oldValue, ICoreObservableCollection<TItem>? newValue)
        {
            // The detached collection is emptied so it no longer holds items, and the new one
            // starts from the tracker's current contents rather than from earlier events.
            oldValue?.Clear();
            newValue?.AddRange(_tracker);
        }

        #endregion

        #region Batch

        protected override void BeginBatch()
        {
            if (_isInBatch)
                throw new CoreInvalidOperationException(this, nameof(BeginBatch));
            _isInBatch = true;
        }

        protected override void CommitBatch()
        {
            if (!_isInBatch)
                throw new CoreInvalidOperationException(this, nameof(CommitBatch));
            // Reset before flushing so that an exception further down still leaves the observer
            // able to begin the next batch.
            _isInBatch = false;

            // A batch that queued nothing raises no event and leaves Count untouched.
            if (!_tracker.HasPendingNodes())
                return;

            // Cleared first as well, in case an earlier commit threw before its final clear.
            _addedItems.Clear();
            _removedItems.Clear();

            // A false result ends the commit without an event; the buffers stay cleared from the
            // lines above.
            if (!_tracker.FlushPendingItems(_addedItems, _removedItems))
                return;

            ICoreObservableCollection<TItem>? items = Items;
            if (items is not null)
            {
                // Removals are applied before additions, matching the order in which source
                // handlers queue them.
                items.RemoveRange(_removedItems);
                items.AddRange(_addedItems);
            }

            // Example: three added and one removed with Count at 10 gives Count 12.
            Count += _addedItems.Count - _removedItems.Count;
            OnCollectionChanged(new CoreNotifyCollectionChangedEventArgs<TItem>(_addedItemsPublic, _removedItemsPublic));

            // Emptied after the event so the buffers hold nothing between commits.
            _addedItems.Clear();
            _removedItems.Clear();
        }

        #endregion

        #region ItemsSource

        /// <summary>
        /// Checks run from most to least specific and the first match wins, so a source that is
        /// both a typed observer output and INotifyCollectionChanged binds as an observer output. A
        /// non-enumerable change-notifying source yields a null token and is not retried by later
        /// cases.
        /// </summary>
        protected override ICoreOwnerToken BindItemsSource(object itemsSource)
        {
            //***
            // NOTE
            // Efficiency of bind/unbind highly depends on whether itemsSource implements ICollectionObserverOutput<TItem>, ICollectionObserverOutput, or is an ICoreObservableCollection<TItem>.
            //***

            if (itemsSource is ICoreCollectionObserverOutput<TItem> observer)
                return BindItemsSource(observer);
            if (itemsSource is ICoreCollectionObserverOutput observer2)
                return BindItemsSource(observer2);
            if (itemsSource is ICoreNotifyCollectionChanged<TItem> coreCollection)
                return BindItemsSource(coreCollection);
            if (itemsSource is INotifyCollectionChanged collection)
                return BindItemsSource(collection);
            return BindItemsSourceFallback(itemsSource);
        }

        #region CollectionObserver

        /// <summary>
        /// Subscribes, then copies the current items; the returned token unsubscribes and clears
        /// the tracker when disposed.
        /// </summary>
        private ICoreOwnerToken BindItemsSource(ICoreCollectionObserverOutput<TItem> observer)
        {
            observer.CollectionChanged += ItemsSource_CollectionChanged;
            AddItems(observer);

            return _tokenFactory.RelayToken
                .WithInstance(observer)
                .Call(UnbindItemsSource)
                .Create();
        }

        private void UnbindItemsSource(ICoreCollectionObserverOutput<TItem> observer)
        {
            observer.CollectionChanged -= ItemsSource_CollectionChanged;
            Clear();
        }

        #endregion

        #region CollectionObserver (Fallback)

        /// <summary>
        /// An untyped observer output is asked for a typed child observer using this comparer, and
        /// that child is then bound like any typed observer output.
        /// </summary>
        private ICoreOwnerToken BindItemsSource(ICoreCollectionObserverOutput observer)
        {
            ICoreOwnerToken<ICoreCollectionObserverOutput<TItem>> newObserverToken = observer.CreateObserver<TItem>(_equalityComparer);

            IDisposable token;
            try
            {
                token = BindItemsSource(newObserverToken.Instance);
            }
            catch
            {
                // Disposes the child observer before rethrowing so a failed bind leaves nothing
                // behind it.
                newObserverToken.Dispose();
                throw;
            }

            // Disposing the returned token releases both the binding and the child observer.
            return _tokenFactory.DisposeToken
                .Dispose(newObserverToken, token)
                .Create();
        }

        #endregion

        #region CoreNotifyCollectionChanged<TItem>

        /// <summary>
        /// Returns null when the collection is not enumerable, since its items could not be read
        /// for the initial copy.
        /// </summary>
        private ICoreOwnerToken? BindItemsSource(ICoreNotifyCollectionChanged<TItem> collection)
        {
            if (collection is not IEnumerable enumerable)
                return null;

            collection.CollectionChanged += ItemsSource_CollectionChanged;
            AddItems(enumerable);

            return _tokenFactory.RelayToken
                .WithInstance(collection)
                .Call(UnbindItemsSource)
                .Create();
        }

        private void UnbindItemsSource(ICoreNotifyCollectionChanged<TItem> collection)
        {
            collection.CollectionChanged -= ItemsSource_CollectionChanged;
            Clear();
        }

        #endregion

        #region INotifyCollectionChanged

        private ICoreOwnerToken? BindItemsSource(INotifyCollectionChanged collection)
        {
            if (collection is not IEnumerable enumerable)
                return null;

            collection.CollectionChanged += ItemsSource_CollectionChanged;
            AddItems(enumerable);

            return _tokenFactory.RelayToken
                .WithInstance(collection)
                .Call(UnbindItemsSource)
                .Create();
        }

        private void UnbindItemsSource(INotifyCollectionChanged collection)
        {
            collection.CollectionChanged -= ItemsSource_CollectionChanged;
            Clear();
        }

        #endregion

        #region Fallback

        /// <summary>
        /// Plain enumerables are copied once with no subscription, so later changes in them are not
        /// seen; the token only clears the tracker.
        /// </summary>
        private ICoreOwnerToken? BindItemsSourceFallback(object collection)
        {
            if (collection is not IEnumerable enumerable)
                return null;

            AddItems(enumerable);

            return _tokenFactory.RelayToken
                .WithInstance(collection)
                .Call(UnbindItemsSourceFallback)
                .Create();
        }

        private void UnbindItemsSourceFallback(object collection)
        {
            Clear();
        }

        #endregion

        /// <summary>
        /// Removals are queued before additions inside one batch, and the finally block commits
        /// even if a queue call throws, so the observer never stays in batch mode.
        /// </summary>
        private void ItemsSource_CollectionChanged(object? sender, CoreNotifyCollectionChangedEventArgs<TItem> e)
        {
            BeginBatch();
            try
            {
                RemoveItems(e.RemovedItems);
                AddItems(e.AddedItems);
            }
            finally
            {
                CommitBatch();
            }
        }
        /// <summary>
        /// Move has no case and, like any other unlisted action, leaves the tracker unchanged.
        /// NewItems and OldItems are assumed non-null for the actions that read them; a null list
        /// reaches AddItems or RemoveItems and throws ArgumentNullException inside the batch, which
        /// the finally block still commits.
        /// </summary>
        private void ItemsSource_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            //***
            // NOTE
            // Efficiency highly depends on whether all classes implement IList.
            //***

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    BeginBatch();
                    try
                    {
                        AddItems(e.NewItems!);
                    }
                    finally
                    {
                        CommitBatch();
                    }
                    return;

                case NotifyCollectionChangedAction.Remove:
                    BeginBatch();
                    try
                    {
                        RemoveItems(e.OldItems!);
                    }
                    finally
                    {
                        CommitBatch();
                    }
                    return;

                case NotifyCollectionChangedAction.Replace:
                    BeginBatch();
                    try
                    {
                        RemoveItems(e.OldItems!);
                        AddItems(e.NewItems!);
                    }
                    finally
                    {
                        CommitBatch();
                    }
                    return;

                // A reset clears the tracker and re-reads the whole ItemsSource inside the same
                // batch, so the commit reports only the net difference; a source that is not
                // IEnumerable ends up empty.
                case NotifyCollectionChangedAction.Reset:
                    BeginBatch();
                    try
                    {
                        Clear();

                        IEnumerable? itemsSource = ItemsSource as IEnumerable;
                        if (itemsSource is not null)
                            AddItems(itemsSource);
                    }
                    finally
                    {
                        CommitBatch();
                    }
                    return;
            }
        }

        private void AddItem(TItem item)
        {
            _tracker.AddItem(item);
        }

        private void RemoveItem(TItem item)
        {
            _tracker.RemoveItem(item);
        }
        /// <summary>
        /// Indexable lists are walked by index without an enumerator, typed enumerables by foreach,
        /// and untyped ones item by item with a type check. Null input throws.
        /// </summary>
        private void AddItems(IEnumerable items)
        {
            if (items is null)
                throw new ArgumentNullException(nameof(items));

            if (items is IList<TItem> list)
            {
                int count = list.Count;
                for (int i = 0; i < count; i++)
                    AddItem(list[i]);

                return;
            }

            if (items is IReadOnlyList<TItem> readOnlyList)
            {
                int count = readOnlyList.Count;
                for (int i = 0; i < count; i++)
                    AddItem(readOnlyList[i]);

                return;
            }

            if (items is IEnumerable<TItem> typedEnumerable)
            {
                foreach (TItem item in typedEnumerable)
                    AddItem(item);

                return;
            }

            // Example with TItem string and untyped items "a", 5, null: when the tracker supports
            // null it adds "a" and null; otherwise OfType adds only "a". Items of other types are
            // always skipped.
            if (_tracker.SupportsNull)
            {
                foreach (object? item in items)
                {
                    if (item is TItem typedItem)
                        AddItem(typedItem);
                    else if (item is null)
                        AddItem(default!);
                }
            }
            else
            {
                foreach (TItem item in items.OfType<TItem>())
                    AddItem(item);
            }
        }

        /// <summary>
        /// Same dispatch and null handling as AddItems, but each item is queued as a removal.
        /// </summary>
        private void RemoveItems(IEnumerable items)
        {
            if (items is null)
                throw new ArgumentNullException(nameof(items));

            if (items is IList<TItem> list)
            {
                int count = list.Count;
                for (int i = 0; i < count; i++)
                    RemoveItem(list[i]);

                return;
            }

            if (items is IReadOnlyList<TItem> readOnlyList)
            {
                int count = readOnlyList.Count;
                for (int i = 0; i < count; i++)
                    RemoveItem(readOnlyList[i]);

                return;
            }

            if (items is IEnumerable<TItem> typedEnumerable)
            {
                foreach (TItem item in typedEnumerable)
                    RemoveItem(item);

                return;
            }

            if (_tracker.SupportsNull)
            {
                foreach (object? item in items)
                {
                    if (item is TItem typedItem)
                        RemoveItem(typedItem);
                    else if (item is null)
                        RemoveItem(default!);
                }
            }
            else
            {
                foreach (TItem item in items.OfType<TItem>())
                    RemoveItem(item);
            }
        }

        /// <summary>
        /// Works through the tracker, so inside a batch the cleared items reach the commit like
        /// other removals.
        /// </summary>
        private void Clear()
        {
            _tracker.Clear();
        }

        #endregion

        #region Items

        /// <summary>
        /// The increment comes first because reaching a non-zero counter is what creates Items; the
        /// throw covers the case where no collection exists afterwards. Each call must be paired
        /// with disposing its token, whose ReleaseItems decrements the counter.
        /// </summary>
        public ICoreOwnerToken<ICoreReadOnlyObservableCollection<TItem>> GetItems()
        {
            ++ItemsUsingCounter;

            ICoreObservableCollection<TItem>? items = Items ??
                throw new CoreInvalidOperationException(this, nameof(GetItems));

            return _tokenFactory.RelayToken
                .WithInstance(items.AsReadOnly())
                .Call(ReleaseItems)
                .Create();
        }

        /// <summary>
        /// When the counter returns to zero the cache is dropped and cleared.
        /// </summary>
        private void ReleaseItems()
        {
            --ItemsUsingCounter;
        }

        #endregion

        #region GetEnumerator

        /// <summary>
        /// Both enumerators walk the tracker directly, not the Items cache, so they work even when
        /// no GetItems token is held.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override IEnumerator GetEnumeratorInternal()
        {
            return _tracker.GetEnumerator();
        }
        public IEnumerator<TItem> GetEnumerator()
        {
            return _tracker.GetEnumerator();
        }

        #endregion

        #region ForEach

        /// <summary>
        /// All ForEach overloads only check their delegates for null and pass them straight to the
        /// tracker, which does the iteration and computes the returned int.
        /// </summary>
        public int ForEach(Action<TItem> itemCallback)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            return _tracker
                .ForEach(itemCallback);
        }
        public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            if (skipItem is null)
                throw new ArgumentNullException(nameof(skipItem));

            return _tracker
                .ForEach(itemCallback, skipItem);
        }
        public int ForEach(Action<TItem> itemCallback, Func<TItem, bool> skipItem, Func<bool> breakCondition, out bool cancelled)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            if (skipItem is null)
                throw new ArgumentNullException(nameof(skipItem));

            if (breakCondition is null)
                throw new ArgumentNullException(nameof(breakCondition));

            return _tracker
                .ForEach(itemCallback, skipItem, breakCondition, out cancelled);
        }
        public int ForEach(Action<TItem> itemCallback, Func<bool> breakCondition, out bool cancelled)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            if (breakCondition is null)
                throw new ArgumentNullException(nameof(breakCondition));

            return _tracker
                .ForEach(itemCallback, breakCondition, out cancelled);
        }
        public int ForEach(Func<TItem, bool> itemCallback, Func<bool> breakCondition, out bool cancelled)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            if (breakCondition is null)
                throw new ArgumentNullException(nameof(breakCondition));

            return _tracker
                .ForEach(itemCallback, breakCondition, out cancelled);
        }

        public int ForEach(Func<TItem, bool> itemCallback)
        {
            if (itemCallback is null)
                throw new ArgumentNullException(nameof(itemCallback));

            return _tracker
                .ForEach(itemCallback);
        }

        #endregion

        #region CreateObserver

        /// <summary>
        /// Creates a child observer whose items source is this instance. Without an explicit
        /// comparer it reuses this observer's comparer when that comparer is an
        /// IEqualityComparer&lt;TCustom&gt;; otherwise null is passed. The tri-state weak-event
        /// option is resolved by ToBoolean, with this observer's UseWeakEvents passed in.
        /// </summary>
        public override ICoreOwnerToken<ICoreCollectionObserverOutput<TCustom>> CreateObserver<TCustom>(IEqualityComparer<TCustom>? equalityComparer = null, eCoreTriState useWeakEvents = eCoreTriState.UseDefault)
        {
            return CoreCollectionObserver.CreateObserver(
                tokenFactory: _tokenFactory,
                eventFactory: EventFactory,
                collectionHelper: _collectionHelper,
                collectionFactory: _collectionFactory,
                equalityComparer: equalityComparer ?? _equalityComparer as IEqualityComparer<TCustom>,
                useWeakEvents: useWeakEvents.ToBoolean(UseWeakEvents),
                this);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Pooled holder for one item and two occurrence counts, where EffectiveCount is the number of
    /// copies currently reported and PendingCount is the number queued in the open batch.
    /// </summary>
    internal sealed class CoreCollectionObserverNode<TItem>
    {
        #region Properties

        internal TItem Item { get; private set; }

        internal int PendingCount { get; set; }

        internal int EffectiveCount { get; set; }

        #endregion

        #region Constructors

        public CoreCollectionObserverNode()
        {
            Item = default!;
        }

        /// <summary>
        /// Init and Cleanup both zero the counts so a node taken from the pool never carries counts
        /// from earlier use; Cleanup also drops the item reference.
        /// </summary>
        internal static void Init(CoreCollectionObserverNode<TItem> instance, TItem item)
        {
            instance.Item = item;
            instance.PendingCount = 0;
            instance.EffectiveCount = 0;
        }

        internal static void Cleanup(CoreCollectionObserverNode<TItem> instance)
        {
            instance.Item = default!;
            instance.PendingCount = 0;
            instance.EffectiveCount = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Yields the same item EffectiveCount times, so duplicates are represented by repetition;
        /// a count of 0 yields nothing.
        /// </summary>
        internal IEnumerable<TItem> GetAll()
        {
            for (int i = 0; i < EffectiveCount; i++)
                yield return Item;
        }

        /// <summary>
        /// Yields only the size of the change: PendingCount 5 and EffectiveCount 2 yield three
        /// copies, and PendingCount 1 and EffectiveCount 3 yield two. The sign is dropped, so the
        /// caller must decide whether they count as additions or removals.
        /// </summary>
        internal IEnumerable<TItem> GetDelta()
        {
            int delta = Math.Abs(PendingCount - EffectiveCount);
            for (int i = 0; i < delta; i++)
                yield return Item;
        }

        #endregion
    }
}
