namespace quatelor.Framework.Models;

/// <summary>
/// One LocalDB installation of this machine.
/// </summary>
[CLSCompliant(true)]
public interface IDataLocalDbInstallationInfo
{
	/// <summary>
	/// Gets the version of the installation.
	/// </summary>
	public Version Version { get; }
}
