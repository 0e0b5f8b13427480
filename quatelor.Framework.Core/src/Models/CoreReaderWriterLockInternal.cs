/*
 * Grants read and write access in arrival order on top of one exclusive lock. Each enter takes an
 * access from its pool and either has it granted at once or queues it and waits. Release updates
 * the reader count or writer flag, grants what the head of the queue allows and recycles the
 * released access. A cancelled async wait takes its access out of the queue, or gives the grant
 * back if the grant came first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

/// <summary>
/// Fair reader-writer lock: requests are granted in arrival order, readers together, a writer
/// alone; a waiting writer holds back the readers that come after it.
/// </summary>
internal sealed class CoreReaderWriterLockInternal : CoreReaderWriterLock
{
	private readonly CoreExclusiveLockSlim _lock;
	private readonly CoreQueue<CoreReaderWriterLockAccess> _pendingAccesses;
	private readonly ICoreInstancePool<CoreReaderWriterLockReadAccess> _readAccessPool;
	private readonly ICoreInstancePool<CoreReaderWriterLockWriteAccess> _writeAccessPool;
	/// <summary>
	/// Counts readers granted and not yet released; a writer is granted only while this is 0.
	/// </summary>
	private int _readerCount;
	private bool _isWriting;

	internal CoreReaderWriterLockInternal(ICoreLockFactory lockFactory,
	                                      ICoreInstancePool<CoreQueue<CoreReaderWriterLockAccess>> queuePool,
	                                      ICoreInstancePool<CoreReaderWriterLockReadAccess> readAccessPool,
	                                      ICoreInstancePool<CoreReaderWriterLockWriteAccess> writeAccessPool)
	{
		_lock = lockFactory.CreateExclusiveLock();
		_pendingAccesses = queuePool.GetInstance();
		_readAccessPool = readAccessPool;
		_writeAccessPool = writeAccessPool;
	}

	public override IDisposable EnterRead() => Enter(_readAccessPool.GetInstance());
	public override IDisposable EnterWrite() => Enter(_writeAccessPool.GetInstance());
	public override Task<IDisposable> EnterReadAsync(CancellationToken cancellationToken = default) =>
		EnterAsync(_readAccessPool.GetInstance(), cancellationToken);
	public override Task<IDisposable> EnterWriteAsync(CancellationToken cancellationToken = default) =>
		EnterAsync(_writeAccessPool.GetInstance(), cancellationToken);

	private IDisposable Enter(CoreReaderWriterLockAccess access)
	{
		// Only a queued access blocks here, until Release dequeues it, counts it and calls Grant
		// on it.
		if (!TryGrantOrQueue(access))
			access.Wait();
		return access;
	}

	private async Task<IDisposable> EnterAsync(CoreReaderWriterLockAccess access, CancellationToken cancellationToken)
	{
		if (TryGrantOrQueue(access))
			return access;

		try
		{
			await access.WaitAsync(cancellationToken).ConfigureAwait(false);
		}
		catch (OperationCanceledException)
		{
			bool wasPending;
			// Remove runs under the same lock as Release's grant loop, so the access is either
			// still queued and removed here, or already dequeued and counted as a holder.
			_lock.EnterLock();
			try
			{
				wasPending = _pendingAccesses.Remove(access);
			}
			finally
			{
				_lock.ExitLock();
			}

			// Granted just before the cancellation took hold: give the grant back.
			if (!wasPending)
				access.Dispose();
			else
				Recycle(access);
			throw;
		}

		return access;
	}

	private bool TryGrantOrQueue(CoreReaderWriterLockAccess access)
	{
		access.Init(this);
		_lock.EnterLock();
		try
		{
			// Granting only when the queue is empty keeps arrival order: with two readers holding
			// and a writer queued, a new reader is queued behind the writer instead of joining the
			// readers.
			if (_pendingAccesses.Count == 0 && CanGrant(access))
			{
				Take(access);
				return true;
			}

			_pendingAccesses.Enqueue(access);
			return false;
		}
		finally
		{
			_lock.ExitLock();
		}
	}

	internal void Release(CoreReaderWriterLockAccess access)
	{
		_lock.EnterLock();
		try
		{
			if (access.IsWrite)
				_isWriting = false;
			else
				_readerCount--;

			// Grants from the head until the first access that does not fit. After a writer leaves
			// a queue of read, read, write, read, both reads are granted (count 2), and the write
			// stops the loop, holding back the last read.
			while (_pendingAccesses.Peek(out var next) && CanGrant(next))
			{
				_pendingAccesses.Dequeue(out _);
				Take(next);
				next.Grant();
			}
		}
		finally
		{
			_lock.ExitLock();
		}

		Recycle(access);
	}

	private bool CanGrant(CoreReaderWriterLockAccess access) =>
		!_isWriting && (!access.IsWrite || _readerCount == 0);

	private void Take(CoreReaderWriterLockAccess access)
	{
		if (access.IsWrite)
			_isWriting = true;
		else
			_readerCount++;
	}

	private void Recycle(CoreReaderWriterLockAccess access)
	{
		// Picks the pool by runtime type, so any access that is not a read access is cast to a
		// write access.
		if (access is CoreReaderWriterLockReadAccess readAccess)
			_readAccessPool.Recycle(readAccess);
		else
			_writeAccessPool.Recycle((CoreReaderWriterLockWriteAccess)access);
	}
}
