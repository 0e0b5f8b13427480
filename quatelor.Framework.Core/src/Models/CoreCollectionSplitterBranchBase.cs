/*
 * Shared base for splitter branches. It owns the observable collection holding a branch's items
 * and exposes it as read-only views typed as TInterface and as Object. It also forwards Suspend
 * requests to an adapter supplied at construction. The adapter interface is the single hook
 * through which a branch asks to be suspended.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using quatelor.Framework.Components;
    using quatelor.Framework.Helpers;

    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    internal interface ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface>
         where TClass : TInterface
    {
        #region Methods

        void SuspendBranch(CoreCollectionSplitterBranchBase<TClass, TInterface> branch);

        #endregion Methods
    }

    internal abstract class CoreCollectionSplitterBranchBase<TClass, TInterface> : ICoreCollectionSplitterBranchBase<TInterface>
        where TClass : TInterface
    {
        #region Fields

        private readonly ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> _adapter;
        /// <summary>
        /// Both weak references start empty and are passed to the Cast helper, one per view type,
        /// so the branch itself holds no strong reference to either view.
        /// </summary>
        private readonly WeakReference<ICoreReadOnlyObservableCollection<TInterface>> _itemsInterfaces;
        private readonly WeakReference<ICoreReadOnlyObservableCollection<Object>> _itemsObjects;
        internal ICoreObservableCollection<TClass> ItemsInternal { get; }

        #endregion Fields

        #region Properties

        public ICoreReadOnlyObservableCollection<TInterface> Items => ItemsInternal.Cast<TClass, TInterface>(_itemsInterfaces);

        ICoreReadOnlyObservableCollection<Object> ICoreCollectionSplitterBranchBase.Items => ItemsInternal.Cast<TClass, Object>(_itemsObjects);

        #endregion Properties

        #region Constructors

        protected CoreCollectionSplitterBranchBase(ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> adapter, ICoreCollectionFactory collectionFactory, IEqualityComparer<TClass>? itemEqualityComparer)
        {
            ItemsInternal = collectionFactory.CreateObservableCollection<TClass>(default, default, itemEqualityComparer);
            _adapter = adapter;
            _itemsInterfaces = new WeakReference<ICoreReadOnlyObservableCollection<TInterface>>(default);
            _itemsObjects = new WeakReference<ICoreReadOnlyObservableCollection<Object>>(default);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called by subclasses right before they change ItemsInternal; what suspending means is
        /// left to the adapter's SuspendBranch.
        /// </summary>
        internal void Suspend()
        {
            _adapter.SuspendBranch(this);
        }

        #endregion Methods
    }
}
