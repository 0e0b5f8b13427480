using System.CodeDom.Compiler;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides information about a database instance file.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbInstanceFileInfo
{
	/// <summary>
	/// Gets the internal database file name.
	/// </summary>
	/// <remarks>
	/// Internal name must be unique within the database instance.
	///
	/// Depending on the underlying database, this name might have other <see langword="string"/> restrictions.
	/// </remarks>
	/// <value>
	/// A <see langword="string"/> value containing the internal name of the database file.
	/// </value>
	public string LogicalName { get; }

	/// <summary>
	/// Gets the absolute path to the database file.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the absolute file path to the database file.
	/// </value>
	public string Path { get; }

	/// <summary>
	/// Gets the name of the partition containing the database file.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the name of the partition of the database file.
	/// </value>
	public string? Partition { get; }
}
