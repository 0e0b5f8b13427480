using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Resolves the table information for a connection type.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate IDataDbTableInfo procDataDbTableResolver(Type typeOfConnection, params Type[] typeOfEntities);
}
