/*
 * Declares how batch insert, update and delete objects are built from runtime Type values rather
 * than generic arguments. Each factory method takes the entity class type, an optional entity
 * interface type and the same table, batch size, connection type, timeout, transaction, isolation
 * and resolver settings that IDataDbBatchFactory.CreateBatch receives.
 */
namespace quatelor.Framework.Components;
using System.Linq.Expressions;
using System.Data;

using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

[CLSCompliant(true)]
public interface IDataDbBatchFactoryAdapter
{
  /// <summary>
  /// memberSelector is an untyped, nullable LambdaExpression because the entity type is only known
  /// as a Type here. Null is allowed by the signature.
  /// </summary>
  IDataDbBatchInsert CreateBatchInsert(Type typeOfEntityClass, Type? typeOfEntityInterface, string tableName, int? batchSize, Type typeOfConnection, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbTableResolver tableResolver, procDataBatchCustomOptionsResolver customOptionsResolver, procDataMemberMappingResolver mappingResolver, LambdaExpression? memberSelector);
  /// <summary>
  /// Update is the only operation that takes two selectors: one for key members and one for data
  /// members. Insert and delete each take a single memberSelector.
  /// </summary>
  IDataDbBatchUpdate CreateBatchUpdate(Type typeOfEntityClass, Type? typeOfEntityInterface, string tableName, int? batchSize, Type typeOfConnection, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbTableResolver tableResolver, procDataBatchCustomOptionsResolver customOptionsResolver, procDataMemberMappingResolver mappingResolver, LambdaExpression? keyMemberSelector, LambdaExpression? dataMemberSelector);
  /// <summary>
  /// Delete takes the same arguments as insert. Only the returned object type differs.
  /// </summary>
  IDataDbBatchDelete CreateBatchDelete(Type typeOfEntityClass, Type? typeOfEntityInterface, string tableName, int? batchSize, Type typeOfConnection, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbTableResolver tableResolver, procDataBatchCustomOptionsResolver customOptionsResolver, procDataMemberMappingResolver mappingResolver, LambdaExpression? memberSelector);
}
