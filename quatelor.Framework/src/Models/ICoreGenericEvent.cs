using quatelor.Framework.MemberTemplates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a typed event which is responsible for automatically managing the handlers subscribed to it and for notifying each handler when the represented event occurs.
	/// </para>
	/// </summary>
	/// <typeparam name="TEventHandler">
	/// <para>
	/// The type of the event handlers associated with the event.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TEventArgs">
	/// <para>
	/// The type of additional event data exposed to any event handler.
	/// </para>
	/// </typeparam>
	public interface ICoreGenericEvent<in TEventHandler, in TEventArgs> : ICoreEventBase, ICoreEventImplementationProperty, ICoreIsThreadSafeProperty where TEventHandler : Delegate
	{
		#region Properties

		/// <summary>
		/// An untyped view of this same event, so code without the delegate type can still reach
		/// it.
		/// </summary>
		ICoreNonGenericEvent NonGeneric
		{
			get;
		}

		#endregion

		#region Methods

		void AddHandler(TEventHandler handler);

		/// <summary>
		/// customSender is passed as the sender in place of the one given to Invoke; remove with
		/// the same customSender that was used to add.
		/// </summary>
		void AddHandler(TEventHandler handler, object customSender);

		void RemoveHandler(TEventHandler handler);

		void RemoveHandler(TEventHandler handler, object customSender);

		/// <summary>
		/// Notifies every subscribed handler synchronously.
		/// </summary>
		void Invoke(object sender, TEventArgs e);

		/// <summary>
		/// ValueTask completes without allocation when no handler awaits; do not await the same
		/// instance twice.
		/// </summary>
		ValueTask InvokeAsync(object sender, TEventArgs e, CancellationToken cancellationToken = default);

		#endregion
	}
}
