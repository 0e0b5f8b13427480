using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// This class wrapps the observer ICoreCollectionObserverOutput`1 when its source is covariant
    /// and does not support extra extensions. Wrapper additionaly notifies about collection or property
    /// changes. Moreover it adds weak events support (when requested) with no need to be
    /// disposed on top. See ICoreCollectionSorterOutput`1 and ICoreCollectionFilterOutput`1. Note: this is
    /// internal solution, use ICoreCollectionSorterOutput`1 or ICoreCollectionFilterOutput`1 in external code!
    /// </summary>
    /// <typeparam name="TItem">Type of item of proxied ICoreCollectionObserverOutput`1.</typeparam>
    /// <typeparam name="TCustom">Type of item of this ICoreCollectionObserverOutput`1.</typeparam>
    internal sealed partial class CoreCollectionObserverOutputWrapper<TItem, TCustom>
        : ICoreCollectionObserverOutput<TCustom>
    {
        #region Static Fields

        /// <summary>
        /// Informs if null basic value is suppor. True if type is nullable aka not a value type.
        /// </summary>
        private static readonly bool _supportsNull;
        #endregion //Static Fields

        #region Static Methods
        /// <summary>
        /// Keeps only items that are TCustom, so a null item or an item of another type is dropped
        /// and counts never include them.
        /// </summary>
        private static IEnumerable<TCustom> FilterSource(IEnumerable<TItem> source)
        {
            return source
                .OfType<TCustom>();
        }

        /// <summary>
        /// Gets filtered source for current items.
        /// </summary>
        private static IEnumerable<TCustom> FilterSource(
            ICoreObservableCollection<TCustom> items,
            ICoreCollectionObserverOutput<TItem> observer)
        {
            // When a private items collection exists it is already filtered and kept in step with
            // the observer, so it is returned as is and not filtered a second time.
            if (items != null)
            {
                return items;
            }

            if (observer != null)
            {
                // With no items users there is no cached copy, so the observer's current output is
                // filtered lazily on each call.
                return CoreCollectionObserverOutputWrapper<TItem, TCustom>
                    .FilterSource(observer);
            }

            // No source at all enumerates as empty instead of throwing, so enumeration and ForEach
            // work before an observer is set.
            return Enumerable.Empty<TCustom>();
        }

        // release resources
        internal static void Cleanup(
            CoreCollectionObserverOutputWrapper<TItem, TCustom> instance)
        {
            //remove observer => unregister events
            instance.Observer = null;
        }
        #endregion //Static Methods

        /// <summary>
        /// Computed once per closed generic type; TCustom being a reference type is read as
        /// allowing null values.
        /// </summary>
        static CoreCollectionObserverOutputWrapper()
        {
            CoreCollectionObserverOutputWrapper<TItem, TCustom>
                ._supportsNull = !typeof(TCustom).IsValueType;
        }

        #region Fields

        /// <summary>
        /// Stores the PropertyChanged event.
        /// </summary>
        private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;

        /// <summary>
        /// Stores the CollectionChanged event.
        /// </summary>
        private readonly ICoreEvent<CoreNotifyCollectionChangedEventArgs<TCustom>> _collectionChanged;

        /// <summary>
        /// Stores the number of items of this collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _count = 0;

        /// <summary>
        /// Informs if current collections of items is empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEmpty = true;

        /// <summary>
        /// Stores ICoreCollectionObserverOutput`1 that will be the source of items this observer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreCollectionObserverOutput<TItem> _observer = null;

        /// <summary>
        /// Stores a counter for observer items users.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _itemsUsingCounter = 0;

        /// <summary>
        /// Informs if observer items have users.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _hasItemsUsers = false;

        /// <summary>
        /// Stores items of observer. Used only when _hasItemsUsers is true.
        /// Allocated as observable collection filtered by type TCustom.
        /// Could contain a custom IEqualityComparer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreObservableCollection<TCustom> _items = null;

        /// <summary>
        /// Stores a token factory injected.
        /// </summary>
        private readonly ICoreOwnerTokenFactory _tokenFactory;

        /// <summary>
        /// Stores an event factory.
        /// </summary>
        private readonly ICoreEventFactory _eventFactory;

        /// <summary>
        /// Stores a collection helper injected.
        /// </summary>
        private readonly ICoreCollectionHelper _collectionHelper;

        /// <summary>
        /// Stores a collection factory injected.
        /// </summary>
        private readonly ICoreCollectionFactory _collectionFactory;

        /// <summary>
        /// Never null after construction: a null argument falls back to the default comparer for
        /// TCustom.
        /// </summary>
        private readonly IEqualityComparer<TCustom> _equalityComparer;

        /// <summary>
        /// Informs if event should be weak.
        /// </summary>
        private readonly bool _useWeakEvents;
        #endregion //Fields

        #region Events
        /// <summary>
        /// The handler is added through the non-generic view of the shared event, so the same weak
        /// or strong option applies to it; a null handler throws instead of being ignored.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged.NonGeneric
                    .AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
            }

            remove
            {
                _propertyChanged.NonGeneric
                    .RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
            }
        }

        /// <summary>
        /// Unlike PropertyChanged, a null handler is passed straight to the event object.
        /// </summary>
        public event EventHandler<CoreNotifyCollectionChangedEventArgs<TCustom>> CollectionChanged
        {
            add
            {
                _collectionChanged.AddHandler(value);
            }

            remove
            {
                _collectionChanged.RemoveHandler(value);
            }
        }
        #endregion //Events

        #region Properties

        /// <summary>
        /// Gets or sets an item observer (internal).
        /// </summary>
        internal ICoreCollectionObserverOutput<TItem> Observer
        {
            get
            {
                return _observer;
            }

            set
            {
                var oldValue = _observer;

                // Assigning the same observer again does nothing, so events are not subscribed
                // twice and no reset notification is raised.
                if (ReferenceEquals(oldValue, value))
                {
                    return;
                }

                // The field is set before OnObserverChanged runs so that handlers raised from it
                // already see the new observer.
                _observer = value;

                //fire on change
                OnObserverChanged(oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets a count of items users.
        /// </summary>
        private int ItemsUsingCounter
        {
            get
            {
                return _itemsUsingCounter;
            }

            set
            {
                // Only real changes go on, so repeated equal writes never create or drop the items
                // collection.
                if (_itemsUsingCounter == value)
                {
                    return;
                }

                _itemsUsingCounter = value;

                //fire on change
                OnItemsUsingCounterChanged(value);
            }
        }

        /// <summary>
        /// Sets a counter for items users.
        /// </summary>
        private bool HasItemsUsers
        {
            set
            {
                if (_hasItemsUsers == value)
                {
                    return;
                }

                // Only a change between zero and some users reaches OnHasItemsUserChanged, so the
                // items collection is built on the first user and dropped after the last one, not
                // on every change of the count.
                _hasItemsUsers = value;

                //fire on change
                OnHasItemsUserChanged(value);
            }
        }

        /// <summary>
        /// Gets or sets an items collection of this collection observer.
        /// </summary>
        private ICoreObservableCollection<TCustom> Items
        {
            get
            {
                return _items;
            }

            set
            {
                var oldValue = _items;

                // Setting the same collection again must not clear and refill it.
                if (ReferenceEquals(oldValue, value))
                {
                    return;
                }

                _items = value;

                //fire on change
                OnItemsChanged(oldValue, value);
            }
        }

        /// <summary>
        /// Gets a number of items of this observer.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }

            private set
            {
                if (_count == value)
                {
                    return;
                }

                _count = value;

                //fire on change
                OnCountChanged(value);
                // OnCountChanged runs first, so IsEmpty is already updated when the Count
                // notification is raised.
                OnPropertyChanged(CoreCollectionObserverOutputWrapper.CountPropertyChangedEventArgs);
            }
        }

        /// <summary>
        /// Gets current items collection is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }

            private set
            {
                if (_isEmpty == value)
                {
                    return;
                }

                _isEmpty = value;
                OnPropertyChanged(CoreCollectionObserverOutputWrapper.IsEmptyPropertyChangedEventArgs);
            }
        }

        #endregion //Properties

        #region Constructors
        internal CoreCollectionObserverOutputWrapper(
            ICoreOwnerTokenFactory tokenFactory,
            ICoreEventFactory eventFactory,
            ICoreCollectionHelper collectionHelper,
            ICoreCollectionFactory collectionFactory,
            IEqualityComparer<TCustom> equalityComparer,
            bool useWeakEvents)
        {
            // One option value is shared by both events, so property and collection notifications
            // are either both weak or both strong.
            var options = CoreEventOptions.Default.Weak(useWeakEvents);

            _propertyChanged = eventFactory
                .CreateEvent<PropertyChangedEventArgs>(options);

            _collectionChanged = eventFactory
                .CreateEvent<CoreNotifyCollectionChangedEventArgs<TCustom>>(options);

            _tokenFactory = tokenFactory;
            _eventFactory = eventFactory;
            _collectionHelper = collectionHelper;
            _collectionFactory = collectionFactory;
            _equalityComparer = equalityComparer ?? EqualityComparer<TCustom>.Default;
            _useWeakEvents = useWeakEvents;

            _observer = null;
            _items = null;

            _count = 0;
            _isEmpty = true;
        }
        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            _propertyChanged.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the collection changes. 
        /// </summary>
        private void OnCollectionChanged(CoreNotifyCollectionChangedEventArgs<TCustom> e)
        {
            _collectionChanged.Invoke(this, e);
        }

        /// <summary>
        /// Count changed.
        /// </summary>
        private void OnCountChanged(int newValue)
        {
            //fire on change for computed properties
            IsEmpty = newValue == 0;
        }

        /// <summary>
        /// Observer changed. Updates event subscriptions and items.
        /// </summary>
        private void OnObserverChanged(
            ICoreCollectionObserverOutput<TItem> oldValue,
            ICoreCollectionObserverOutput<TItem> newValue)
        {
            // There are two paths. Without an items collection the change is reported directly as
            // a single notification. With one, the collection is refilled and its own events
            // report the change.
            var items = Items;

            if (items == null)
            {
                // Both snapshots are taken before the handlers are swapped, so the notification
                // lists exactly what was visible from each observer.
                var oldItems = oldValue == null ? null : CoreCollectionObserverOutputWrapper<TItem, TCustom>
                    .FilterSource(oldValue)
                    .AsReadOnly();

                var newItems = newValue == null ? null : CoreCollectionObserverOutputWrapper<TItem, TCustom>
                    .FilterSource(newValue)
                    .AsReadOnly();

                //events
                if (oldValue != null)
                {
                    oldValue.CollectionChanged -= this.Observer_CollectionChanged;
                }

                if (newValue != null)
                {
                    newValue.CollectionChanged += this.Observer_CollectionChanged;
                }

                // Count follows the new observer's TCustom items before subscribers are notified.
                this.Count = newItems == null ? 0 : newItems.Count;

                // No notification is raised when both the old and the new observer show no TCustom
                // items.
                if ((oldItems != null && oldItems.Count != 0) ||
                    (newItems != null && newItems.Count != 0))
                {
                    this.OnCollectionChanged(
                        new CoreNotifyCollectionChangedEventArgs<TCustom>(newItems, oldItems));
                }

                // Count was set above from the new observer's items.
                return;
            }

            // Notifications are held back while items are cleared and added, so subscribers see
            // the swap as one change instead of one per item.
            items.Suspend();

            try
            {
                if (oldValue != null)
                {
                    oldValue.CollectionChanged -= this.Observer_CollectionChanged;
                    // Clearing happens only when an old observer existed; items left over from a
                    // different source would otherwise stay.
                    items.Clear();
                }

                if (newValue != null)
                {
                    newValue.CollectionChanged += this.Observer_CollectionChanged;
                    items.AddRange(CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(newValue));
                }
            }
            finally
            {
                // Resume is in finally so that a throwing observer or AddRange never leaves the
                // collection suspended.
                items.Resume();
            }
        }

        /// <summary>
        /// Every change of the count is passed on; HasItemsUsers ignores the changes that do not
        /// move it to or from zero.
        /// </summary>
        private void OnItemsUsingCounterChanged(int newValue)
        {
            //fire on change for computed properties
            HasItemsUsers = newValue != 0;
        }

        private void OnHasItemsUserChanged(bool newValue)
        {
            // The collection raises its own events, which drive Count through
            // Items_CollectionChanged.
            this.Items = newValue ? _collectionFactory
                .CreateObservableCollection(
                    equalityComparer: _equalityComparer)
                       : null;
        }


        /// <summary>
        /// Items of collection observer changed.
        /// </summary>
        private void OnItemsChanged(
            ICoreObservableCollection<TCustom> oldValue,
            ICoreObservableCollection<TCustom> newValue)
        {
            //events
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= this.Items_CollectionChanged;
                // The old collection is unsubscribed before it is cleared, so clearing it does not
                // lower Count or raise notifications from this wrapper.
                oldValue.Clear();
            }

            if (newValue != null)
            {
                if (this.Observer != null)
                {
                    newValue
                        .AddRange(CoreCollectionObserverOutputWrapper<TItem, TCustom>
                            .FilterSource(this.Observer));
                }

                // The subscription is made after the initial fill, so that fill does not add to
                // Count.
                newValue.CollectionChanged += this.Items_CollectionChanged;
            }
        }

        private void Items_CollectionChanged(object sender, CoreNotifyCollectionChangedEventArgs<TCustom> e)
        {
            // Count moves by the net change. For example, 3 items added and 1 removed raise Count
            // by 2.
            this.Count += e.AddedItems.Count - e.RemovedItems.Count;
            this.OnCollectionChanged(e);
        }

        /// <summary>
        /// Gets an enumerator for collection.
        /// </summary>
        public IEnumerator<TCustom> GetEnumerator()
        {
            // Returns the cached items when there are users, otherwise the observer output
            // filtered to TCustom, otherwise an empty sequence.
            return CoreCollectionObserverOutputWrapper<TItem, TCustom>
                .FilterSource(this.Items, this.Observer)
                    .GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        ICoreOwnerToken<ICoreCollectionObserverOutput<TMoreCustom>> ICoreCollectionObserverOutput.CreateObserver<TMoreCustom>(
            IEqualityComparer<TMoreCustom> equalityComparer,
            eCoreTriState useWeakEvents)
        {
            // Unset inherits this wrapper's weak-event choice; otherwise only Yes turns weak
            // events on.
            return CoreCollectionObserver.CreateObserver<TCustom, TMoreCustom>(
                tokenFactory: _tokenFactory,
                eventFactory: _eventFactory,
                collectionHelper: _collectionHelper,
                collectionFactory: _collectionFactory,
                equalityComparer: equalityComparer,
                useWeakEvents: useWeakEvents == eCoreTriState.UseDefault ? _useWeakEvents : useWeakEvents == eCoreTriState.True,
                observer: this);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item. Returns number of
        /// items to which itemCallback is applied.
        /// </summary>
        public int ForEach(
            Action<TCustom> itemCallback)
        {
            // Each ForEach overload checks its callbacks here, before it enumerates anything.
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item skiping
        /// those where skipItem callback returns true. Returns number of
        /// items to which itemCallback is applied.
        /// </summary>
        public int ForEach(
            Action<TCustom> itemCallback,
            Func<TCustom, bool> skipItem)
        {
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (skipItem == null)
            {
                throw new ArgumentNullException(nameof(skipItem));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback,
                    skipItem);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item skiping
        /// those where skipItem callback returns true. Breaks when breakCondition
        /// callback returns false. Returns number of items to which itemCallback
        /// is applied.
        /// </summary>
        public int ForEach(
            Action<TCustom> itemCallback,
            Func<TCustom, bool> skipItem,
            Func<bool> breakCondition,
            out bool cancelled)
        {
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (skipItem == null)
            {
                throw new ArgumentNullException(nameof(skipItem));
            }

            if (breakCondition == null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback,
                    skipItem,
                    breakCondition,
                    out cancelled);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item. Breaks when breakCondition
        /// callback returns false. Returns number of items to which itemCallback
        /// is applied.
        /// </summary>
        public int ForEach(
            Action<TCustom> itemCallback,
            Func<bool> breakCondition,
            out bool cancelled)
        {
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition == null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback,
                    breakCondition,
                    out cancelled);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item. Breaks when breakCondition
        /// callback returns false or when itemCallback returns false. Returns number
        /// of items to which itemCallback is applied.
        /// </summary>
        public int ForEach(
            Func<TCustom, bool> itemCallback,
            Func<bool> breakCondition,
            out bool cancelled)
        {
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            if (breakCondition == null)
            {
                throw new ArgumentNullException(nameof(breakCondition));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback,
                    breakCondition,
                    out cancelled);
        }

        /// <summary>
        /// Goes through all items and calls callback for each item. Returns number of
        /// items to which itemCallback is applied. Stops when itemCallback returns false.
        /// </summary>
        public int ForEach(
            Func<TCustom, bool> itemCallback)
        {
            if (itemCallback == null)
            {
                throw new ArgumentNullException(nameof(itemCallback));
            }

            return _collectionHelper
                .ForEach(
                    CoreCollectionObserverOutputWrapper<TItem, TCustom>
                        .FilterSource(this.Items, this.Observer),
                    itemCallback);
        }

        public ICoreOwnerToken<ICoreReadOnlyObservableCollection<TCustom>> GetItems()
        {
            // The counter is raised first, so the items collection already exists when it is read
            // on the next line.
            ItemsUsingCounter++;
            var items = Items ?? throw new InvalidOperationException();

            // The caller gets a read-only view; releasing the token calls ReleaseItems, and when
            // the last user releases, the collection is cleared and dropped.
            return _tokenFactory
                .RelayToken
                    .WithInstance<ICoreReadOnlyObservableCollection<TCustom>>(items.AsReadOnly())
                    .Call(this.ReleaseItems)
                .Create();
        }

        /// <summary>
        /// Must be called once per GetItems call, otherwise the collection is dropped too early or
        /// kept forever.
        /// </summary>
        private void ReleaseItems()
        {
            ItemsUsingCounter--;
        }
        #endregion //Methods
    }
}
