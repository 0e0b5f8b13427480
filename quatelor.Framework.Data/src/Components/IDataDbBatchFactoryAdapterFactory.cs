/*
 * Creates an IDataDbBatchFactoryAdapter from a given IDataDbOperator.
 */
namespace quatelor.Framework.Components;

[CLSCompliant(true)]
public interface IDataDbBatchFactoryAdapterFactory
{
  IDataDbBatchFactoryAdapter CreateBatchFactoryAdapter(IDataDbOperator dbOperator);
}
