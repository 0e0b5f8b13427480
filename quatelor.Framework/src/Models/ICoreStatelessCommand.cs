using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents a command that evaluates CanExecute for each parameter on request and keeps no
	/// state of its own.
	/// </para>
	/// </summary>
	public interface ICoreStatelessCommand : ICoreCommand
	{
		#region Methods

		Task<bool> CanExecuteAsync(object parameter);

		#endregion
	}
}
