namespace quatelor.Framework.Models;

/// <summary>
/// Guards the lifetime of a resource: any number of users may hold it at once, and Dispose waits
/// until the last one has left; after that no one can enter again.
/// </summary>
public abstract class CoreLifetimeLockSlim : CoreDisposable
{
	/// <summary>
	/// Returns false once the lock is disposing or disposed.
	/// </summary>
	public abstract bool TryEnter();
	public abstract void Exit();
}
