using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Data.Common;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbParameterizedSingleResultCommand" path="/remarks"/>
///
/// When preparing the command, the <see cref="Type"/> of the <see cref="TParameter">class type of the expected parameter</see> and the <see cref="Type"/> of the <see cref="TResult">class type of the expected result</see>
/// must be provided.
///
/// Accessing database entity members is performed in order of definition.
///
/// Note that some database providers (like <strong>MySQL</strong>) will not support stored procedures that return single results by returning multiple results, thus setting <see cref="IDataDbSingleResultCommand.EnforceResult"/> to <c>true</c> might prevent the query from executing.
/// </remarks>
/// <typeparam name="TParameter">The <see cref="Type"/> of the <see langword="class"/> type providing the <see cref="IDataDbCommand.CommandText">command text</see> signature.</typeparam>
/// <typeparam name="TResult">The <see cref="Type"/> of the <see langword="class"/> type providing the result signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedSingleResultCommand<in TParameter, TResult> : IDataDbParameterizedSingleResultCommand, IDataDbParameterizedCommand<TParameter>, IDataDbSingleResultCommand<TResult>
				   where TParameter : class
				   where TResult : class
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterizedSingleResultCommand<TParameter, TResult> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterizedSingleResultCommand<TParameter, TResult> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterizedSingleResultCommand<TParameter, TResult> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterizedSingleResultCommand<TParameter, TResult> Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>The result, or <see langword="null"/> when no result was received.</returns>
	public TResult? Execute(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task{TResult}"/> that will return the result, or <see langword="null"/> when no result was received.</returns>
	public Task<TResult?> ExecuteAsync(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>The result, or <see langword="null"/> when no result was received.</returns>
	public TResult? Execute(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task{TResult}"/> that will return the result, or <see langword="null"/> when no result was received.</returns>
	public Task<TResult?> ExecuteAsync(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);
}
