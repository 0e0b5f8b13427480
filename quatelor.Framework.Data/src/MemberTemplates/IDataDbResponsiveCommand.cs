using System.CodeDom.Compiler;
using System.Data;
using System.Reflection;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a database command that responds with a single or multiple results.
/// </summary>
/// <remarks>
/// Depending on the use case and type of database connection, execution must happen in either synchronous or asynchronous manner.
///
/// Commands only act as contract and do not execute anything. Their sole purpose is to provide necessary execution information.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbResponsiveCommand : IDataDbCommand
{
	/// <summary>
	/// Gets the type of the result returned by the command.
	/// </summary>
	/// <value>
	/// A <see cref="Type"/> giving the result type.
	/// </value>
	public Type TypeOfResult { get; }

	/// <summary>
	/// Gets the reflection object of the result returned by the command.
	/// </summary>
	/// <value>
	/// A <see cref="TypeInfo"/> giving reflection information to the result type instance.
	/// </value>
	public TypeInfo TypeInfoOfResult { get; }

	/// <summary>
	/// Gets the <see cref="CommandBehavior"/>flags used by <see cref="IDbCommand"/> and <see cref="IDataReader"/>.
	/// </summary>
	/// <value>
	/// A <see cref="CommandBehavior"/> value holding the write behavior, or <see langword="null"/> when the command is not wraped by a relational data provider.
	/// </value>
	public CommandBehavior? CommandBehavior { get; }
}
