using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an event.
	/// </para>
	/// </summary>
	public interface ICoreEventBase : MemberTemplates.ICoreEventImplementationProperty, MemberTemplates.ICoreIsThreadSafeProperty
	{
		#region Events

		/// <summary>
		/// Raised when a handler is subscribed; LostHandler is its counterpart on unsubscription.
		/// </summary>
		event EventHandler GotHandler;

		event EventHandler LostHandler;

		#endregion

		#region Properties

		/// <summary>
		/// True while at least one handler is subscribed.
		/// </summary>
		bool HasHandlers
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Whether this touches current subscriptions is set by the implementation, not by this
		/// contract.
		/// </summary>
		void Cleanup();

		#endregion
	}
}
