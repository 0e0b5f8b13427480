using System.CodeDom.Compiler;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides database file configurational information for an <see cref="IDataDbOperator"/> instance to create a database.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbOperatorDatabaseFileConfiguration
{
	/// <summary>
	/// Gets the file logical name.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> providing the file logical name.
	/// </value>
	public string LogicalName { get; }

	/// <summary>
	/// Gets the file path.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> providing the file path.
	/// </value>
	public string Path { get; }

	/// <summary>
	/// Gets the partition the file belongs to.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> providing the partition the file belongs to, or <see langword="null"/> to use the default database partition.
	/// </value>
	public string? Partition { get; }

	/// <summary>
	/// Gets the file initial size in byte.
	/// </summary>
	/// <value>
	/// A <see langword="long"/> providing the initial file size in byte, or <see langword="null"/> to use the database default initial data file size.
	/// </value>
	public long? InitialSizeInByte { get; }

	/// <summary>
	/// Gets the file growth size in byte.
	/// </summary>
	/// <value>
	/// A <see langword="long"/> providing the file growth size in byte, or <see langword="null"/> to use the database default file growth size.
	/// </value>
	public long? FileGrowthInByte { get; }

	/// <summary>
	/// Gets the file growth size in percent.
	/// </summary>
	/// <value>
	/// A <see langword="double"/> providing the file growth size in percent (0.0 to 100.0), or <see langword="null"/> to use the database default file growth size.
	/// </value>
	public double? FileGrowthInPercent { get; }

	/// <summary>
	/// Gets the file maximum size in byte.
	/// </summary>
	/// <value>
	/// A <see langword="long"/> providing the initial file maximum size in byte, or <see langword="null"/> to use the database default filer maximum data file size.
	/// </value>
	public long? MaxSizeInByte { get; }
}
