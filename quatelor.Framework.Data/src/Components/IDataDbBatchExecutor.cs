/*
 * Declares the contract for running insert, update and delete over a sequence of entities on an
 * IDbConnection within an IDbTransaction. Each operation comes in four forms: synchronous or
 * asynchronous, each returning an int count or, in the Large forms, a long count. Every form takes
 * the same table name, nullable batch size and command timeout, an untyped customOptions object,
 * the entities, an accessor list typed to that operation and entity, and a CancellationToken. The
 * name-formatting and value-converter members sit beside them, so column names, parameter names
 * and converters come from the same executor that runs the batch.
 */
namespace quatelor.Framework.Components;
using System.Data;
using System.Text;

using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;

[CLSCompliant(true)]
public interface IDataDbBatchExecutor
{
  /// <summary>
  /// Takes both the field name and the member name and returns one string. Which of the two the
  /// result is built from is left to the implementation.
  /// </summary>
  string FormatBatchColumnName(string fieldName, string memberName);
  /// <summary>
  /// Parameter names are built from the same pair of names as column names. Both members must be
  /// kept consistent wherever one is used to refer to the other.
  /// </summary>
  string FormatBatchParameterName(string fieldName, string memberName);
  /// <summary>
  /// The non-generic form receives the member's type as a Type argument and returns the untyped
  /// converter interface. Use it when the member type is only known at run time.
  /// </summary>
  IDataMemberValueConverter GetBatchEntityValueConverter(Type typeOfMemberValue, Type sqlType, string serializerFormat, Encoding encoding);
  /// <summary>
  /// The generic form fixes the member type as TMemberValue and returns the typed converter. It
  /// takes the same SQL type, serializer format and encoding as the non-generic form.
  /// </summary>
  IDataMemberValueConverter<TMemberValue> GetBatchEntityValueConverter<TMemberValue>(Type sqlType, string serializerFormat, Encoding encoding);

  /// <summary>
  /// The accessor list is typed to IDataDbBatchInsertEntityAccessor&lt;TEntity&gt;, so an insert
  /// cannot be given update or delete accessors. TEntity must be a reference type. The signature
  /// allows null for batchSize and commandTimeout.
  /// </summary>
  int ExecuteBatchInsert<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                  IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchInsertEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  /// <summary>
  /// The async form returns Task&lt;int&gt; and takes the same arguments as the synchronous form,
  /// including the CancellationToken.
  /// </summary>
  Task<int> ExecuteBatchInsertAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                             IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchInsertEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  /// <summary>
  /// The Large forms differ only in returning long. A long holds counts above int.MaxValue
  /// (2,147,483,647), which the int forms cannot.
  /// </summary>
  long ExecuteLargeBatchInsert<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                        IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchInsertEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  Task<long> ExecuteLargeBatchInsertAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                                   IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchInsertEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;

  /// <summary>
  /// Update mirrors insert argument for argument. Only the accessor list changes, to
  /// IDataDbBatchUpdateEntityAccessor&lt;TEntity&gt;.
  /// </summary>
  int ExecuteBatchUpdate<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                  IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchUpdateEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  Task<int> ExecuteBatchUpdateAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                             IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchUpdateEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  long ExecuteLargeBatchUpdate<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                        IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchUpdateEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  Task<long> ExecuteLargeBatchUpdateAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                                   IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchUpdateEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;

  /// <summary>
  /// Delete mirrors insert argument for argument. Only the accessor list changes, to
  /// IDataDbBatchDeleteEntityAccessor&lt;TEntity&gt;.
  /// </summary>
  int ExecuteBatchDelete<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                  IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchDeleteEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  Task<int> ExecuteBatchDeleteAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                             IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchDeleteEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  long ExecuteLargeBatchDelete<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                        IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchDeleteEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
  Task<long> ExecuteLargeBatchDeleteAsync<TEntity>(IDbConnection connection, IDbTransaction transaction, string tableName, int? batchSize, TimeSpan? commandTimeout, object customOptions,
                                                   IEnumerable<TEntity> entities, IDataMemberAccessorList<IDataDbBatchDeleteEntityAccessor<TEntity>> entityAccessors, CancellationToken cancellationToken)
    where TEntity : class;
}
