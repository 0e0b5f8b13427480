/*
 * Declares the second step of the batch chain, which chooses insert, update or delete for an
 * entity type. Each operation has four overloads: a runtime Type with a LambdaExpression selector,
 * a class and interface Type pair, a generic TEntity with an Expression<Func<TEntity, object>>
 * selector, and a generic class and interface pair whose result is typed to the interface. Only
 * the single-type forms take the NCObject parameter and bindToIOCType arguments.
 */
using System;
using System.Linq.Expressions;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the selector of the batch operation.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbBatchOperatorSelector
    {
        IDataDbBatchInsert Insert(Type typeOfEntity, LambdaExpression memberSelector = default,
            NCObject parameter = default, eCoreTriState bindToIOCType = default);

        IDataDbBatchInsert Insert(Type typeOfEntityClass, Type typeOfEntityInterface,
            LambdaExpression memberSelector = default);

        IDataDbBatchInsert<TEntity> Insert<TEntity>(Expression<Func<TEntity, object>> memberSelector = default,
            NCObject parameter = default, eCoreTriState bindToIOCType = default)
            where TEntity : class;

        /// <summary>
        /// The constraint TEntityClass : TEntityInterface lets the selector be written against the
        /// class while the returned batch is typed to the interface.
        /// </summary>
        IDataDbBatchInsert<TEntityInterface> Insert<TEntityClass, TEntityInterface>(
            Expression<Func<TEntityClass, object>> memberSelector = default)
            where TEntityClass : class, TEntityInterface
            where TEntityInterface : class;

        /// <summary>
        /// Update takes a key selector and a separate update selector, and both are optional.
        /// </summary>
        IDataDbBatchUpdate Update(Type typeOfEntity, LambdaExpression keyMemberSelector = default,
            LambdaExpression updateMemberSelector = default, NCObject parameter = default,
            eCoreTriState bindToIOCType = default);

        IDataDbBatchUpdate Update(Type typeOfEntityClass, Type typeOfEntityInterface,
            LambdaExpression keyMemberSelector = default, LambdaExpression updateMemberSelector = default);

        IDataDbBatchUpdate<TEntity> Update<TEntity>(Expression<Func<TEntity, object>> keyMemberSelector = default,
            Expression<Func<TEntity, object>> updateMemberSelector = default, NCObject parameter = default,
            eCoreTriState bindToIOCType = default)
            where TEntity : class;

        /// <summary>
        /// As with insert, only the interface type appears in the returned IDataDbBatchUpdate.
        /// </summary>
        IDataDbBatchUpdate<TEntityInterface> Update<TEntityClass, TEntityInterface>(
            Expression<Func<TEntityClass, object>> keyMemberSelector = default,
            Expression<Func<TEntityClass, object>> updateMemberSelector = default)
            where TEntityClass : class, TEntityInterface
            where TEntityInterface : class;

        /// <summary>
        /// Delete mirrors insert: it takes one optional member selector and has the same set of
        /// overloads.
        /// </summary>
        IDataDbBatchDelete Delete(Type typeOfEntity, LambdaExpression memberSelector = default,
            NCObject parameter = default, eCoreTriState bindToIOCType = default);

        IDataDbBatchDelete Delete(Type typeOfEntityClass, Type typeOfEntityInterface,
            LambdaExpression memberSelector = default);

        IDataDbBatchDelete<TEntity> Delete<TEntity>(Expression<Func<TEntity, object>> memberSelector = default,
            NCObject parameter = default, eCoreTriState bindToIOCType = default)
            where TEntity : class;

        IDataDbBatchDelete<TEntityInterface> Delete<TEntityClass, TEntityInterface>(
            Expression<Func<TEntityClass, object>> memberSelector = default)
            where TEntityClass : class, TEntityInterface
            where TEntityInterface : class;
    }
}
