using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents an event whose handlers are of type <see cref="EventHandler"/>.
	/// </para>
	/// </summary>
	public interface ICoreEvent : ICoreGenericEvent<EventHandler, EventArgs>
	{
	}

	/// <summary>
	/// <para>
	/// Represents an event whose handlers are of type <see cref="EventHandler{TEventArgs}"/>.
	/// </para>
	/// </summary>
	public interface ICoreEvent<TEventArgs> : ICoreGenericEvent<EventHandler<TEventArgs>, TEventArgs>
	{
	}
}
