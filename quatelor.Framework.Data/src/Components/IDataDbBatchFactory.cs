/*
 * Starts a fluent batch. CreateBatch takes an IDataDbBatchFactoryAdapter plus table name, batch
 * size, connection type, timeout, tri-state transaction choice, isolation level and three resolver
 * delegates. It returns an operator selector.
 */
namespace quatelor.Framework.Components;
using System.Data;

using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

[CLSCompliant(true)]
public interface IDataDbBatchFactory
{
  IDataDbBatchOperatorSelector CreateBatch(IDataDbBatchFactoryAdapter factoryAdapter, string tableName, int? batchSize, Type typeOfConnection, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbTableResolver tableResolver, procDataBatchCustomOptionsResolver customOptionsResolver, procDataMemberMappingResolver mappingResolver);
}
