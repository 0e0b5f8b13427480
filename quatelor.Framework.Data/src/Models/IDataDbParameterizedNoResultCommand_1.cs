using System.CodeDom.Compiler;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;

// ReSharper disable ArrangeStaticMemberQualifier
namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbParameterizedNoResultCommand" path="/remarks"/>
///
/// When preparing the command, the <see cref="Type"/> of the <see cref="TParameter">class type of the expected parameter</see> must be provided.
///
/// Accessing database entity members is performed in order of definition.
/// </remarks>
/// <typeparam name="TParameter">The <see cref="Type"/> of the <see langword="class"/> type providing the <see cref="IDataDbCommand.CommandText">command text</see> signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedNoResultCommand<in TParameter> : IDataDbParameterizedNoResultCommand, IDataDbParameterizedCommand<TParameter> where TParameter : class
{
	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbConnection)"/>
	public new IDataDbParameterizedNoResultCommand<TParameter> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbCommand.Prepare(IDbTransaction)"/>
	public new IDataDbParameterizedNoResultCommand<TParameter> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbCommand.Prepare(Type)"/>
	public new IDataDbParameterizedNoResultCommand<TParameter> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbCommand.Prepare{TConnection}()"/>
	public new IDataDbParameterizedNoResultCommand<TParameter> Prepare<TConnection>() where TConnection : class, IDbConnection;

	/// <summary>
	/// Executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	public void Execute(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command on the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to execute the command on.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task"/> representing the execution.</returns>
	public Task ExecuteAsync(IDbConnection connection, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	public void Execute(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously executes the command within the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to execute the command within.</param>
	/// <param name="parameter">The instance providing the command parameters.</param>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task"/> representing the execution.</returns>
	public Task ExecuteAsync(IDbTransaction transaction, TParameter parameter, CancellationToken cancellationToken = default);
}
