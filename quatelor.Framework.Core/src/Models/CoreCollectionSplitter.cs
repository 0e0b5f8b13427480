/*
 * Closes the generic splitter base for two shapes of item type and passes every constructor
 * dependency through unchanged, so all the behaviour lives in CoreCollectionSplitterBase. The
 * first form stores items of a concrete class while exposing them as TInterface. The second uses
 * one type for both roles and is the only one here that also implements
 * ICoreCollectionSplitter<TItem, TPriority>.
 */
using quatelor.Framework.Components;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// The TClass : TInterface constraint lets stored items be handed out as the interface type,
    /// while the node pool and the branch-set pool are typed on TClass.
    /// </summary>
    internal sealed class CoreCollectionSplitter<TClass, TInterface, TPriority>
        : CoreCollectionSplitterBase<TClass, TInterface, TPriority> where TClass : TInterface
    {
        /// <summary>
        /// The pools, the default priority, the priority comparer and the weak-event flag are
        /// forwarded in the order the base constructor declares them.
        /// </summary>
        internal CoreCollectionSplitter(
            ICoreEventFactory eventFactory,
            ICoreOwnerTokenFactory tokenFactory,
            ICoreExpressionHelper expressionHelper,
            ICoreCollectionHelper collectionHelper,
            ICoreCollectionObserverFactory collectionObserverFactory,
            ICoreCollectionFactory collectionFactory,
            ICoreCollectionSplitterBranchFactoryProvider branchFactoryProvider,
            ICoreInstancePool<CoreCollectionSplitterNode<TClass>> nodeInstancePool,
            ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TClass, TInterface>>> branchSetPool,
            IEqualityComparer<TClass> itemEqualityComparer,
            TPriority defaultPriority,
            IComparer<TPriority> priorityComparer,
            bool useWeakEvents)
            : base(eventFactory, tokenFactory, expressionHelper, collectionHelper, collectionObserverFactory, collectionFactory, branchFactoryProvider, nodeInstancePool, branchSetPool, itemEqualityComparer, defaultPriority, priorityComparer, useWeakEvents)
        {
        }
    }

    /// <summary>
    /// Passes TItem as both the class and the interface type, so the pools, the branch sets and the
    /// equality comparer all work on one type.
    /// </summary>
    internal sealed class CoreCollectionSplitter<TItem, TPriority> : CoreCollectionSplitterBase<TItem, TItem, TPriority>, ICoreCollectionSplitter<TItem, TPriority>
    {
        internal CoreCollectionSplitter(
            ICoreEventFactory eventFactory,
            ICoreOwnerTokenFactory tokenFactory,
            ICoreExpressionHelper expressionHelper,
            ICoreCollectionHelper collectionHelper,
            ICoreCollectionObserverFactory collectionObserverFactory,
            ICoreCollectionFactory collectionFactory,
            ICoreCollectionSplitterBranchFactoryProvider branchFactoryProvider,
            ICoreInstancePool<CoreCollectionSplitterNode<TItem>> nodeInstancePool,
            ICoreInstancePool<HashSet<CoreCollectionSplitterBranchBase<TItem, TItem>>> branchSetPool,
            IEqualityComparer<TItem> itemEqualityComparer,
            TPriority defaultPriority,
            IComparer<TPriority> priorityComparer,
            bool useWeakEvents)
            : base(eventFactory, tokenFactory, expressionHelper, collectionHelper, collectionObserverFactory, collectionFactory, branchFactoryProvider, nodeInstancePool, branchSetPool, itemEqualityComparer, defaultPriority, priorityComparer, useWeakEvents)
        {
        }
    }
}
