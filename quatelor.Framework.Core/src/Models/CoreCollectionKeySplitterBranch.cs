/*
 * Holds the items of one key's branch and tracks whether the splitter must keep it listed.
 */
using System.Collections.Generic;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
    internal sealed class CoreCollectionKeySplitterBranch<TClass, TInterface, TKey> : CoreCollectionSplitterBranchBase<TClass, TInterface>, ICoreCollectionKeySplitterBranch<TInterface, TKey>
         where TClass : TInterface
    {
        // Const
        // Delegates

        // Dependency Properties
        // Fields

        // Properties
        public TKey Key { get; }
        /// <summary>
        /// Exposes the key boxed as object for the non-generic interface.
        /// </summary>
        object ICoreCollectionKeySplitterBranch.Key => Key!;
        /// <summary>
        /// Number of outstanding UseBranchByKey tokens for this branch.
        /// </summary>
        internal int UsingCounter { get; set; }
        /// <summary>
        /// False only when there are no tokens and no items; the splitter then removes the branch
        /// from its list.
        /// </summary>
        internal bool IsUsed => UsingCounter != 0 || ItemsInternal.Count != 0;

        // Events

        // Constructors
        internal CoreCollectionKeySplitterBranch(ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> adapter, ICoreCollectionFactory collectionFactory, IEqualityComparer<TClass> itemEqualityComparer, TKey key)
            : base(adapter, collectionFactory, itemEqualityComparer)
        {
            Key = key;
        }

        // Static constructors

        // Finalizers

        // Delegates

        // Event raisers

        // Methods

        // Static methods
    }
}
