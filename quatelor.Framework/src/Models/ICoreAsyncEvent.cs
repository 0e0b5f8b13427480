using System;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents an event whose handlers are of type <see cref="procAsyncEventHandler"/>.
	/// </para>
	/// </summary>
	public interface ICoreAsyncEvent : ICoreGenericEvent<procAsyncEventHandler, EventArgs>
	{
	}

	/// <summary>
	/// <para>
	/// Represents an event whose handlers are of type <see cref="procAsyncEventHandler{TEventArgs}"/>.
	/// </para>
	/// </summary>
	public interface ICoreAsyncEvent<TEventArgs> : ICoreGenericEvent<procAsyncEventHandler<TEventArgs>, TEventArgs>
	{
	}
}
