namespace quatelor.Framework.Models;

/// <summary>
/// Accesses one entity member that a batch delete matches on.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbBatchDeleteEntityAccessor : IDataDbBatchEntityAccessor
{
}

/// <summary>
/// Accesses one member of <typeparamref name="TInstance"/> that a batch delete matches on.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbBatchDeleteEntityAccessor<in TInstance> : IDataDbBatchDeleteEntityAccessor, IDataDbBatchEntityAccessor<TInstance> where TInstance : class
{
}
