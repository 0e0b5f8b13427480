using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Data.Common;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbParameterlessMultipleResultsCommand" path="/remarks"/>
///
/// When preparing the command, the <see cref="Type"/> of the <see cref="TResult">class type of the expected result</see> must be provided.
///
/// Accessing database entity members is performed in order of definition.
/// </remarks>
/// <typeparam name="TResult">The <see cref="Type"/> of the <see langword="class"/> type providing the result signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterlessMultipleResultsCommand<out TResult> : IDataDbParameterlessMultipleResultsCommand, IDataDbMultipleResultsCommand<TResult> where TResult : class
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterlessMultipleResultsCommand<TResult> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterlessMultipleResultsCommand<TResult> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterlessMultipleResultsCommand<TResult> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterlessMultipleResultsCommand<TResult> Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable{T}"/> of the results.</returns>
	public IEnumerable<TResult> Execute(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the results.</returns>
	public IAsyncEnumerable<TResult> ExecuteAsync(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable{T}"/> of the results.</returns>
	public IEnumerable<TResult> Execute(IDbTransaction transaction, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the results.</returns>
	public IAsyncEnumerable<TResult> ExecuteAsync(IDbTransaction transaction, CancellationToken cancellationToken = default);
}
