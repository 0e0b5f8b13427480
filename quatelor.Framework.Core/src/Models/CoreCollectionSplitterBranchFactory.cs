/*
 * Lets code that holds a key selector only as a LambdaExpression, with key, priority and comparer
 * as Object, reach the generic owner.CreateBranch<TKey>. Each factory instance is closed over one
 * TKey and forwards every argument unchanged, returning the owner's token.
 */
namespace quatelor.Framework.Models
{
    #region Using Directives

    using quatelor.Framework.Collections;

    using System;
    using System.Linq.Expressions;

    #endregion Using Directives

    internal interface ICoreCollectionSplitterBranchFactory
    {
        #region Methods

        ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(CoreCollectionSplitterBase owner, LambdaExpression keySelector,
            Object expectedKey, Object? priority, Object? keyEqualityComparer);
        #endregion Methods
    }

    internal sealed class CoreCollectionSplitterBranchFactory<TKey> : ICoreCollectionSplitterBranchFactory
    {
        #region Methods

        public ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(CoreCollectionSplitterBase owner, LambdaExpression keySelector,
            Object expectedKey, Object? priority, Object? keyEqualityComparer)
        {
            return owner.CreateBranch<TKey>(keySelector, expectedKey, priority, keyEqualityComparer);
        }

        #endregion Methods
    }
}
