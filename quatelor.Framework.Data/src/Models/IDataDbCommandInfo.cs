using System.CodeDom.Compiler;
using System.Data;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides interoperability with <see cref="ICoreConverter"/> instances and their expectation on <see cref="DataRow"/> contract.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommandInfo
{
	/// <summary>
	/// Gets the command text executed on the database.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the command text.
	/// </value>
	public string CommandText { get; }

	/// <summary>
	/// Gets the type of the command text.
	/// </summary>
	/// <value>
	/// A <see cref="CommandType"/> value, or <see langword="null"/> when not set.
	/// </value>
	public CommandType? CommandType { get; }
}
