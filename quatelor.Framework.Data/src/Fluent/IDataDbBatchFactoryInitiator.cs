/*
 * Declares the entry point of the fluent batch chain: CreateBatch gathers the table name, batch
 * size, connection type, timeout, transaction and isolation settings and optional resolvers, and
 * returns the selector for insert, update or delete.
 */
using System;
using System.Data;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the initiator to create batches.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbBatchFactoryInitiator
    {
        /// <summary>
        /// Every argument is optional; for the nullable ones, such as batchSize, commandTimeout and
        /// isolationLevel, default means null.
        /// </summary>
        IDataDbBatchOperatorSelector CreateBatch(
            string tableName = default,
            int? batchSize = default,
            NCObject parameter = default,
            Type typeOfConnection = default,
            TimeSpan? commandTimeout = default,
            eCoreTriState useTransaction = default,
            IsolationLevel? isolationLevel = default,
            procDataDbTableResolver tableResolver = default,
            procDataBatchCustomOptionsResolver customOptionsResolver = default,
            procDataMemberMappingResolver mappingResolver = default);
    }
}
