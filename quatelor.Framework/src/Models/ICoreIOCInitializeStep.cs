using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a configuration step which assists in initialization of a resolved component (i.e. an instance).
	/// </para>
	/// </summary>
	public interface ICoreIOCInitializeStep : ICoreIOCConfigureStep
	{
		#region Methods

		/// <summary>
		/// Disposables created while initializing are pushed into lifetimeObjects so that they end
		/// with the owning scope.
		/// </summary>
		void Invoke(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects);

		#endregion
	}
}
