using System.Data;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the initiator of the database operator.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbOperatorInitiator
    {
        /// <summary>
        /// Runs the operations on an open connection.
        /// </summary>
        IDataDbOperatorOperationSelector On(IDbConnection connection);

        /// <summary>
        /// Runs the operations inside an existing transaction.
        /// </summary>
        IDataDbOperatorOperationSelector On(IDbTransaction transaction);
    }
}
