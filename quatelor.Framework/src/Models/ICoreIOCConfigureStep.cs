namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a configuration step (i.e. registration or initialization).
	/// </para>
	/// </summary>
	public interface ICoreIOCConfigureStep
	{
		#region Properties

		/// <summary>
		/// The delegate that the step runs when invoked.
		/// </summary>
		System.Delegate Callback
		{
			get;
		}

		#endregion
	}
}
