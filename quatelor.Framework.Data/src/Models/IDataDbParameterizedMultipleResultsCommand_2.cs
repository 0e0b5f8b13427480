using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbParameterizedMultipleResultsCommand" path="/remarks"/>
///
/// When preparing the command, the <see cref="Type"/> of the <see cref="TParameter">class type of the expected parameter</see> and the <see cref="Type"/> of the <see cref="TResult">class type of the expected result</see>
/// must be provided.
///
/// Accessing database entity members is performed in order of definition.
/// </remarks>
/// <typeparam name="TParameter">The <see cref="Type"/> of the <see langword="class"/> type providing the <see cref="IDataDbCommand.CommandText">command text</see> signature.</typeparam>
/// <typeparam name="TResult">The <see cref="Type"/> of the <see langword="class"/> type providing the result signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedMultipleResultsCommand<in TParameter, out TResult> : IDataDbParameterizedMultipleResultsCommand, IDataDbParameterizedCommand<TParameter>, IDataDbMultipleResultsCommand<TResult>
																						 where TParameter : class
																						 where TResult : class
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterizedMultipleResultsCommand<TParameter, TResult> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterizedMultipleResultsCommand<TParameter, TResult> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterizedMultipleResultsCommand<TParameter, TResult> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterizedMultipleResultsCommand<TParameter, TResult> Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable{T}"/> of the results.</returns>
	public IEnumerable<TResult> Execute(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the results.</returns>
	public IAsyncEnumerable<TResult> ExecuteAsync(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable{T}"/> of the results.</returns>
	public IEnumerable<TResult> Execute(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the results.</returns>
	public IAsyncEnumerable<TResult> ExecuteAsync(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);
}
