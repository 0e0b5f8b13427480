/*
 * Two sealed key splitters that add nothing to CoreCollectionKeySplitterBase and only forward
 * their constructor arguments to it. In the first, the stored item type TClass differs from the
 * shown type TInterface, and TClass must derive from or implement TInterface. In the second, both
 * types are TItem, and that class also declares ICoreCollectionKeySplitter<TItem, TKey>, which the
 * first declares nothing of its own. The constructors are internal, so these splitters are created
 * only within this assembly.
 */
using quatelor.Framework.Components;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Key splitter that stores items of TClass and shows them as TInterface.
    /// </summary>
    internal sealed class CoreCollectionKeySplitter<TClass, TInterface, TKey> : CoreCollectionKeySplitterBase<TClass, TInterface, TKey>
        where TClass : TInterface
    {
        /// <summary>
        /// The item comparer, the node pool and the key constructor are typed on the stored TClass,
        /// and the branch sets pair TClass with TInterface. Arguments reach the base in the same
        /// order they arrive here.
        /// </summary>
        internal CoreCollectionKeySplitter(ICoreEventFactory eventFactory,
                                           ICoreOwnerTokenFactory tokenFactory,
                                           ICoreCollectionObserverFactory collectionObserverFactory,
                                           ICoreCollectionFactory collectionFactory,
                                           IEqualityComparer<TClass> itemEqualityComparer,
                                           IEqualityComparer<TKey> keyEqualityComparer,
                                           bool useWeakEvents,
                                           ICoreInstancePool<CoreCollectionKeySplitterNode<TClass, TKey>> nodeInstancePool,
                                           ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> branchSetPool,
                                           Func<TClass, TKey> keyConstructor,
                                           HashSet<string> affectedPropertyNames)
            : base(eventFactory, tokenFactory, collectionObserverFactory, collectionFactory, itemEqualityComparer, keyEqualityComparer,
                   useWeakEvents, nodeInstancePool, branchSetPool, keyConstructor, affectedPropertyNames)
        {
        }
    }

    /// <summary>
    /// Key splitter whose stored and shown item types are the same.
    /// </summary>
    internal sealed class CoreCollectionKeySplitter<TItem, TKey> : CoreCollectionKeySplitterBase<TItem, TItem, TKey>, ICoreCollectionKeySplitter<TItem, TKey>
    {
        /// <summary>
        /// This takes the same argument list with TItem in both the stored and the shown position,
        /// forwarded unchanged to the base.
        /// </summary>
        internal CoreCollectionKeySplitter(ICoreEventFactory eventFactory,
                                           ICoreOwnerTokenFactory tokenFactory,
                                           ICoreCollectionObserverFactory collectionObserverFactory,
                                           ICoreCollectionFactory collectionFactory,
                                           IEqualityComparer<TItem> itemEqualityComparer,
                                           IEqualityComparer<TKey> keyEqualityComparer,
                                           bool useWeakEvents,
                                           ICoreInstancePool<CoreCollectionKeySplitterNode<TItem, TKey>> nodeInstancePool,
                                           ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TItem, TItem>>> branchSetPool,
                                           Func<TItem, TKey> keyConstructor,
                                           HashSet<string> affectedPropertyNames)
            : base(eventFactory, tokenFactory, collectionObserverFactory, collectionFactory, itemEqualityComparer, keyEqualityComparer,
                   useWeakEvents, nodeInstancePool, branchSetPool, keyConstructor, affectedPropertyNames)
        {
        }
    }
}
