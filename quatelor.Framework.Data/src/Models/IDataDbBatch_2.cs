using System.CodeDom.Compiler;
using System.Data;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <remarks>
/// <inheritdoc cref="IDataDbBatch" path="/remarks"/>
///
/// When preparing the batch operation, the <see cref="Type"/> of the <see cref="TEntity">entity class type</see> used to define the signature of
/// <see cref="IDataDbBatch{TBatchInterface,TEntity}.Execute">batch statements</see> must be provided.
///
/// Accessing database entity members is performed in order of definition.
/// </remarks>
/// <typeparam name="TBatchInterface">The <see cref="Type"/> of the inherited <see cref="IDataDbBatch{TBatchInterface,TEntity}"/> type beeing a <see langword="class"/>.</typeparam>
/// <typeparam name="TEntity">The <see cref="Type"/> of the entity <see langword="class"/> type providing the signature.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatch<out TBatchInterface, in TEntity> : IDataDbBatch, IDataDbBatchExecuteMethods<int, TEntity> where TBatchInterface : class, IDataDbBatch<TBatchInterface, TEntity>
																												   where TEntity : class
{
	/// <summary>
	/// Gets the batch execution methods returning the affected row count as <see langword="long"/>.
	/// </summary>
	/// <value>
	/// A <see cref="IDataDbBatchExecuteMethods{T1,T2}"/> instance.
	/// </value>
	public new IDataDbBatchExecuteMethods<long, TEntity> LargeBatch { get; }

	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbConnection)"/>
	public new TBatchInterface Prepare(IDbConnection connection);

	/// <inheritdoc cref="IDataDbBatch.Prepare(IDbTransaction)"/>
	public new TBatchInterface Prepare(IDbTransaction transaction);

	/// <inheritdoc cref="IDataDbBatch.Prepare(Type)"/>
	public new TBatchInterface Prepare(Type typeOfConnection);

	/// <inheritdoc cref="IDataDbBatch.Prepare{TConnection}()"/>
	public new TBatchInterface Prepare<TConnection>() where TConnection : class, IDbConnection;
}
