/*
 * Declares the contract that turns a connection type, an entity, parameter or result type, and a
 * LambdaExpression member selector into lists of per-member accessors for commands and for batch
 * insert, update and delete. Each accessor kind comes as a pair: a Type-taking overload returns an
 * IReadOnlyList of the untyped accessor, and a generic overload, limited to reference types,
 * returns an IDataMemberAccessorList of the typed accessor. Every list method also receives the
 * IDataDbOperator and a procDataMemberMappingResolver along with the selector.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a resolver for the mapping of data members.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataMemberMappingResolver
    {
        /// <summary>
        /// Its signature matches the procDataMemberMappingResolver delegate, (Type, MemberInfo) to
        /// IDataMemberMappingInfo, so this method can be passed as the mappingResolver argument of
        /// the list methods below.
        /// </summary>
        IDataMemberMappingInfo ResolveDataMemberMappingInfo(Type typeOfConnection, MemberInfo member);

        /// <summary>
        /// Here the parameter type is given at runtime; the generic overload below fixes it as
        /// TParameter instead.
        /// </summary>
        IReadOnlyList<IDataDbCommandParameterAccessor> GetCommandParameterAccessors(IDataDbOperator dbOperator,
            Type typeOfConnection, Type typeOfParameter, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector);

        IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> GetCommandParameterAccessors<TParameter>(
            IDataDbOperator dbOperator, Type typeOfConnection, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector)
            where TParameter : class;

        /// <summary>
        /// Has the same shape as the parameter accessors, but is keyed by the result type.
        /// </summary>
        IReadOnlyList<IDataDbCommandResultAccessor> GetCommandResultAccessors(IDataDbOperator dbOperator,
            Type typeOfConnection, Type typeOfResult, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector);

        IDataMemberAccessorList<IDataDbCommandResultAccessor<TResult>> GetCommandResultAccessors<TResult>(
            IDataDbOperator dbOperator, Type typeOfConnection, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector)
            where TResult : class;

        IReadOnlyList<IDataDbBatchInsertEntityAccessor> GetBatchInsertEntityAccessors(IDataDbOperator dbOperator,
            Type typeOfConnection, Type typeOfEntity, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector);

        IDataMemberAccessorList<IDataDbBatchInsertEntityAccessor<TEntity>> GetBatchInsertEntityAccessors<TEntity>(
            IDataDbOperator dbOperator, Type typeOfConnection, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector)
            where TEntity : class;

        /// <summary>
        /// Unlike the other accessor methods, update takes two selectors: keyMemberSelector and
        /// dataMemberSelector.
        /// </summary>
        IReadOnlyList<IDataDbBatchUpdateEntityAccessor> GetBatchUpdateEntityAccessors(IDataDbOperator dbOperator,
            Type typeOfConnection, Type typeOfEntity, procDataMemberMappingResolver mappingResolver,
            LambdaExpression keyMemberSelector, LambdaExpression dataMemberSelector);

        /// <summary>
        /// Generic counterpart that takes the same two selectors and returns accessors typed to
        /// TEntity.
        /// </summary>
        IDataMemberAccessorList<IDataDbBatchUpdateEntityAccessor<TEntity>> GetBatchUpdateEntityAccessors<TEntity>(
            IDataDbOperator dbOperator, Type typeOfConnection, procDataMemberMappingResolver mappingResolver,
            LambdaExpression keyMemberSelector, LambdaExpression dataMemberSelector)
            where TEntity : class;

        IReadOnlyList<IDataDbBatchDeleteEntityAccessor> GetBatchDeleteEntityAccessors(IDataDbOperator dbOperator,
            Type typeOfConnection, Type typeOfEntity, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector);

        IDataMemberAccessorList<IDataDbBatchDeleteEntityAccessor<TEntity>> GetBatchDeleteEntityAccessors<TEntity>(
            IDataDbOperator dbOperator, Type typeOfConnection, procDataMemberMappingResolver mappingResolver,
            LambdaExpression memberSelector)
            where TEntity : class;
    }
}
