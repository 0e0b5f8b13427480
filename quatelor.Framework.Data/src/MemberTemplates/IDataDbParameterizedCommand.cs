using System.CodeDom.Compiler;
using System.Reflection;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a database command that receives a parameter object.
/// </summary>
/// <remarks>
/// Depending on the use case and type of database connection, execution must happen in either synchronous or asynchronous manner.
///
/// Commands only act as contract and do not execute anything. Their sole purpose is to provide necessary execution information.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbParameterizedCommand : IDataDbCommand
{
	/// <summary>
	/// Gets the type of the parameter received by the command.
	/// </summary>
	/// <value>
	/// A <see cref="Type"/> giving the parameter type.
	/// </value>
	public Type TypeOfParameter { get; }

	/// <summary>
	/// Gets the reflection object of the parameter received by the command.
	/// </summary>
	/// <value>
	/// A <see cref="TypeInfo"/> giving reflection information to the parameter type instance.
	/// </value>
	public TypeInfo TypeInfoOfParameter { get; }
}
