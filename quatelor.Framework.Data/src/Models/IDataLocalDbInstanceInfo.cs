namespace quatelor.Framework.Models;

/// <summary>
/// One instance of a LocalDB installation.
/// </summary>
[CLSCompliant(true)]
public interface IDataLocalDbInstanceInfo
{
	/// <summary>
	/// Gets the name of the instance.
	/// </summary>
	public string InstanceName { get; }

	/// <summary>
	/// Gets a value indicating whether the instance is running.
	/// </summary>
	public bool IsRunning { get; }
}
