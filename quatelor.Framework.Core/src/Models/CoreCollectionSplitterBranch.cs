/*
 * Branches of a collection splitter, each owning an observable list of the items routed to it. The
 * base branch holds the node list and turns counter changes reported by nodes into adding or
 * removing that many copies of one item; it accepts every item. The priority-aware subclass adds
 * an id and a priority. A priority change makes the owning splitter relocate the branch and then
 * raises PropertyChanged. The subclass also bridges IsMatch and Priority to the untyped
 * interfaces.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using quatelor.Framework.Collections;
    using quatelor.Framework.Components;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    #endregion Using Directives

    internal class CoreCollectionSplitterBranch<TClass, TInterface> : CoreCollectionSplitterBranchBase<TClass, TInterface>, ICoreCollectionSplitterNodeBranch<TClass>
        where TClass : TInterface
    {
        #region Properties

        internal CoreArrayList<CoreCollectionSplitterNode<TClass>> Nodes { get; }

        CoreArrayList<CoreCollectionSplitterNode<TClass>> ICoreCollectionSplitterNodeBranch<TClass>.Nodes => Nodes;

        #endregion Properties

        #region Constructors

        internal CoreCollectionSplitterBranch(ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> adapter, ICoreCollectionFactory collectionFactory, IEqualityComparer<TClass>? itemEqualityComparer)
            : base(adapter, collectionFactory, itemEqualityComparer)
        {
            Nodes = new(0, default);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Applies a node's counter change as a difference. Old 1 and new 3 add two copies of item;
        /// old 3 and new 1 remove two. Equal counters match no case, so nothing changes and the
        /// branch is not suspended. Suspend runs before the list is touched, and single-step
        /// changes use Add or Remove instead of a repeated sequence.
        /// </summary>
        void ICoreCollectionSplitterNodeBranch<TClass>.UpdateCounter(TClass item, int oldCounter, int newCounter)
        {
            Int32 difference = (newCounter - oldCounter);
            switch (Math.Sign(difference))
            {
                #region remove

                case -1:
                    {
                        Suspend();
                        if (difference == -1)
                        {
                            _ = ItemsInternal.Remove(item);
                            break;
                        }
                        ItemsInternal.RemoveRange(Enumerable.Repeat(item, Math.Abs(difference)));
                        break;
                    }

                #endregion remove

                #region add

                case 1:
                    {
                        Suspend();
                        if (difference == 1)
                        {
                            ItemsInternal.Add(item);
                            break;
                        }
                        ItemsInternal.AddRange(Enumerable.Repeat(item, difference));
                        break;
                    }

                #endregion add
            }
        }

        /// <summary>
        /// The base branch accepts every item; the keyed subclass overrides this with a key test.
        /// </summary>
        internal virtual bool IsMatch(TClass item)
            => true;

        #endregion Methods
    }

    internal abstract class CoreCollectionSplitterBranch<TClass, TInterface, TPriority> : CoreCollectionSplitterBranch<TClass, TInterface>, ICoreCollectionSplitterBranch<TInterface, TPriority>
        where TClass : TInterface
    {
        #region Fields

        private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;

        #endregion Fields

        #region Events

        /// <summary>
        /// Handlers are stored in an event object built by the factory, weak when useWeakEvents was
        /// set; null handlers are rejected with ArgumentNullException on both add and remove.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));

            remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Tie-breaker used by the branch comparer when two priorities compare equal.
        /// </summary>
        public Int32 BranchId { get; }

        internal IReadOnlyList<String> AffectedPropertyNames { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TPriority _priority;

        public TPriority Priority
        {
            get => _priority;
            // Sameness is decided by the priority comparer, not Equals, so a value that compares
            // as 0 is ignored. On a real change the owner relocates the branch first and
            // PropertyChanged is raised afterwards, so listeners see the branch already in its new
            // place.
            set
            {
                TPriority oldValue = _priority;
                if (_priorityComparer.Compare(oldValue, value) == 0)
                {
                    return;
                }

                _priority = value;
                OnPriorityChanged();
                OnPropertyChanged(CoreCollectionSplitterBranch.PriorityPropertyChangedEventArgs);
            }
        }

        /// <summary>
        /// Setting a value that is not a TPriority throws InvalidCastException; setting null when
        /// TPriority is a value type throws NullReferenceException from the unboxing.
        /// </summary>
        Object ICoreCollectionSplitterBranch.Priority
        {
            get => Priority!;
            set => Priority = (TPriority)value;
        }

        #endregion Properties

        #region Constructors

        protected CoreCollectionSplitterBranch(ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> adapter, ICoreCollectionFactory collectionFactory, IEqualityComparer<TClass>? itemEqualityComparer, CoreCollectionSplitterBase<TClass, TInterface, TPriority> owner, ICoreEventFactory eventFactory,
            IComparer<TPriority> priorityComparer, Boolean useWeakEvents, Int32 branchId, TPriority priority, IReadOnlyList<String> affectedPropertyNames)
            : base(adapter, collectionFactory, itemEqualityComparer)
        {
            CoreEventOptions eventOptions = CoreEventOptions.Default.Weak(useWeakEvents);
            _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(eventOptions);
            BranchId = branchId;
            AffectedPropertyNames = affectedPropertyNames;
            _priority = priority;
            _owner = owner;
            _priorityComparer = priorityComparer;
        }

        #endregion Constructors

        #region Methods

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            _propertyChanged.Invoke(this, e);
        }

        private readonly CoreCollectionSplitterBase<TClass, TInterface, TPriority> _owner;
        private readonly IComparer<TPriority> _priorityComparer;

        private void OnPriorityChanged()
        {
            _owner.RelocateBranch(this);
        }

        /// <summary>
        /// Both untyped IsMatch bridges cast to TClass, so an item of another type throws
        /// InvalidCastException rather than returning false.
        /// </summary>
        bool ICoreCollectionSplitterBranch<TInterface>.IsMatch(TInterface item)
            => IsMatch((TClass)item!);

        bool ICoreCollectionSplitterBranch.IsMatch(Object item)
            => IsMatch((TClass)item);

        #endregion Methods
    }
}
