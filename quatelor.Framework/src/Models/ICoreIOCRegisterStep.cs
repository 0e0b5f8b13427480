using quatelor.Framework.Components;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a configuration step which assists in component (i.e. type) many-to-one registration.
	/// </para>
	/// </summary>
	public interface ICoreIOCRegisterStep : ICoreIOCConfigureStep
	{
		#region Methods

		/// <summary>
		/// Registers one or more types against the given registry.
		/// </summary>
		void Invoke(ICoreIOCRegistry registry);

		#endregion
	}
}
