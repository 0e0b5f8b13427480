/*
 * Orders branches by descending priority, then by ascending BranchId, with null sorting first.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion Using Directives

    internal sealed class CoreCollectionSplitterBranchComparer<TClass, TInterface, TPriority> : Comparer<CoreCollectionSplitterBranch<TClass, TInterface, TPriority>>
        where TClass : TInterface
    {
        #region Fields

        private readonly IComparer<TPriority> _priorityComparer;

        #endregion Fields

        #region Constructors

        internal CoreCollectionSplitterBranchComparer(IComparer<TPriority> priorityComparer)
        {
            _priorityComparer = priorityComparer;
        }

        #endregion Constructors

        #region Methods

        public override Int32 Compare(CoreCollectionSplitterBranch<TClass, TInterface, TPriority>? x, CoreCollectionSplitterBranch<TClass, TInterface, TPriority>? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            // y is compared with x to reverse the order. With an ascending int comparer,
            // priorities 5 and 2 give Compare(2, 5) < 0, so the branch with 5 comes first. Equal
            // priorities fall back to ids, so ids 3 and 7 put 3 first.
            Int32 result = _priorityComparer.Compare(y.Priority, x.Priority);
            if (result == 0)
            {
                return x.BranchId.CompareTo(y.BranchId);
            }
            return result;
        }

        #endregion Methods
    }
}
