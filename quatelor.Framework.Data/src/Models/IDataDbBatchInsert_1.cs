using System.CodeDom.Compiler;
using System.Data;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbBatchInsert" path="/remarks"/>
///
/// When preparing the batch operation, the <see cref="Type"/> of the <see cref="TEntity">entity class type</see> used to define the signature of <see cref="IDataDbBatchInsert{TEntity}.Execute">insert statements</see>
/// must be provided.
///
/// Accessing database entity members is performed in order of definition.
/// </remarks>
/// <typeparam name="TEntity">The <see cref="System.Type">type</see> of the class type providing the signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatchInsert<in TEntity> : IDataDbBatchInsert, IDataDbBatch<IDataDbBatchInsert<TEntity>, TEntity> where TEntity : class
{
	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbConnection)"/>
	public new IDataDbBatchInsert<TEntity> Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbTransaction)"/>
	public new IDataDbBatchInsert<TEntity> Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbBatch.Prepare(Type)"/>
	public new IDataDbBatchInsert<TEntity> Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbBatch.Prepare{TConnection}()"/>
	public new IDataDbBatchInsert<TEntity> Prepare<TConnection>() where TConnection : class, IDbConnection;
}
