/*
 * Node tracking one item in a splitter. It records which branch the item sits in and how many
 * copies that branch should hold, and keeps them in step. Moving a node to another branch shifts
 * its whole counter from the old branch to the new one. Changing the counter sends only the
 * difference to the current branch. If the item implements INotifyPropertyChanged, the node
 * subscribes while holding it and forwards each named property change to its adapter. Initialize
 * prepares a node, and Recycle empties it and hands it back through the adapter.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using quatelor.Framework.Exceptions;
    using quatelor.Framework.MemberTemplates;

    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    #endregion Using Directives

    internal interface ICoreCollectionSplitterNodeAdapter<TItem>
    {
        #region Methods

        Boolean Recycle(CoreCollectionSplitterNode<TItem> node);

        void OnPropertyChanged(CoreCollectionSplitterNode<TItem> node, String propertyName);

        #endregion Methods
    }

    internal sealed class CoreCollectionSplitterNode<TItem> : ICoreReusable
    {
        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TItem _item;
        internal TItem Item
        {
            get => _item;
            private set
            {
                _item = value;
                ObservableItem = value as INotifyPropertyChanged;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private INotifyPropertyChanged? _observableItem;
        private INotifyPropertyChanged? ObservableItem
        {
            set
            {
                INotifyPropertyChanged? oldValue = _observableItem;
                // The same-reference guard prevents subscribing twice when the same object is
                // assigned again.
                if (ReferenceEquals(oldValue, value))
                {
                    return;
                }

                _observableItem = value;
                OnObservableItemChanged(oldValue, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreCollectionSplitterNodeBranch<TItem>? _branch;
        internal ICoreCollectionSplitterNodeBranch<TItem>? Branch
        {
            get => _branch;
            set
            {
                ICoreCollectionSplitterNodeBranch<TItem>? oldBranch = _branch;
                if (ReferenceEquals(oldBranch, value))
                {
                    return;
                }

                _branch = value;
                OnBranchChanged(oldBranch, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _counter;
        public Int32 Counter
        {
            get => _counter;
            set
            {
                Int32 oldValue = _counter;
                if (oldValue == value)
                {
                    return;
                }

                _counter = value;
                OnCounterChanged(oldValue, value);
            }
        }

        #endregion Properties

        #region Fields

                private ICoreCollectionSplitterNodeAdapter<TItem>? _adapter;

        #endregion Fields

        #region Methods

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

        private void Item_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
        {
            // Notifications with a null property name are not forwarded.
            if (e.PropertyName is String propertyName)
            {
                _adapter!.OnPropertyChanged(this, propertyName);
            }
        }

        /// <summary>
        /// Branch and counter are reset through the fields, not the setters, so no branch receives
        /// an UpdateCounter call; only Item goes through its setter, so the new item gets
        /// subscribed.
        /// </summary>
        internal void Initialize(TItem item, ICoreCollectionSplitterNodeAdapter<TItem> adapter)
        {
            Item = item;
            _adapter = adapter;
            _branch = default;
            _counter = 0;
        }

        /// <summary>
        /// Throws when the node is not initialized. Clearing Branch through its setter removes the
        /// node's copies from that branch before the counter drops to 0. Clearing Item detaches the
        /// handler before _adapter is cleared.
        /// </summary>
        public Boolean Recycle()
        {
            ICoreCollectionSplitterNodeAdapter<TItem>? adapter = _adapter;
            if (adapter is null)
            {
                throw new CoreInvalidOperationException(this, nameof(Recycle));
            }

            Branch = default;
            Counter = 0;
            Item = default!;
            _adapter = default;

            return adapter.Recycle(this);
        }

        private void OnBranchChanged(ICoreCollectionSplitterNodeBranch<TItem>? oldValue, ICoreCollectionSplitterNodeBranch<TItem>? newValue)
        {
            Int32 counter = Counter;
            // With counter 0 no branch holds copies, so there is nothing to move. Example: counter
            // 2, moving from branch A to B, A gets (item, 2, 0), removing two copies, and B gets
            // (item, 0, 2), adding two.
            if (counter == 0)
            {
                return;
            }

            TItem item = Item;

            oldValue?.UpdateCounter(item, counter, 0);

            newValue?.UpdateCounter(item, 0, counter);
        }

        private void OnCounterChanged(Int32 oldValue, Int32 newValue)
        {
            // A counter going from 1 to 3 makes the current branch add two copies; with no branch
            // the new value is only recorded.
            Branch?.UpdateCounter(Item, oldValue, newValue);
        }

        #endregion Methods
    }
}
