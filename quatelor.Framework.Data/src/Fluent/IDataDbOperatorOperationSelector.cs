/*
 * Declares the operations run on a connection or transaction chosen through
 * IDataDbOperatorInitiator.On: listing databases and their files, creating, deleting, attaching
 * and detaching databases, switching them online or offline, and closing connections. Create and
 * attach take configuration delegates that fill option objects; delete, detach and offline take
 * the NCObject parameter and a closeAllConnections value of eCoreTriState.
 */
using System.Collections.Generic;
using System.Threading;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the operation selector for the database operator.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbOperatorOperationSelector
    {
        IEnumerable<IDataDbInstanceInfo> GetDatabases(CancellationToken cancellationToken = default);

        void CreateDatabase(string databaseName, procDataDbOperatorDatabaseConstructor configure,
            CancellationToken cancellationToken = default);

        void DeleteDatabase(string databaseName, CancellationToken cancellationToken = default,
            NCObject parameter = default, eCoreTriState closeAllConnections = default);

        IEnumerable<IDataDbInstanceFileInfo> GetDatabaseFiles(string databaseName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns an int; databaseName defaults to null.
        /// </summary>
        int CloseAllConnections(string databaseName = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// A separate overload, so that a CancellationToken can be passed alone without naming
        /// databaseName, since a token in first position would otherwise bind to the string
        /// parameter.
        /// </summary>
        int CloseAllConnections(CancellationToken cancellationToken);

        void SetDatabaseOnline(string databaseName, CancellationToken cancellationToken = default);

        void SetDatabaseOffline(string databaseName, CancellationToken cancellationToken = default,
            NCObject parameter = default, eCoreTriState closeAllConnections = default);

        void AttachDatabase(string databaseName, procDataDbOperatorDatabaseAttach configure,
            CancellationToken cancellationToken = default);

        void DetachDatabase(string databaseName, CancellationToken cancellationToken = default,
            NCObject parameter = default, eCoreTriState closeAllConnections = default);
    }
}
