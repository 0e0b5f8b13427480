/*
 * Declares the result step of a command without parameters: NoResult, SingleResult or
 * MultipleResults, each returning a parameterless command object. SingleResult and MultipleResults
 * each come in four overloads: generic TResult, a generic class and interface pair, a runtime
 * Type, and a runtime class and interface Type pair. Besides the member selector, they take a
 * CommandBehavior, a procDataMemberMappingResolver and a procDataResultResolverConfigurator, which
 * receives IDataResultReaderResolverOptions to configure result readers.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the selector of the command result.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbCommandResultSelector
    {
        /// <summary>
        /// Unlike the other members, NoResult takes no arguments; it returns
        /// IDataDbParameterlessNoResultCommand.
        /// </summary>
        IDataDbParameterlessNoResultCommand NoResult();

        /// <summary>
        /// enforceResult defaults to true in every SingleResult overload and is absent from
        /// MultipleResults; commandBehavior is nullable, so its default is null.
        /// </summary>
        IDataDbParameterlessSingleResultCommand<TResult> SingleResult<TResult>(
            Expression<Func<TResult, object>> memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResult : class;

        /// <summary>
        /// The class and interface pair drops bindToIOCType and types the returned command to
        /// TResultInterface, which TResultClass must implement or derive from.
        /// </summary>
        IDataDbParameterlessSingleResultCommand<TResultInterface> SingleResult<TResultClass, TResultInterface>(
            Expression<Func<TResultClass, object>> memberSelector = default,
            NCObject parameter = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResultClass : class, TResultInterface
            where TResultInterface : class;

        /// <summary>
        /// For a result type known only at runtime; returns the non-generic
        /// IDataDbParameterlessSingleResultCommand.
        /// </summary>
        IDataDbParameterlessSingleResultCommand SingleResult(
            Type typeOfResult,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        IDataDbParameterlessSingleResultCommand SingleResult(
            Type typeOfResultClass,
            Type typeOfResultInterface,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        /// <summary>
        /// Takes the same arguments as the generic SingleResult, except enforceResult.
        /// </summary>
        IDataDbParameterlessMultipleResultsCommand<TResult> MultipleResults<TResult>(
            Expression<Func<TResult, object>> memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResult : class;

        IDataDbParameterlessMultipleResultsCommand<TResultInterface> MultipleResults<TResultClass, TResultInterface>(
            Expression<Func<TResultClass, object>> memberSelector = default,
            NCObject parameter = default,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResultClass : class, TResultInterface
            where TResultInterface : class;

        /// <summary>
        /// Untyped counterpart that returns IDataDbParameterlessMultipleResultsCommand.
        /// </summary>
        IDataDbParameterlessMultipleResultsCommand MultipleResults(
            Type typeOfResult,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        /// <summary>
        /// Runtime class and interface pair; like the generic pair, it takes no bindToIOCType.
        /// </summary>
        IDataDbParameterlessMultipleResultsCommand MultipleResults(
            Type typeOfResultClass,
            Type typeOfResultInterface,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            CommandBehavior? commandBehavior = default,
            procDataMemberMappingResolver mappingResolver = default,
            procDataResultResolverConfigurator resultReaderResolver = default);
    }
}
