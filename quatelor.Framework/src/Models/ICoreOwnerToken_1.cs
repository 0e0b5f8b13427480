namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an owner token which assists in tracking and automatic (or manual) disposal of an object.
	/// </para>
	/// </summary>
	/// <typeparam name="TInstance">
	/// <para>
	/// The type of the instance tracked by the owner token.
	/// </para>
	/// </typeparam>
	public interface ICoreOwnerToken<out TInstance> : ICoreOwnerToken
	{
		#region Methods

		/// <summary>
		/// Returns the tracked instance so that it can be taken over in one expression.
		/// </summary>
		new TInstance SkipDisposeOnFinalize();
		#endregion Methods
		#region Properties

		/// <summary>
		/// The object whose disposal this token tracks.
		/// </summary>
		TInstance Instance
		{
			get;
		}

		#endregion
	}
}
