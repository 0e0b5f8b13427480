using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides configurational information for an <see cref="IDataDbOperator"/> instance to create a database.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbOperatorDatabaseConstructorConfiguration
{
	/// <summary>
	/// Gets the database default collation.
	/// </summary>
	/// <value>
	/// A <see langword="string"/>containing the database default collation, or <see langword="null"/> to use the default database collation.
	/// </value>
	public string? DefaultCollation { get; }

	/// <summary>
	/// Gets a <see cref="IReadOnlyList{T}"/> providing all database data files of the database to be created.
	/// </summary>
	/// <value>
	/// A <see cref="IReadOnlyList{T}"/> of <see cref="IDataDbOperatorDatabaseFileConfiguration"/> instances providing database file information to be used for database creation.
	/// </value>
	public IReadOnlyList<IDataDbOperatorDatabaseFileConfiguration> DataFiles { get; }

	/// <summary>
	/// Gets a <see cref="IReadOnlyList{T}"/> providing all database log files of the database to be created.
	/// </summary>
	/// <value>
	/// A <see cref="IReadOnlyList{T}"/> of <see cref="IDataDbOperatorDatabaseFileConfiguration"/> instances providing database file information to be used for database creation.
	/// </value>
	public IReadOnlyList<IDataDbOperatorDatabaseFileConfiguration> LogFiles { get; }
}
