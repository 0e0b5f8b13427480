/*
 * Tracks one distinct item for the key splitter: its cached key, how many times it occurs, and a
 * subscription to its PropertyChanged when it implements INotifyPropertyChanged. When a property
 * named as affected changes, the key is recomputed and, if it differs, stored and reported to the
 * adapter, which moves the item between branches. Nodes are pooled: Initialize fills one after it
 * is taken from the pool, and Recycle clears it and hands it back through the adapter.
 */
using System.ComponentModel;
using System.Diagnostics;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal sealed class CoreCollectionKeySplitterNode<TItem, TKey> : ICoreReusable
    {
        // Const
        // Delegates

        // Dependency Properties
        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TItem? _item;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private INotifyPropertyChanged? _observableItem;
        private ICoreCollectionKeySplitterNodeAdapter<TItem, TKey>? _adapter;

        // Properties
        internal TItem? Item
        {
            get => _item;
            private set
            {
                // Setting the item also moves the PropertyChanged subscription to it, and clearing
                // it to default removes the subscription.
                _item = value;
                OnItemChanged(value);
            }
        }
        private INotifyPropertyChanged? ObservableItem
        {
            set
            {
                var oldValue = _observableItem;
                // Assigning the same object again must not subscribe the handler a second time.
                if (ReferenceEquals(oldValue, value))
                {
                    return;
                }
                _observableItem = value;
                OnObservableItemChanged(oldValue, value);
            }
        }
        internal TKey? Key { get; private set; }
        internal int Counter { get; set; }

        // Events

        // Constructors
        public CoreCollectionKeySplitterNode()
        {
            _item = default;
            Key = default;
            _adapter = null;
        }

        // Static constructors

        // Finalizers

        // Delegates

        // Event raisers

        // Methods
        private void OnItemChanged(TItem? newValue)
            => ObservableItem = newValue as INotifyPropertyChanged;
        private void OnObservableItemChanged(INotifyPropertyChanged? oldValue, INotifyPropertyChanged? newValue)
        {
            if (oldValue is not null)
            {
                oldValue.PropertyChanged -= Item_PropertyChanged;
            }
            if (newValue is not null)
            {
                newValue.PropertyChanged += Item_PropertyChanged;
            }
        }
        private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A null property name is ignored rather than treated as a change to every property.
            if (e.PropertyName is null || !_adapter!.IsPropertyAffected(e.PropertyName))
            {
                return;
            }

            var key = _adapter.GetKey(_item!);
            var oldKey = Key;
            // A key that is unchanged by the splitter's key comparer causes no work.
            if (_adapter.AreEqual(oldKey!, key))
            {
                return;
            }
            // The new key is stored before the adapter is told, so later notifications compare
            // against it.
            Key = key;
            _adapter.OnKeyChanged(this, oldKey!, key);
        }

        internal void Initialize(TItem item, TKey key, ICoreCollectionKeySplitterNodeAdapter<TItem, TKey> adapter)
        {
            Key = key;
            Item = item;
            _adapter = adapter;
        }
        /// <summary>
        /// A node without an adapter was never initialized or was already recycled, so recycling it
        /// is refused.
        /// </summary>
        public bool Recycle()
        {
            if (_adapter is not ICoreCollectionKeySplitterNodeAdapter<TItem, TKey> adapter)
            {
                throw new CoreInvalidOperationException(this);
            }
            // Clearing Item unsubscribes from the item's PropertyChanged, so a pooled node no
            // longer reacts to that item.
            Item = default;
            Key = default;
            _adapter = null;
            return adapter.Recycle(this);
        }

        // Static methods
    }
}
