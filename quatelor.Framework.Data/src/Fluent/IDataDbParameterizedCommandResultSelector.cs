/*
 * Declares the result step after a parameter has been bound, as an untyped interface and as one
 * generic in TParameter. Both offer NoResult, SingleResult and MultipleResults, which return
 * parameterized command objects with the same overload shapes as the parameterless result selector
 * but without a procDataMemberMappingResolver argument. The generic interface carries TParameter
 * into each returned command type, so a command built from UseParameter<TParameter> stays typed to
 * its parameter.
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
    /// Represents the selector of the result of a parameterized command.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbParameterizedCommandResultSelector
    {
        /// <summary>
        /// The untyped selector offers only runtime-Type overloads; it has no generic
        /// SingleResult&lt;TResult&gt;.
        /// </summary>
        IDataDbParameterizedNoResultCommand NoResult();

        /// <summary>
        /// enforceResult defaults to true here, as in the parameterless selector.
        /// </summary>
        IDataDbParameterizedSingleResultCommand SingleResult(
            Type typeOfResult,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        /// <summary>
        /// A class and interface pair with no bindToIOCType argument.
        /// </summary>
        IDataDbParameterizedSingleResultCommand SingleResult(
            Type typeOfResultClass,
            Type typeOfResultInterface,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        /// <summary>
        /// Takes no enforceResult argument for multiple results.
        /// </summary>
        IDataDbParameterizedMultipleResultsCommand MultipleResults(
            Type typeOfResult,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default);

        IDataDbParameterizedMultipleResultsCommand MultipleResults(
            Type typeOfResultClass,
            Type typeOfResultInterface,
            LambdaExpression memberSelector = default,
            NCObject parameter = default,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default);
    }

    /// <summary>
    /// Represents the selector of the result of a parameterized command.
    /// </summary>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    [System.CLSCompliant(true)]
    public interface IDataDbParameterizedCommandResultSelector<in TParameter>
        where TParameter : class
    {
        /// <summary>
        /// TParameter is contravariant (in), so a selector for a base parameter type can be used
        /// where one for a derived type is expected.
        /// </summary>
        IDataDbParameterizedNoResultCommand<TParameter> NoResult();

        /// <summary>
        /// Returns a command typed by both TParameter and TResult.
        /// </summary>
        IDataDbParameterizedSingleResultCommand<TParameter, TResult> SingleResult<TResult>(
            Expression<Func<TResult, object>> memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResult : class;

        /// <summary>
        /// TResultClass appears only in the selector expression and the constraint; the returned
        /// command is typed to TResultInterface.
        /// </summary>
        IDataDbParameterizedSingleResultCommand<TParameter, TResultInterface> SingleResult<TResultClass, TResultInterface>(
            Expression<Func<TResultClass, object>> memberSelector = default,
            NCObject parameter = default,
            bool enforceResult = true,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResultClass : class, TResultInterface
            where TResultInterface : class;

        /// <summary>
        /// Generic multiple-results form, the same as SingleResult&lt;TResult&gt; without
        /// enforceResult.
        /// </summary>
        IDataDbParameterizedMultipleResultsCommand<TParameter, TResult> MultipleResults<TResult>(
            Expression<Func<TResult, object>> memberSelector = default,
            NCObject parameter = default,
            eCoreTriState bindToIOCType = default,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResult : class;

        /// <summary>
        /// Uses the same pairing as SingleResult: the selector is over TResultClass and the command
        /// is typed to TResultInterface.
        /// </summary>
        IDataDbParameterizedMultipleResultsCommand<TParameter, TResultInterface> MultipleResults<TResultClass, TResultInterface>(
            Expression<Func<TResultClass, object>> memberSelector = default,
            NCObject parameter = default,
            CommandBehavior? commandBehavior = default,
            procDataResultResolverConfigurator resultReaderResolver = default)
            where TResultClass : class, TResultInterface
            where TResultInterface : class;
    }
}
