/*
 * Creates an IDataDbBatchExecutor from a supplied IDataDbBaseExecutor.
 */
namespace quatelor.Framework.Components;

[CLSCompliant(true)]
public interface IDataDbBatchExecutorFactory
{
  IDataDbBatchExecutor CreateBatchExecutor(IDataDbBaseExecutor baseExecutor);
}
