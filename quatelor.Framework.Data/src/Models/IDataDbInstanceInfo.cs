using System.CodeDom.Compiler;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database instance.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbInstanceInfo
{
	/// <summary>
	/// Gets the database name.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the name of the database.
	/// </value>
	public string DatabaseName { get; }

	/// <summary>
	/// Gets a value indicating whether the database is online for access.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the database is online, otherwise <see langword="false"/>.
	/// </value>
	public bool IsOnline { get; }

	/// <summary>
	/// Gets a value indicating whether the database is offline for access.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the database is offline, otherwise <see langword="false"/>.
	/// </value>
	public bool IsOffline { get; }

	/// <summary>
	/// Gets the database access state as <see langword="string"/>.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the database access state.
	/// </value>
	public string State { get; }
}
