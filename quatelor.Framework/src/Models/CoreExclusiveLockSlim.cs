using System;

namespace quatelor.Framework.Models;

/// <summary>
/// Base of the framework's non-recursive exclusive locks: one holder at a time.
/// </summary>
public abstract class CoreExclusiveLockSlim
{
	public abstract bool IsLocked { get; }

	/// <summary>
	/// Returns false at once when the lock is held.
	/// </summary>
	public abstract bool TryEnterLock();
	public abstract bool TryEnterLock(TimeSpan timeOut);
	public abstract void EnterLock();
	public abstract void ExitLock();
}
