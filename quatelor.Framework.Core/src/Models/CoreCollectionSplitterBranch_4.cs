/*
 * Branch that accepts an item only when a key computed from it equals a fixed expected key. The
 * constructor stores the key function, the expected key and the key comparer after the priority
 * base has set up events, id and priority. IsMatch overrides the base test, which accepts every
 * item.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using quatelor.Framework.Components;

    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    /// <inheritdoc />
    internal sealed class CoreCollectionSplitterBranch<TClass, TInterface, TPriority, TKey> : CoreCollectionSplitterBranch<TClass, TInterface, TPriority>
        where TClass : TInterface
    {
        #region Fields

        private readonly Func<TClass, TKey> _keyConstructor;
        private readonly TKey _expectedKey;
        private readonly IEqualityComparer<TKey> _keyEqualityComparer;

        #endregion Fields

        #region Constructors

        internal CoreCollectionSplitterBranch(ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> adapter, ICoreCollectionFactory collectionFactory, IEqualityComparer<TClass>? itemEqualityComparer, CoreCollectionSplitterBase<TClass, TInterface, TPriority> owner, ICoreEventFactory eventFactory,
            IComparer<TPriority> priorityComparer, Boolean useWeakEvents, Int32 branchId, TPriority priority, IReadOnlyList<String> affectedPropertyNames, Func<TClass, TKey> keyConstructor, TKey expectedKey, IEqualityComparer<TKey> keyEqualityComparer)
             : base(adapter, collectionFactory, itemEqualityComparer, owner, eventFactory, priorityComparer, useWeakEvents, branchId, priority, affectedPropertyNames)
        {
            _keyConstructor = keyConstructor;
            _expectedKey = expectedKey;
            _keyEqualityComparer = keyEqualityComparer;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Example: if the key function returns an item's group number and the expected key is 2,
        /// an item in group 2 matches and one in group 3 does not; equality is whatever the
        /// supplied comparer decides.
        /// </summary>
        internal override Boolean IsMatch(TClass item)
        {
            TKey key = _keyConstructor(item);
            return _keyEqualityComparer.Equals(key, _expectedKey);
        }

        #endregion Methods
    }
}
