using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

/// <summary>
/// Base of the framework's semaphores: at most MaxCount holders (no limit when null); waiters are
/// let in in the order of Mode.
/// </summary>
public abstract class CoreSemaphoreSlim : CoreDisposable
{
	public abstract eCoreSemaphoreMode Mode { get; }
	public abstract int? MaxCount { get; set; }

	public abstract void Wait();
	public abstract void Wait(CancellationToken cancellationToken);
	/// <summary>
	/// Returns false when the timeout elapsed before entering.
	/// </summary>
	public abstract bool Wait(TimeSpan timeout);
	public abstract bool Wait(TimeSpan timeout, CancellationToken cancellationToken);
	public abstract Task WaitAsync();
	public abstract Task WaitAsync(CancellationToken cancellationToken);
	public abstract Task<bool> WaitAsync(TimeSpan timeout);
	public abstract Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken);
	public abstract void Release();
}
