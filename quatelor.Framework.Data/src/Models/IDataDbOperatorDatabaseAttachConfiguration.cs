using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides configurational information for an <see cref="IDataDbOperator"/> instance to attach a database.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbOperatorDatabaseAttachConfiguration
{
	/// <summary>
	/// Gets a <see cref="IReadOnlyList{T}"/> providing all database files of the database to be attached.
	/// </summary>
	/// <value>
	/// A <see cref="IReadOnlyList{T}"/> of <see langword="string"/> values containing the file paths of the database files to be attached.
	/// </value>
	public IReadOnlyList<string> Files { get; }
}
