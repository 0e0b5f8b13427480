using System.CodeDom.Compiler;
using System.Data;
using System.Data.Common;
using System.Reflection;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database operation that handles multiple entities in a single batch operation.
/// </summary>
/// <remarks>
/// The batch operation is limited to affect one database table.
///
/// Batching allows a substantial performance gain by sending update commands in multiple row chunks, avoiding more cost intensive SQL query execution. For example is it possible to insert
/// thousands of data records into the same database table in one command execution.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatch : IDataDbOperatorProperty, IDataDbBatchExecuteMethods<int>
{
	/// <summary>
	/// Gets the type of the entity handled by the batch operation.
	/// </summary>
	/// <value>
	/// A <see cref="Type"/> giving the entity type.
	/// </value>
	public Type TypeOfEntity { get; }

	/// <summary>
	/// Gets the reflection object of the entity handled by the batch operation.
	/// </summary>
	/// <value>
	/// A <see cref="TypeInfo"/> giving reflection information to the entity type.
	/// </value>
	public TypeInfo TypeInfoOfEntity { get; }

	/// <summary>
	/// Gets a value indicating whether the batch operation has been prepared.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the batch operation is prepared, otherwise <see langword="false"/>.
	/// </value>
	public bool IsPrepared { get; }

	/// <summary>
	/// Gets a value indicating whether the batch operation performs an <c>INSERT</c>.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the batch operation inserts entities, otherwise <see langword="false"/>.
	/// </value>
	public bool IsInsert { get; }

	/// <summary>
	/// Gets a value indicating whether the batch operation performs an <c>UPDATE</c>.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the batch operation updates entities, otherwise <see langword="false"/>.
	/// </value>
	public bool IsUpdate { get; }

	/// <summary>
	/// Gets a value indicating whether the batch operation performs a <c>DELETE</c>.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the batch operation deletes entities, otherwise <see langword="false"/>.
	/// </value>
	public bool IsDelete { get; }

	/// <summary>
	/// Gets the name of the database table affected by the batch operation.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the table name.
	/// </value>
	public string TableName { get; }

	/// <summary>
	/// Gets the number of rows sent in one chunk.
	/// </summary>
	/// <value>
	/// An <see langword="int"/> value holding the batch size, or <see langword="null"/> when not set.
	/// </value>
	public int? BatchSize { get; }

	/// <summary>
	/// Gets the timeout of the batch command execution.
	/// </summary>
	/// <value>
	/// A <see cref="TimeSpan"/> value holding the command timeout, or <see langword="null"/> when not set.
	/// </value>
	public TimeSpan? CommandTimeout { get; }

	/// <summary>
	/// Gets a value indicating whether the batch operation is executed within a transaction.
	/// </summary>
	/// <value>
	/// A <see cref="eCoreTriState"/> value holding the transaction usage.
	/// </value>
	public eCoreTriState UseTransaction { get; }

	/// <summary>
	/// Gets the isolation level of the transaction used by the batch operation.
	/// </summary>
	/// <value>
	/// A <see cref="IsolationLevel"/> value, or <see langword="null"/> when not set.
	/// </value>
	public IsolationLevel? IsolationLevel { get; }

	/// <summary>
	/// Gets the custom options passed to the batch operation.
	/// </summary>
	/// <value>
	/// An <see langword="object"/> holding the custom options, or <see langword="null"/> when not set.
	/// </value>
	public object? CustomOptions { get; }

	/// <summary>
	/// Gets the batch execution methods returning the affected row count as <see langword="long"/>.
	/// </summary>
	/// <value>
	/// A <see cref="IDataDbBatchExecuteMethods{T}"/> instance.
	/// </value>
	public IDataDbBatchExecuteMethods<long> LargeBatch { get; }

	/// <summary>
	/// Prepares the batch operation for the given database connection.
	/// </summary>
	/// <param name="connection">The database connection to prepare the batch operation for.</param>
	/// <returns>The prepared batch operation.</returns>
	public IDataDbBatch Prepare(IDbConnection connection);

	/// <summary>
	/// Prepares the batch operation for the given database transaction.
	/// </summary>
	/// <param name="transaction">The database transaction to prepare the batch operation for.</param>
	/// <returns>The prepared batch operation.</returns>
	public IDataDbBatch Prepare(IDbTransaction transaction);

	/// <summary>
	/// Prepares the batch operation for the given database connection type.
	/// </summary>
	/// <param name="typeOfConnection">The <see cref="Type"/> of the database connection.</param>
	/// <returns>The prepared batch operation.</returns>
	public IDataDbBatch Prepare(Type typeOfConnection);

	/// <summary>
	/// Prepares the batch operation for the database connection type <typeparamref name="TConnection"/>.
	/// </summary>
	/// <typeparam name="TConnection">The <see cref="Type"/> of the database connection.</typeparam>
	/// <returns>The prepared batch operation.</returns>
	public IDataDbBatch Prepare<TConnection>() where TConnection : class, IDbConnection;
}
