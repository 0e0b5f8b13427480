using System.CodeDom.Compiler;
using System.Data;
using System.Data.Common;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that handles a single or multiple entities, receives optional parameters and responds with a single or multiple results.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommand : IDataDbOperatorProperty
{
	/// <summary>
	/// Gets a value indicating whether the command has been prepared.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the command is prepared, otherwise <see langword="false"/>.
	/// </value>
	public bool IsPrepared { get; }

	/// <summary>
	/// Gets a value indicating whether the command receives parameters.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the command is parameterized, otherwise <see langword="false"/>.
	/// </value>
	public bool IsParameterized { get; }

	/// <summary>
	/// Gets a value indicating whether the command responds with a single result.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the command returns a single result, otherwise <see langword="false"/>.
	/// </value>
	public bool ReturnsSingleResult { get; }

	/// <summary>
	/// Gets a value indicating whether the command responds with multiple results.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the command returns multiple results, otherwise <see langword="false"/>.
	/// </value>
	public bool ReturnsMultipleResults { get; }

	/// <summary>
	/// Gets the command text executed on the database.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the command text.
	/// </value>
	public string CommandText { get; }

	/// <summary>
	/// Gets the type of the command text.
	/// </summary>
	/// <value>
	/// A <see cref="CommandType"/> value, or <see langword="null"/> when not set.
	/// </value>
	public CommandType? CommandType { get; }

	/// <summary>
	/// Gets the timeout of the command execution.
	/// </summary>
	/// <value>
	/// A <see cref="TimeSpan"/> value holding the command timeout, or <see langword="null"/> when not set.
	/// </value>
	public TimeSpan? CommandTimeout { get; }

	/// <summary>
	/// Gets a value indicating whether the command is executed within a transaction.
	/// </summary>
	/// <value>
	/// A <see cref="eCoreTriState"/> value holding the transaction usage.
	/// </value>
	public eCoreTriState UseTransaction { get; }

	/// <summary>
	/// Gets the isolation level of the transaction used by the command.
	/// </summary>
	/// <value>
	/// A <see cref="IsolationLevel"/> value, or <see langword="null"/> when not set.
	/// </value>
	public IsolationLevel? IsolationLevel { get; }

	/// <summary>
	/// Prepares the command for the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to prepare the command for.</param>
	/// <returns>The prepared command.</returns>
	public IDataDbCommand Prepare(IDbConnection connection);

	/// <summary>
	/// Prepares the command for the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to prepare the command for.</param>
	/// <returns>The prepared command.</returns>
	public IDataDbCommand Prepare(IDbTransaction transaction);

	/// <summary>
	/// Prepares the command for the given database connection type.
	/// </summary>
	/// <param name="typeOfConnection">The <see cref="Type"/> of the database connection.</param>
	/// <returns>The prepared command.</returns>
	public IDataDbCommand Prepare(Type typeOfConnection);

	/// <summary>
	/// Prepares the command for the database connection type <typeparamref name="TConnection"/>.
	/// </summary>
	/// <typeparam name="TConnection">The <see cref="Type"/> of the database connection.</typeparam>
	/// <returns>The prepared command.</returns>
	public IDataDbCommand Prepare<TConnection>() where TConnection : class, IDbConnection;
}
