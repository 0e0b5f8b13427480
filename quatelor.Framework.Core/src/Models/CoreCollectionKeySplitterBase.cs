/*
 * Abstract base for the collection key splitters that owns their two events and declares the
 * untyped key and branch accessors left for derived classes to implement. The constructor builds
 * both events from the supplied factory with one shared weak-reference setting. Derived classes
 * raise them through OnPropertyChanged and OnItemsSourceChanged. The explicit interface members
 * route the input side's branch accessor to the splitter itself and the output side's branches to
 * GetBranches.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Untyped base of the key splitters: events, items source and the untyped key accessors; the
    /// typed base holds the branches.
    /// </summary>
    internal abstract class CoreCollectionKeySplitterBase
        : ICoreCollectionKeySplitter,
        INotifyPropertyChanged,
        ICoreCollectionKeyBranchAccessor
    {
        /// <summary>
        /// Both events are created only in the constructor and are never reassigned.
        /// </summary>
        private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;
        private readonly ICoreEvent<CoreValueChangedEventArgs<object?>> _itemsSourceChanged;

        public event PropertyChangedEventHandler? PropertyChanged
        {
            // A null handler throws here. ItemsSourceChanged below hands its value to the event
            // without this check.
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

        /// <summary>
        /// The splitter is its own branch accessor, so callers reach the abstract GetKey and
        /// TryGet/Use methods declared below.
        /// </summary>
        ICoreCollectionKeyBranchAccessor ICoreCollectionKeySplitterInput.BranchAccessor => this;

        /// <summary>
        /// Each read calls GetBranches again, so whether the same collection instance comes back is
        /// up to the derived class.
        /// </summary>
        ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch> ICoreCollectionKeySplitterOutput.Branches => GetBranches();

        protected abstract ICoreReadOnlyObservableCollection<ICoreCollectionKeySplitterBranch> GetBranches();

        public abstract object GetKey(object item);

        public abstract bool TryGetBranchByKey(object key, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch);

        public abstract bool TryGetBranchByItem(object item, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch);

        public abstract ICoreOwnerToken<ICoreCollectionKeySplitterBranch> UseBranchByKey(object key);

        protected CoreCollectionKeySplitterBase(ICoreEventFactory eventFactory, bool useWeakEvents)
        {
            // Both events share these options, so they are either both weak or both strong.
            CoreEventOptions eventOptions = CoreEventOptions.Default.Weak(useWeakEvents);
            _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(eventOptions);
            _itemsSourceChanged = eventFactory.CreateEvent<CoreValueChangedEventArgs<object?>>(eventOptions);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Handlers receive this splitter as the sender.
            _propertyChanged.Invoke(this, e);
        }

        protected void OnItemsSourceChanged(CoreValueChangedEventArgs<object?> e)
        {
            _itemsSourceChanged.Invoke(this, e);
        }
    }
}
