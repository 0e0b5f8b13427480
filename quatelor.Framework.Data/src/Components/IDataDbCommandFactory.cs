/*
 * Starts a fluent command. CreateCommand takes an IDataDbCommandFactoryAdapter, connection type,
 * command text and type, timeout, tri-state transaction choice, isolation level and a command
 * resolver. It returns a parameter selector.
 */
namespace quatelor.Framework.Components;
using System.Data;

using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

[CLSCompliant(true)]
public interface IDataDbCommandFactory
{
  IDataDbCommandParameterSelector CreateCommand(IDataDbCommandFactoryAdapter factoryAdapter, Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver);
}
