/*
 * Creates an IDataDbCommandFactoryAdapter from a given IDataDbOperator.
 */
namespace quatelor.Framework.Components;

[CLSCompliant(true)]
public interface IDataDbCommandFactoryAdapterFactory
{
  IDataDbCommandFactoryAdapter CreateCommandFactoryAdapter(IDataDbOperator dbOperator);
}
