/*
 * Init binds the grant to an owner and resets its handle; the owner's Grant then sets the handle,
 * which releases Wait or WaitAsync; Dispose passes the grant back to the owner's Release.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// One grant of a reader-writer lock, pooled: it waits until granted, and disposing it releases
/// the grant and returns it to its pool.
/// </summary>
internal abstract class CoreReaderWriterLockAccess : IDisposable
{
	private readonly CoreWaitHandle _grantedWaitHandle;
	private CoreReaderWriterLockInternal? _owner;

	internal abstract bool IsWrite { get; }

	protected CoreReaderWriterLockAccess(CoreWaitHandle grantedWaitHandle)
	{
		_grantedWaitHandle = grantedWaitHandle;
	}

	internal void Init(CoreReaderWriterLockInternal owner)
	{
		_owner = owner;
		// Resetting lets a reused grant block again until its next Grant.
		_grantedWaitHandle.Reset();
	}

	internal void Grant() => _grantedWaitHandle.Set();
	internal void Wait() => _grantedWaitHandle.Wait();
	internal Task WaitAsync(CancellationToken cancellationToken) => _grantedWaitHandle.WaitAsync(cancellationToken);

	public void Dispose()
	{
		// Exchange clears the owner atomically, so only the first Dispose calls Release and
		// repeated calls do nothing.
		var owner = Interlocked.Exchange(ref _owner, null);
		owner?.Release(this);
	}
}

internal sealed class CoreReaderWriterLockReadAccess(CoreWaitHandle grantedWaitHandle) : CoreReaderWriterLockAccess(grantedWaitHandle)
{
	internal override bool IsWrite => false;
}

internal sealed class CoreReaderWriterLockWriteAccess(CoreWaitHandle grantedWaitHandle) : CoreReaderWriterLockAccess(grantedWaitHandle)
{
	internal override bool IsWrite => true;
}
