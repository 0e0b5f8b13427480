using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that receives parameters and responds with multiple results.
/// </summary>
/// <remarks>
/// Depending on the use case and type of database connection, execution must happen in either synchronous or asynchronous manner.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedMultipleResultsCommand : IDataDbParameterizedCommand, IDataDbMultipleResultsCommand
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterizedMultipleResultsCommand Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterizedMultipleResultsCommand Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterizedMultipleResultsCommand Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterizedMultipleResultsCommand Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable"/> of the result objects.</returns>
	public IEnumerable ExecuteObject(IDbConnection connection, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the result objects.</returns>
	public IAsyncEnumerable<object> ExecuteObjectAsync(IDbConnection connection, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IEnumerable"/> of the result objects.</returns>
	public IEnumerable ExecuteObject(IDbTransaction transaction, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>An <see cref="IAsyncEnumerable{T}"/> of the result objects.</returns>
	public IAsyncEnumerable<object> ExecuteObjectAsync(IDbTransaction transaction, object parameter, CancellationToken cancellationToken = default);
}
