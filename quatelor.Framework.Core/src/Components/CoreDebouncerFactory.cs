/*
 * Creates debouncers by rejecting a null callback with ArgumentNullException and otherwise
 * building a CoreDebouncer from the callback, delay, optional maximum delay and optional
 * dispatcher.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreDebouncerFactory : ICoreDebouncerFactory
{
	public CoreDebouncerFactory()
	{
	}


	#region D
	/// <inheritdoc/>
	public ICoreDebouncer CreateDebouncer(Action callback, TimeSpan delay, NCObject? configuration = null, TimeSpan? maxDelay = null, ICoreDispatcher? dispatcher = null)
	{
		if (callback == null) {
			throw new ArgumentNullException(nameof(callback));
		}


		return new CoreDebouncer(callback, delay, maxDelay, dispatcher);
	}
	#endregion
}
