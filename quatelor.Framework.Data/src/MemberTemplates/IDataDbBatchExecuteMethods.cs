using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates
{
    /// <summary>
    /// Provides the methods to execute a batch.
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    [System.CLSCompliant(true)]
    public interface IDataDbBatchExecuteMethods<TResult>
        where TResult : struct
    {
        /// <summary>
        /// The entities are untyped, so their type must match the one the batch was built for.
        /// </summary>
        TResult ExecuteObject(IDbConnection connection, IEnumerable entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronous form of the untyped run.
        /// </summary>
        Task<TResult> ExecuteObjectAsync(IDbConnection connection, IEnumerable entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Runs within the caller's transaction.
        /// </summary>
        TResult ExecuteObject(IDbTransaction transaction, IEnumerable entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronous form inside a transaction.
        /// </summary>
        Task<TResult> ExecuteObjectAsync(IDbTransaction transaction, IEnumerable entities,
            CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Provides the methods to execute a batch of typed entities.
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    /// <typeparam name="TEntity">The type of the entity.</typeparam>
    [System.CLSCompliant(true)]
    public interface IDataDbBatchExecuteMethods<TResult, in TEntity> : IDataDbBatchExecuteMethods<TResult>
        where TResult : struct
        where TEntity : class
    {
        /// <summary>
        /// Typed entities; contravariant, so a batch for a base entity type accepts derived
        /// entities.
        /// </summary>
        TResult Execute(IDbConnection connection, IEnumerable<TEntity> entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronous typed form on a connection.
        /// </summary>
        Task<TResult> ExecuteAsync(IDbConnection connection, IEnumerable<TEntity> entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Typed form inside the caller's transaction.
        /// </summary>
        TResult Execute(IDbTransaction transaction, IEnumerable<TEntity> entities,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asynchronous typed form inside a transaction.
        /// </summary>
        Task<TResult> ExecuteAsync(IDbTransaction transaction, IEnumerable<TEntity> entities,
            CancellationToken cancellationToken = default);
    }
}
