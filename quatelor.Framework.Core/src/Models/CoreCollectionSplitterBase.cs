/*
 * Non-generic base for collection splitters. It owns the PropertyChanged and ItemsSourceChanged
 * events and leaves the items source, the branch lists and branch creation to subclasses. Both
 * events are built in the constructor from the factory with one shared options value, and the
 * protected On methods raise them with the splitter as sender. Branches and OtherItems call the
 * abstract getters on every read instead of caching their results.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace quatelor.Framework.Models
{
    internal abstract class CoreCollectionSplitterBase
        : ICoreCollectionSplitter,
        INotifyPropertyChanged,
        ICoreCollectionBranchAccessor
    {
        private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;
        private readonly ICoreEvent<CoreValueChangedEventArgs<object?>> _itemsSourceChanged;

        public event PropertyChangedEventHandler? PropertyChanged
        {
            // A null handler throws ArgumentNullException here, while ItemsSourceChanged passes
            // its value straight to the event object.
            add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
            remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
        }

        public event EventHandler<CoreValueChangedEventArgs<object?>>? ItemsSourceChanged
        {
            add => _itemsSourceChanged.AddHandler(value);
            remove => _itemsSourceChanged.RemoveHandler(value);
        }

        public abstract object? ItemsSource { get; set; }

        public abstract bool IsBoundToSource { get; }

        protected ICoreEventFactory EventFactory { get; }

        protected bool UseWeakEvents { get; }

        /// <summary>
        /// The splitter serves as its own branch accessor.
        /// </summary>
        public ICoreCollectionBranchAccessor BranchAccessor => this;

        public ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch> Branches => GetBranches();

        public ICoreReadOnlyObservableCollection<object?> OtherItems => GetOtherBranch().Items;

        protected abstract ICoreReadOnlyObservableCollection<ICoreCollectionSplitterBranch> GetBranches();

        protected abstract ICoreCollectionSplitterBranchBase GetOtherBranch();

        public abstract ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression conditionSelector, NCObject? nc = null, object? priority = null);

        public abstract ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression keySelector, object expectedKey, NCObject? nc = null, object? priority = null, object? keyEqualityComparer = null);

        /// <summary>
        /// Internal counterpart of the key-based CreateBranch that carries the key type as a
        /// generic argument.
        /// </summary>
        internal abstract ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch<TKey>(LambdaExpression keySelector, object expectedKey, object? priority, object? keyEqualityComparer);

        protected CoreCollectionSplitterBase(ICoreEventFactory eventFactory, bool useWeakEvents)
        {
            // Both events are created from the same options value, which is derived from
            // useWeakEvents.
            CoreEventOptions eventOptions = CoreEventOptions.Default.Weak(useWeakEvents);
            _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(eventOptions);
            _itemsSourceChanged = eventFactory.CreateEvent<CoreValueChangedEventArgs<object?>>(eventOptions);

            // Kept for subclasses, so they can create further events with the same factory and the
            // same weak setting.
            EventFactory = eventFactory;
            UseWeakEvents = useWeakEvents;
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            _propertyChanged.Invoke(this, e);
        }

        protected void OnItemsSourceChanged(CoreValueChangedEventArgs<object?> e)
        {
            _itemsSourceChanged.Invoke(this, e);
        }
    }
}
