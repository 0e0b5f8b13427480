/*
 * Creates, for one slim and shared setting, a pool of read accesses and a pool of write accesses,
 * and each access the pools create gets its own wait handle from the lock factory with that
 * setting. Deconstruct returns both pools at once, so a caller can unpack them into the two pool
 * arguments of CoreReaderWriterLockInternal's constructor.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

/// <summary>
/// The read and write access pools of one slim/shared combination.
/// </summary>
internal sealed class CoreReaderWriterLockAccessPools
{
	private readonly ICoreInstancePool<CoreReaderWriterLockReadAccess> _readAccessPool;
	private readonly ICoreInstancePool<CoreReaderWriterLockWriteAccess> _writeAccessPool;

	internal CoreReaderWriterLockAccessPools(ICoreLockFactory lockFactory, ICoreInstancePoolFactory instancePoolFactory, bool isSlim, bool isShared)
	{
		// CreateWaitHandle takes tri-state values, so the flags become an explicit True or False
		// and UseDefault is never passed.
		var useSlim = isSlim ? eCoreTriState.True : eCoreTriState.False;
		var useShared = isShared ? eCoreTriState.True : eCoreTriState.False;
		_readAccessPool = instancePoolFactory.CreateInstancePool(
			() => new CoreReaderWriterLockReadAccess(lockFactory.CreateWaitHandle(null, false, useSlim, useShared)));
		_writeAccessPool = instancePoolFactory.CreateInstancePool(
			() => new CoreReaderWriterLockWriteAccess(lockFactory.CreateWaitHandle(null, false, useSlim, useShared)));
	}

	internal void Deconstruct(out ICoreInstancePool<CoreReaderWriterLockReadAccess> readAccessPool,
	                          out ICoreInstancePool<CoreReaderWriterLockWriteAccess> writeAccessPool)
	{
		readAccessPool = _readAccessPool;
		writeAccessPool = _writeAccessPool;
	}
}
