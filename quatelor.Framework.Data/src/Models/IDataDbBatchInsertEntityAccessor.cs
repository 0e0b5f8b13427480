namespace quatelor.Framework.Models;

/// <summary>
/// Accesses one entity member that a batch insert writes.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbBatchInsertEntityAccessor : IDataDbBatchEntityAccessor
{
}

/// <summary>
/// Accesses one member of <typeparamref name="TInstance"/> that a batch insert writes.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbBatchInsertEntityAccessor<in TInstance> : IDataDbBatchInsertEntityAccessor, IDataDbBatchEntityAccessor<TInstance> where TInstance : class
{
}
