using System;
using System.Data;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the selector of the connection type for result readers.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolverConnectionTypeSelector
    {
        /// <summary>
        /// Switches to another connection type given at runtime.
        /// </summary>
        IDataResultReaderResolverConnectionOptions On(Type typeOfConnection);

        /// <summary>
        /// Typed form; the type must implement IDbConnection.
        /// </summary>
        IDataResultReaderResolverConnectionOptions<TConnection> On<TConnection>()
            where TConnection : class, IDbConnection;
    }
}
