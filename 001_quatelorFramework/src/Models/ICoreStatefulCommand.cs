using System.ComponentModel;
using System.Threading.Tasks;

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

		bool IsInvalid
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

		/// <summary>
		/// The parameter used by the last validation.
		/// </summary>
		object State
		{
			get;
		}

		CoreTimeStamp? LastExecuted
		{
			get;
		}

		#endregion

		#region Methods

		void Validate();

		Task ValidateAsync();

		/// <summary>
		/// Blocks until a pending validation has published its result.
		/// </summary>
		void AwaitValidation();

		Task AwaitValidationAsync();

		#endregion
	}
}
