/*
 * Creates an IDataDbCommandExecutor from a supplied IDataDbBaseExecutor.
 */
namespace quatelor.Framework.Components;

[CLSCompliant(true)]
public interface IDataDbCommandExecutorFactory
{
  IDataDbCommandExecutor CreateCommandExecutor(IDataDbBaseExecutor baseExecutor);
}
