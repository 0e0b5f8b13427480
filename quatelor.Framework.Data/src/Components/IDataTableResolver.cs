using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a resolver for table information.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataTableResolver
    {
        /// <summary>
        /// Resolves one table for the connection type from one or more entity types, given as a
        /// params array.
        /// </summary>
        IDataDbTableInfo ResolveTableInfo(Type typeOfConnection, params Type[] typeOfEntities);
    }
}
