using System.Data;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbParameterlessSingleResultCommand" path="/remarks"/>
///
/// When preparing the command, the <see cref="Type"/> of the <see cref="TResult">class type of the expected result</see> must be provided.
/// </remarks>
/// <typeparam name="TResult">The <see cref="Type"/> of the <see langword="class"/> type providing the result signature.</typeparam>
[CLSCompliant(true)]
public interface IDataDbParameterlessSingleResultCommand<TResult> : IDataDbParameterlessSingleResultCommand, IDataDbSingleResultCommand<TResult> where TResult : class
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterlessSingleResultCommand<TResult> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterlessSingleResultCommand<TResult> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterlessSingleResultCommand<TResult> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterlessSingleResultCommand<TResult> Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <returns>The result, or <see langword="null"/> when no result was received.</returns>
	public TResult? Execute(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	public Task<TResult?> ExecuteAsync(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <returns>The result, or <see langword="null"/> when no result was received.</returns>
	public TResult? Execute(IDbTransaction transaction, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	public Task<TResult?> ExecuteAsync(IDbTransaction transaction, CancellationToken cancellationToken = default);
}
