/*
 * Declares the contract for running one command text on an IDbConnection within an IDbTransaction,
 * either synchronously or asynchronously. The overloads vary in two ways. First, whether a
 * TParameter object supplies parameters through an IDataDbCommandParameterAccessor list. Second,
 * whether results are returned: either mapped through an IDataDbCommandResultAccessor list and an
 * ICoreInstanceFactory<TResult>, or produced by a procDataResultReader delegate. Parameter naming
 * and value converters are offered by the same executor.
 */
namespace quatelor.Framework.Components;
using System.Data;
using System.Text;

using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;

[CLSCompliant(true)]
public interface IDataDbCommandExecutor
{
  /// <summary>
  /// Builds a parameter name from the field name and member name. Unlike the batch executor, there
  /// is no column-name counterpart here.
  /// </summary>
  string FormatCommandParameterName(string fieldName, string memberName);
  /// <summary>
  /// The untyped converter takes the member type as a Type. The generic overload below fixes it as
  /// TMemberValue.
  /// </summary>
  IDataMemberValueConverter GetCommandValueConverter(Type typeOfMemberValue, Type sqlType, string serializerFormat, Encoding encoding);
  IDataMemberValueConverter<TMemberValue> GetCommandValueConverter<TMemberValue>(Type sqlType, string serializerFormat, Encoding encoding);

  /// <summary>
  /// The simplest form: no parameter object and no results. It returns void, or a Task when called
  /// asynchronously.
  /// </summary>
  void ExecuteCommand(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CancellationToken cancellationToken);
  Task ExecuteCommandAsync(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CancellationToken cancellationToken);
  /// <summary>
  /// TParameter must be a class, and the accessor list is typed to the same TParameter. A parameter
  /// object therefore cannot be paired with accessors built for another type.
  /// </summary>
  void ExecuteCommand<TParameter>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, CancellationToken cancellationToken)
    where TParameter : class;
  Task ExecuteCommandAsync<TParameter>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, CancellationToken cancellationToken)
    where TParameter : class;

  /// <summary>
  /// Every result-returning form also takes a nullable CommandBehavior, which the no-result forms
  /// lack. Accessor-mapped results require TResult to be a class and need a factory that supplies
  /// TResult instances.
  /// </summary>
  IEnumerable<TResult> ExecuteCommand<TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, IDataMemberAccessorList<IDataDbCommandResultAccessor<TResult>> resultAccessors, ICoreInstanceFactory<TResult> resultFactory, CancellationToken cancellationToken)
    where TResult : class;
  /// <summary>
  /// The async result forms return IAsyncEnumerable&lt;TResult&gt; rather than a Task. Results are
  /// therefore consumed with await foreach.
  /// </summary>
  IAsyncEnumerable<TResult> ExecuteCommandAsync<TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, IDataMemberAccessorList<IDataDbCommandResultAccessor<TResult>> resultAccessors, ICoreInstanceFactory<TResult> resultFactory, CancellationToken cancellationToken)
    where TResult : class;
  /// <summary>
  /// The reader-delegate forms put no constraint on TResult, so value types such as int are
  /// allowed. Turning rows into TResult is left to procDataResultReader&lt;TResult&gt;.
  /// </summary>
  IEnumerable<TResult> ExecuteCommand<TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, procDataResultReader<TResult> resultReader, CancellationToken cancellationToken);
  IAsyncEnumerable<TResult> ExecuteCommandAsync<TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, procDataResultReader<TResult> resultReader, CancellationToken cancellationToken);
  /// <summary>
  /// Combines a parameter object with accessor-mapped results. TParameter and TResult must both be
  /// classes.
  /// </summary>
  IEnumerable<TResult> ExecuteCommand<TParameter, TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, IDataMemberAccessorList<IDataDbCommandResultAccessor<TResult>> resultAccessors, ICoreInstanceFactory<TResult> resultFactory, CancellationToken cancellationToken)
    where TParameter : class
    where TResult : class;
  IAsyncEnumerable<TResult> ExecuteCommandAsync<TParameter, TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, IDataMemberAccessorList<IDataDbCommandResultAccessor<TResult>> resultAccessors, ICoreInstanceFactory<TResult> resultFactory, CancellationToken cancellationToken)
    where TParameter : class
    where TResult : class;
  /// <summary>
  /// Combines a parameter object with a reader delegate. Only TParameter is constrained to class.
  /// </summary>
  IEnumerable<TResult> ExecuteCommand<TParameter, TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, procDataResultReader<TResult> resultReader, CancellationToken cancellationToken)
    where TParameter : class;
  IAsyncEnumerable<TResult> ExecuteCommandAsync<TParameter, TResult>(IDbConnection connection, IDbTransaction transaction, string commandText, CommandType? commandType, TimeSpan? commandTimeout, CommandBehavior? commandBehavior, TParameter parameter, IDataMemberAccessorList<IDataDbCommandParameterAccessor<TParameter>> parameterAccessors, procDataResultReader<TResult> resultReader, CancellationToken cancellationToken)
    where TParameter : class;
}
