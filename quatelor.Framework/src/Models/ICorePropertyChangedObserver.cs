using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which hooks into its specified source object (a bindable or bindable model instance) or a source object's posterity (which is to any depth) via its specified property path and which notifies subscribers at its level and any level beneath when the value of an observed property changes.
	/// </para>
	/// </summary>
	public interface ICorePropertyChangedObserver : System.ComponentModel.INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// The root object whose properties are observed.
		/// </summary>
		object Source
		{
			get;
			set;
		}

		#endregion

		#region Methods

		bool IsSubscribed(string propertyName);

		/// <summary>
		/// sourceLevel and childLevel choose whether to match changes on the source itself or on
		/// its children; UseDefault leaves the choice to the implementation.
		/// </summary>
		bool IsSubscribed(string propertyName, NCObject p1 = null, eCoreTriState sourceLevel = eCoreTriState.UseDefault, eCoreTriState childLevel = eCoreTriState.UseDefault);

		ICoreOwnerToken Subscribe(string propertyName);

		/// <summary>
		/// Dispose the returned token to end the subscription.
		/// </summary>
		ICoreOwnerToken Subscribe(string propertyName, NCObject p1 = null, eCoreTriState sourceLevel = eCoreTriState.UseDefault, eCoreTriState childLevel = eCoreTriState.UseDefault);

		#endregion
	}
}
