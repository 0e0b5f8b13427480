using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that receives no parameters and responds with multiple results.
/// </summary>
/// <remarks>
/// Depending on the use case and type of database connection, execution must happen in either synchronous or asynchronous manner.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterlessMultipleResultsCommand : IDataDbParameterlessCommand, IDataDbMultipleResultsCommand
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterlessMultipleResultsCommand Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterlessMultipleResultsCommand Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterlessMultipleResultsCommand Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterlessMultipleResultsCommand Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable"/> of the result objects.</returns>
	public IEnumerable ExecuteObject(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the result objects.</returns>
	public IAsyncEnumerable<object> ExecuteObjectAsync(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable"/> of the result objects.</returns>
	public IEnumerable ExecuteObject(IDbTransaction transaction, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the result objects.</returns>
	public IAsyncEnumerable<object> ExecuteObjectAsync(IDbTransaction transaction, CancellationToken cancellationToken = default);
}
