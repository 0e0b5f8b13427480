/*
 * Declares the entry point of the fluent command chain: CreateCommand takes the command text and
 * type, connection type, timeout, transaction and isolation settings and an optional command
 * resolver, and returns the parameter selector.
 */
using System;
using System.Data;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the initiator to create commands.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbCommandFactoryInitiator
    {
        IDataDbCommandParameterSelector CreateCommand(
            string commandText = default,
            CommandType? commandType = default,
            NCObject parameter = default,
            Type typeOfConnection = default,
            TimeSpan? commandTimeout = default,
            eCoreTriState useTransaction = default,
            IsolationLevel? isolationLevel = default,
            procDataDbCommandResolver commandResolver = default);
    }
}
