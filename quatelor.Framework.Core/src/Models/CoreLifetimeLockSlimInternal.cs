/*
 * Counts the callers that currently hold a lifetime. TryEnter adds one unless the lifetime is
 * closed, and Exit removes one. Disposal closes the lifetime to new entries, then blocks until the
 * count is back to zero.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Counts the holders under an exclusive lock; the wait handle is set while no one holds the lock,
/// and disposing waits on it.
/// </summary>
internal sealed class CoreLifetimeLockSlimInternal : CoreLifetimeLockSlim
{
	private readonly CoreExclusiveLockSlim _lock;
	private readonly CoreWaitHandle _releasedWaitHandle;
	private int _holderCount;
	private bool _isClosed;

	internal CoreLifetimeLockSlimInternal(ICoreLockFactory lockFactory, eCoreTriState useSlim, eCoreTriState useShared)
	{
		_lock = lockFactory.CreateExclusiveLock();
		_releasedWaitHandle = lockFactory.CreateWaitHandle(null, true, useSlim, useShared);
	}

	public override bool TryEnter()
	{
		_lock.EnterLock();
		try
		{
			if (_isClosed)
				return false;
			// Only the move from zero to one resets the handle; later holders just add to the
			// count.
			if (_holderCount++ == 0)
				_releasedWaitHandle.Reset();
			return true;
		}
		finally
		{
			_lock.ExitLock();
		}
	}

	public override void Exit()
	{
		_lock.EnterLock();
		try
		{
			// Exit without a matching TryEnter throws rather than letting the count go negative.
			if (_holderCount == 0)
				throw new CoreInvalidOperationException(this, nameof(Exit));
			if (--_holderCount == 0)
				_releasedWaitHandle.Set();
		}
		finally
		{
			_lock.ExitLock();
		}
	}

	protected override void SecureDispose()
	{
		_lock.EnterLock();
		try
		{
			_isClosed = true;
		}
		finally
		{
			_lock.ExitLock();
		}

		// The wait runs outside the lock, because holders need the lock to Exit and set the
		// handle.
		_releasedWaitHandle.Wait();
		_releasedWaitHandle.Dispose();
	}
}
