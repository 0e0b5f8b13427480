using System.CodeDom.Compiler;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that receives parameters and responds with a single result.
/// </summary>
/// <remarks>
/// Depending on the use case and type of database connection, execution must happen in either synchronous or asynchronous manner.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedSingleResultCommand : IDataDbParameterizedCommand, IDataDbSingleResultCommand
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterizedSingleResultCommand Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterizedSingleResultCommand Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterizedSingleResultCommand Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterizedSingleResultCommand Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>The result object, or <see langword="null"/> when no result was received.</returns>
	public object? ExecuteObject(IDbConnection connection, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task{TResult}"/> that will return the result object, or <see langword="null"/> when no result was received.</returns>
	public Task<object?> ExecuteObjectAsync(IDbConnection connection, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>The result object, or <see langword="null"/> when no result was received.</returns>
	public object? ExecuteObject(IDbTransaction transaction, object parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The object instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task{TResult}"/> that will return the result object, or <see langword="null"/> when no result was received.</returns>
	public Task<object?> ExecuteObjectAsync(IDbTransaction transaction, object parameter, CancellationToken cancellationToken = default);
}
