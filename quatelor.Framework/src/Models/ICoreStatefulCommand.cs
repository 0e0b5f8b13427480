using System.ComponentModel;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents a command that keeps its executability as state: CanExecute is computed by a
	/// validation and published through property change notifications.
	/// </para>
	/// </summary>
	public interface ICoreStatefulCommand : ICoreCommand, INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// Reading it while no validation has run starts one.
		/// </summary>
		bool IsValid
		{
			get;
		}

		/// <summary>
		/// The result of the last validation.
		/// </summary>
		new bool CanExecute
		{
			get;
		}

		#endregion

		#region Methods

		void Validate();

		/// <summary>
		/// Blocks until a pending validation has published its result.
		/// </summary>
		void AwaitValidation();

		#endregion
	}
}
