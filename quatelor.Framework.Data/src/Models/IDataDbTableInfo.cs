namespace quatelor.Framework.Models;

/// <summary>
/// The table that a connection type maps one or more entity types to.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbTableInfo
{
	/// <summary>
	/// Gets the name of the table.
	/// </summary>
	public string TableName { get; }
}
