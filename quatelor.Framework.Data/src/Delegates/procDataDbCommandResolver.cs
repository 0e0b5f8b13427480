using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Resolves the command information for a connection type.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate IDataDbCommandInfo procDataDbCommandResolver(Type typeOfConnection, params Type[] typeOfCommands);
}
