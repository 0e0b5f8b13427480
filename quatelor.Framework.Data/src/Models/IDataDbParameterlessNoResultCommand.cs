using System.CodeDom.Compiler;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;

// ReSharper disable ArrangeStaticMemberQualifier
namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that receives no parameters and responds with no result.
/// </summary>
/// <remarks>
/// When preparing the command, no environmental information is required.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterlessNoResultCommand : IDataDbParameterlessCommand, IDataDbNoResultCommand
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterlessNoResultCommand Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterlessNoResultCommand Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterlessNoResultCommand Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterlessNoResultCommand Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	public void Execute(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task"/> representing the execution.</returns>
	public Task ExecuteAsync(IDbConnection connection, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	public void Execute(IDbTransaction transaction, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task"/> representing the execution.</returns>
	public Task ExecuteAsync(IDbTransaction transaction, CancellationToken cancellationToken = default);
}
