/*
 * Declares an abstract disposable event that can be set, reset and waited on, blocking or
 * awaitable, with optional TimeSpan or millisecond timeouts and cancellation. Derived classes
 * supply every member, and the class also stands as an ICoreWaitHandle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Base of the framework's wait handles: an event that can be set, reset and waited on, blocking
/// or awaitable.
/// </summary>
public abstract class CoreWaitHandle : CoreDisposable, ICoreWaitHandle
{
	/// <summary>
	/// Exposes a platform WaitHandle so the event can be combined with other handles, for example
	/// in WaitHandle.WaitAny.
	/// </summary>
	public abstract WaitHandle WaitHandle { get; }

	public abstract void Set();
	public abstract void Reset();

	public abstract void Wait();
	public abstract void Wait(CancellationToken cancellationToken);
	public abstract bool Wait(TimeSpan timeout);
	public abstract bool Wait(TimeSpan timeout, CancellationToken cancellationToken);
	public abstract bool Wait(int timeoutInMilliseconds);
	public abstract bool Wait(int timeoutInMilliseconds, CancellationToken cancellationToken);

	public abstract Task WaitAsync();
	public abstract Task WaitAsync(CancellationToken cancellationToken);
	public abstract Task<bool> WaitAsync(TimeSpan timeout);
	public abstract Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken);
	public abstract Task<bool> WaitAsync(int timeoutInMilliseconds);
	public abstract Task<bool> WaitAsync(int timeoutInMilliseconds, CancellationToken cancellationToken);
}
