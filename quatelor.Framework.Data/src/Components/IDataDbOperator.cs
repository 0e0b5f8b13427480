namespace quatelor.Framework.Components;

using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

/// <summary>
/// Runs commands, batches and database operations on the connection types it supports.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbOperator : IDataDbOperatorInitiator, IDataDbCommandFactoryInitiator, IDataDbBatchFactoryInitiator, IDataDbBaseExecutorProperty,
                                   IDataDbCommandExecutorProperty, IDataDbBatchExecutorProperty, IDataGetSupportedConnectionTypesMethods
{
}
