using System.CodeDom.Compiler;
using System.Data;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides a batch <c>INSERT</c> operation on a database entity, being able to insert multiple entities in one single batch operation.
/// </summary>
/// <remarks>
/// The batch operation is limited to affect one single database table only, cascade operations are performed automatically depending on the configuration of your database system.
///
/// Batching allows a substantial performance gain by sending insert commands in multiple row chunks, avoiding more cost intensive SQL query execution. For example is it possible
/// to insert thousands of data records into the same database table in one command execution.
///
/// When preparing the batch operation, <strong>either</strong> a <see cref="IDbConnection">database connection</see> <strong>or</strong> a <see cref="IDbTransaction">database transaction</see> must be
/// provided. When provided connection is already in an open state, an expection will be thrown and the parameterized command must be generated prior use.
///
/// When configuring the batch operation, the <see cref="TableName">table name</see> expected by the batch command must be provided.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatchInsert : IDataDbBatch
{
	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbConnection)"/>
	public new IDataDbBatchInsert Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbTransaction)"/>
	public new IDataDbBatchInsert Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbBatch.Prepare(Type)"/>
	public new IDataDbBatchInsert Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbBatch.Prepare{TConnection}()"/>
	public new IDataDbBatchInsert Prepare<TConnection>() where TConnection : class, IDbConnection;
}
