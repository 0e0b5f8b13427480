using quatelor.Framework.MemberTemplates;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an untyped event which is responsible for automatically managing the handlers subscribed to it and for notifying each handler when the represented event occurs.
	/// </para>
	/// </summary>
	public interface ICoreNonGenericEvent : ICoreEventBase, ICoreEventImplementationProperty, ICoreIsThreadSafeProperty
	{
		#region Methods

		/// <summary>
		/// Takes any Delegate; its signature is not checked at compile time.
		/// </summary>
		void AddHandler(Delegate handler);

		/// <summary>
		/// Pair this with the RemoveHandler overload that takes the same customSender.
		/// </summary>
		void AddHandler(Delegate handler, object customSender);

		void RemoveHandler(Delegate handler);

		void RemoveHandler(Delegate handler, object customSender);

		/// <summary>
		/// The event data is untyped; a handler whose parameter type does not match it cannot
		/// receive it.
		/// </summary>
		void Invoke(object sender, object e);

		ValueTask InvokeAsync(object sender, object e, CancellationToken cancellationToken = default);

		#endregion
	}
}
