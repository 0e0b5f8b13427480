using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides the internal lock-construction core for <see cref="CoreLockFactory"/> overloads.
/// </summary>
public sealed class CoreLockFactory : ICoreLockFactory
{
	/// <summary>
	/// Queue pool entries are kept only while their capacity still equals this value, so a queue
	/// that grew beyond three entries is dropped rather than returned to the pool.
	/// </summary>
	private const int ReaderWriterLockAccessQueueInitialCapacity = 3;
	private readonly ICoreInstancePoolFactory _instancePoolFactory;
	private readonly ICoreInstancePoolDisposable<CoreManualResetEvent> _sharedWaitHandlePool;
	private readonly ICoreInstancePoolDisposable<CoreManualResetEventSlim> _sharedSlimWaitHandlePool;
	private readonly ICoreInstancePool<CoreQueue<CoreReaderWriterLockAccess>> _readerWriterLockAccessQueuePool;
	/// <summary>
	/// Keyed by the resolved slim and shared flags, so at most four pool sets ever exist, and every
	/// reader-writer lock with the same resolved flags shares one set.
	/// </summary>
	private readonly ConcurrentDictionary<(bool useSlim, bool useShared), CoreReaderWriterLockAccessPools> _readerWriterLockAccessPoolsByKey;

	/// <summary>
	/// Gets or sets the configured default debug-lock setting for lock and wait-handle creation.
	/// </summary>
	public eCoreTriState ExclusiveLockDebugMode { get; set; }

	/// <summary>
	/// Gets or sets the configured default selector for slim lock and wait-handle implementations.
	/// </summary>
	public eCoreTriState UseSlimDefault { get; set; }

	/// <summary>
	/// Gets or sets the configured default selector for shared dispatcher-compatible wait handles.
	/// </summary>
	public eCoreTriState UseSharedDefault { get; set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="CoreLockFactory"/> class.
	/// </summary>
	/// <param name="instancePoolFactory">The pool factory used to construct shared helper pools.</param>
	/// <exception cref="ArgumentNullException"><paramref name="instancePoolFactory"/> is <c>null</c>.</exception>
	public CoreLockFactory(ICoreInstancePoolFactory instancePoolFactory)
	{
		if (instancePoolFactory is null)
			throw new ArgumentNullException(nameof(instancePoolFactory));

		// Only the debug selector is set explicitly here; the slim and shared defaults keep the
		// enum's default value, which the UseSlim and UseShared helpers treat as "not Disabled"
		// unless that value is Disabled.
		ExclusiveLockDebugMode = eCoreTriState.UseDefault;

		_instancePoolFactory = instancePoolFactory;
		// Pooled events are reset when they return, so a handle taken from the pool always starts
		// unsignaled. The pool holds ProcessorCount entries, for example 8 on an 8-core machine.
		_sharedWaitHandlePool = instancePoolFactory.CreateInstancePoolDisposable(
			() => new CoreManualResetEvent(new ManualResetEvent(false)),
			null,
			Environment.ProcessorCount,
			null,
			null,
			o => o.Reset(),
			true);

		_sharedSlimWaitHandlePool = instancePoolFactory.CreateInstancePoolDisposable(
			() => new CoreManualResetEventSlim(new ManualResetEventSlim(false)),
			null,
			Environment.ProcessorCount,
			null,
			null,
			o => o.Reset(),
			true);
		// The queue pool holds ProcessorCount times three entries, for example 24 on 8 cores. The
		// capacity check rejects grown queues, and Clear empties accepted ones before reuse.
		_readerWriterLockAccessQueuePool = instancePoolFactory.CreateInstancePool(
			CreateReaderWriterLockAccessQueue,
			null,
			Environment.ProcessorCount * ReaderWriterLockAccessQueueInitialCapacity,
			null,
			o => o.Capacity == ReaderWriterLockAccessQueueInitialCapacity,
			o => o.Clear(),
			true);
		// Pool sets are created lazily, one per resolved key, the first time a reader-writer lock
		// with that key is requested.
		_readerWriterLockAccessPoolsByKey = [];
	}

	/// <summary>
	/// Creates a selector-based non-recursive exclusive lock for <see cref="eCoreTriState"/>.
	/// </summary>
	/// <returns>A new exclusive lock instance configured according to BASE selector inheritance rules.</returns>
	public CoreExclusiveLockSlim CreateExclusiveLock()
	{
		// The parameterless overload never creates a thread-bound lock; only the factory-wide
		// debug default and an attached debugger choose the variant.
		return UseDebugMode(eCoreTriState.UseDefault, ExclusiveLockDebugMode)
			? new CoreExclusiveDebugLockSlim(false)
			: new CoreExclusiveQuickLockSlim(false);
	}

	/// <summary>
	/// Creates a selector-based caller-state exclusive lock for <see cref="CreateExclusiveLock"/>.
	/// </summary>
	/// <param name="userState">The optional associated object supplied to the resulting lock for BASE call-shape compatibility.</param>
	/// <param name="isLocked">A value indicating whether the lock is created in its locked state.</param>
	/// <param name="debugMode">The requested debug-lock behavior.</param>
	/// <param name="threadAffinity">A value indicating whether the resulting lock must remain bound to one runtime-managed thread ID.</param>
	/// <returns>A new exclusive lock instance configured according to BASE selector inheritance rules.</returns>
	public CoreExclusiveLockSlim CreateExclusiveLock(
		object? userState = null,
		bool isLocked = false,
		eCoreTriState debugMode = eCoreTriState.UseDefault,
		bool threadAffinity = false)
	{
		// Thread affinity takes precedence over the debug selector, so a thread-bound lock is
		// never a debug lock.
		if (threadAffinity)
			return new CoreExclusiveThreadBoundLockSlim(isLocked);

		return UseDebugMode(debugMode, ExclusiveLockDebugMode)
			? new CoreExclusiveDebugLockSlim(isLocked)
			: new CoreExclusiveQuickLockSlim(isLocked);
	}

	/// <summary>
	/// Wraps an existing <see cref="AutoResetEvent"/> as a shared wait handle.
	/// </summary>
	/// <param name="waitHandle">The native wait handle instance to wrap.</param>
	/// <returns>A non-owning shared wait handle wrapper around <paramref name="waitHandle"/>.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="waitHandle"/> is <c>null</c>.</exception>
	public CoreWaitHandle WrapWaitHandle(AutoResetEvent waitHandle)
	{
		if (waitHandle is null)
			throw new ArgumentNullException(nameof(waitHandle));

		return new CoreAutoResetEvent(waitHandle);
	}

	/// <summary>
	/// Wraps an existing <see cref="ManualResetEvent"/> as a shared wait handle.
	/// </summary>
	/// <param name="waitHandle">The native wait handle instance to wrap.</param>
	/// <returns>A non-owning shared wait handle wrapper around <paramref name="waitHandle"/>.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="waitHandle"/> is <c>null</c>.</exception>
	public CoreWaitHandle WrapWaitHandle(ManualResetEvent waitHandle)
	{
		if (waitHandle is null)
			throw new ArgumentNullException(nameof(waitHandle));

		return new CoreManualResetEvent(waitHandle);
	}

	/// <summary>
	/// Wraps an existing <see cref="ManualResetEventSlim"/> as a shared wait handle.
	/// </summary>
	/// <param name="waitHandle">The native wait handle instance to wrap.</param>
	/// <returns>A non-owning shared wait handle wrapper around <paramref name="waitHandle"/>.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="waitHandle"/> is <c>null</c>.</exception>
	public CoreWaitHandle WrapWaitHandle(ManualResetEventSlim waitHandle)
	{
		if (waitHandle is null)
			throw new ArgumentNullException(nameof(waitHandle));

		return new CoreManualResetEventSlim(waitHandle);
	}

	/// <summary>
	/// Creates a selector-based wait handle for <see cref="eCoreTriState"/> using the default creation state.
	/// </summary>
	/// <returns>The new wait handle instance.</returns>
	public CoreWaitHandle CreateWaitHandle()
	{
		// Every selector is Inherit here, so the factory defaults alone decide between slim,
		// shared and native events.
		return CreateWaitHandle(NCObject.Null, isSet: false, eCoreTriState.UseDefault, eCoreTriState.UseDefault);
	}

	/// <summary>
	/// Creates a selector-based wait handle for <see cref="eCoreTriState"/>.
	/// </summary>
	/// <param name="userState">The optional associated object supplied for BASE call-shape compatibility.</param>
	/// <param name="isSet">A value indicating whether the resulting wait handle is created in the signaled state.</param>
	/// <param name="useSlim">The requested selector for slim or thin-wait implementations.</param>
	/// <param name="useShared">The requested selector for reusable dispatcher-compatible wait handles.</param>
	/// <returns>The new wait handle instance.</returns>
	public CoreWaitHandle CreateWaitHandle(
		object? userState = null,
		bool isSet = false,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		// A non-shared handle owns a new native event. A shared handle draws its event from the
		// factory pool that matches the slim selection.
		if (!UseShared(useShared, UseSharedDefault))
		{
			return UseSlim(useSlim, UseSlimDefault)
				? new CoreManualResetEventSlim(new ManualResetEventSlim(isSet))
				: new CoreManualResetEvent(new ManualResetEvent(isSet));
		}

		CoreWaitHandle result = UseSlim(useSlim, UseSlimDefault)
			? new CoreSharedWaitHandle<CoreManualResetEventSlim>(this, _sharedSlimWaitHandlePool)
			: new CoreSharedWaitHandle<CoreManualResetEvent>(this, _sharedWaitHandlePool);
		// A shared handle cannot be constructed in the signaled state, so it is signaled after
		// construction.
		if (isSet)
			result.Set();

		return result;
	}

	/// <summary>
	/// Delegates semaphore creation to <c>TryCreateSemaphoreInternal(...)</c> and returns the created instance or throws its exception.
	/// </summary>
	/// <returns>The semaphore created via <c>TryCreateSemaphoreInternal(...)</c>.</returns>
	public CoreSemaphoreSlim CreateSemaphore()
	{
		if (!TryCreateSemaphoreInternal(eCoreSemaphoreMode.FIFO, maxCount: null, eCoreTriState.UseDefault, eCoreTriState.UseDefault, out CoreSemaphoreSlim? semaphore, out Exception? exception))
			throw exception;
		return semaphore;
	}

	/// <summary>
	/// Delegates semaphore creation to <c>TryCreateSemaphoreInternal(...)</c> and returns the created instance or throws its exception.
	/// </summary>
	/// <returns>The semaphore created via <c>TryCreateSemaphoreInternal(...)</c>.</returns>
	public CoreSemaphoreSlim CreateSemaphore(
		object? userState = null,
		int? maxCount = null,
		eCoreSemaphoreMode mode = eCoreSemaphoreMode.FIFO,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		if (!TryCreateSemaphoreInternal(mode, maxCount, useSlim, useShared, out var semaphore, out var exception))
			throw exception;
		return semaphore;
	}

	/// <summary>
	/// Delegates semaphore creation to <c>TryCreateSemaphoreInternal(...)</c> and returns the created instance or throws its exception.
	/// </summary>
	/// <param name="maxCount">The hard upper bound for tracked semaphore tokens.</param>
	/// <returns>The semaphore created via <c>TryCreateSemaphoreInternal(...)</c>.</returns>
	public CoreSemaphoreSlim CreateSemaphore(
		int maxCount,
		eCoreSemaphoreMode mode = eCoreSemaphoreMode.FIFO,
		object? userState = null,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		if (!TryCreateSemaphoreInternal(mode, maxCount, useSlim, useShared, out var semaphore, out var exception))
			throw exception;
		return semaphore;
	}

	/// <summary>
	/// Delegates semaphore creation to <c>TryCreateSemaphoreInternal(...)</c> and returns the created instance or throws its exception.
	/// </summary>
	/// <param name="mode">The queue or stack semaphore operation mode.</param>
	/// <returns>The semaphore created via <c>TryCreateSemaphoreInternal(...)</c>.</returns>
	public CoreSemaphoreSlim CreateSemaphore(
		eCoreSemaphoreMode mode,
		int? maxCount = null,
		object? userState = null,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		if (!TryCreateSemaphoreInternal(mode, maxCount, useSlim, useShared, out var semaphore, out var exception))
			throw exception;
		return semaphore;
	}

	/// <summary>
	/// Creates a selector-based semaphore or returns the corresponding BASE-style creation exception.
	/// </summary>
	/// <param name="mode">The queue or stack semaphore operation mode.</param>
	/// <param name="maxCount">The hard upper bound for tracked semaphore tokens.</param>
	/// <param name="useSlim">The requested slim or non-blocking semaphore implementation.</param>
	/// <param name="useShared">The requested shared semaphore implementation.</param>
	/// <param name="semaphore">Receives the created semaphore when creation succeeds.</param>
	/// <param name="exception">Receives the creation failure when creation does not succeed.</param>
	/// <returns><c>true</c> when a semaphore instance was constructed; otherwise, <c>false</c>.</returns>
	private bool TryCreateSemaphoreInternal(
		eCoreSemaphoreMode mode,
		int? maxCount,
		eCoreTriState useSlim,
		eCoreTriState useShared,
		[NotNullWhen(returnValue: true)] out CoreSemaphoreSlim? semaphore,
		[NotNullWhen(returnValue: false)] out Exception? exception)
	{
		// A null maxCount means no upper bound. Zero or a negative value is rejected before any
		// semaphore is constructed, with 1 as the lowest accepted value.
		if (maxCount.HasValue && maxCount.Value <= 0)
		{
			semaphore = null;
			exception = new CoreArgumentValueTooLowException(nameof(maxCount), maxCount.Value, 1);
			return false;
		}

		// The Unspecified mode ignores the slim and shared selectors; only the Queue and Stack
		// modes forward them.
		switch (mode)
		{
			case eCoreSemaphoreMode.Unspecified:
				semaphore = new CoreUnspecifiedSemaphoreSlim(this);
				break;
			case eCoreSemaphoreMode.FIFO:
				semaphore = new CoreQueueSemaphoreSlim(this, useSlim, useShared);
				break;
			case eCoreSemaphoreMode.LIFO:
				semaphore = new CoreStackSemaphoreSlim(this, useSlim, useShared);
				break;
			// An undefined enum value falls through to here and is reported through the out
			// exception instead of being thrown.
			default:
				semaphore = null;
				exception = new CoreArgumentOutOfRangeException(nameof(mode), mode);
				return false;
		}

		// The bound is applied after construction, so all three modes receive the same
		// already-validated value.
		semaphore.MaxCount = maxCount;
		exception = null;
		return true;
	}

	/// <summary>
	/// Creates a selector-based lifetime lock following BASE inheritance rules.
	/// </summary>
	/// <returns>The selector-based lifetime lock.</returns>
	public CoreLifetimeLockSlim CreateLifetimeLock()
	{
		return CreateLifetimeLock(NCObject.Null, eCoreTriState.UseDefault, eCoreTriState.UseDefault);
	}

	/// <summary>
	/// Creates a selector-based lifetime lock following BASE inheritance rules.
	/// </summary>
	/// <param name="userState">The optional associated object supplied for BASE call-shape compatibility.</param>
	/// <param name="useSlim">The requested slim or shared selector recorded in the pooled lock policy.</param>
	/// <param name="useShared">The shared policy forwarded to internal pool creation.</param>
	/// <returns>The selector-based lifetime lock.</returns>
	public CoreLifetimeLockSlim CreateLifetimeLock(
		object? userState = null,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		// The selectors are passed through unresolved. Unlike reader-writer locks, lifetime locks
		// do not share keyed pools here.
		return new CoreLifetimeLockSlimInternal(this, useSlim, useShared);
	}

	/// <summary>
	/// Creates a selector-based reader-writer lock following BASE default inheritance rules.
	/// </summary>
	/// <returns>The selector-based reader-writer lock.</returns>
	public CoreReaderWriterLock CreateReaderWriterLock()
	{
		return CreateReaderWriterLock(NCObject.Null, eCoreTriState.UseDefault, eCoreTriState.UseDefault);
	}

	/// <summary>
	/// Creates a selector-based reader-writer lock following BASE selector inheritance rules.
	/// </summary>
	/// <param name="userState">The optional associated object supplied to the resulting lock.</param>
	/// <param name="useSlim">The requested slim or shared key-pool boundary selector.</param>
	/// <param name="useShared">The shared key-pool boundary selector.</param>
	/// <returns>The selector-based reader-writer lock.</returns>
	public CoreReaderWriterLock CreateReaderWriterLock(
		object? userState = null,
		eCoreTriState useSlim = eCoreTriState.UseDefault,
		eCoreTriState useShared = eCoreTriState.UseDefault)
	{
		(bool useSlim, bool useShared) key = GetReaderWriterLockKey(useSlim, useShared);
		(ICoreInstancePool<CoreReaderWriterLockReadAccess> readAccessPool, ICoreInstancePool<CoreReaderWriterLockWriteAccess> writeAccessPool) = _readerWriterLockAccessPoolsByKey.GetOrAdd(
			key,
			CreateReaderWriterLockAccessPools);

		// Every reader-writer lock shares the single factory-wide queue pool, whatever its key;
		// only the read and write access pools vary by key.
		return new CoreReaderWriterLockInternal(
			this,
			_readerWriterLockAccessQueuePool,
			readAccessPool,
			writeAccessPool);
	}

	/// <summary>
	/// The selectors are resolved to booleans before the dictionary lookup, so Inherit and an
	/// explicit value that resolves the same way map to the same pool set.
	/// </summary>
	private (bool useSlim, bool useShared) GetReaderWriterLockKey(eCoreTriState useSlim, eCoreTriState useShared)
	{
		var isSlim = UseSlim(useSlim, UseSlimDefault);
		var isShared = UseShared(useShared, UseSharedDefault);
		return (isSlim, isShared);
	}

	/// <summary>
	/// GetOrAdd may call this more than once under contention, and only one result is stored, so a
	/// discarded pool set may be constructed and then dropped.
	/// </summary>
	private CoreReaderWriterLockAccessPools CreateReaderWriterLockAccessPools((bool useSlim, bool useShared) key)
	{
		(bool isSlim, bool isShared) = key;
		return new CoreReaderWriterLockAccessPools(this, _instancePoolFactory, isSlim, isShared);
	}

	/// <summary>
	/// An explicit request wins. After that, an explicit factory default wins. When both are
	/// Inherit, debug locks are used only while a debugger is attached.
	/// </summary>
	private static bool UseDebugMode(eCoreTriState debugMode, eCoreTriState defaultDebugMode)
	{
		switch (debugMode)
		{
			case eCoreTriState.True:
				return true;
			case eCoreTriState.False:
				return false;
		}

		switch (defaultDebugMode)
		{
			case eCoreTriState.True:
				return true;
			case eCoreTriState.False:
				return false;
			default:
				return Debugger.IsAttached;
		}
	}

	/// <summary>
	/// Slim is on unless it is explicitly Disabled at the call or by the factory default. Unknown
	/// enum values are treated like Inherit.
	/// </summary>
	private static bool UseSlim(eCoreTriState useSlim, eCoreTriState defaultUseSlim)
	{
		switch (useSlim)
		{
			case eCoreTriState.True:
				return true;
			case eCoreTriState.False:
				return false;
			case eCoreTriState.UseDefault:
			default:
				return defaultUseSlim != eCoreTriState.False;
		}
	}

	/// <summary>
	/// Same resolution rule as UseSlim: sharing is on unless it is Disabled at the call or by the
	/// default.
	/// </summary>
	private static bool UseShared(eCoreTriState useShared, eCoreTriState defaultUseShared)
	{
		switch (useShared)
		{
			case eCoreTriState.True:
				return true;
			case eCoreTriState.False:
				return false;
			case eCoreTriState.UseDefault:
			default:
				return defaultUseShared != eCoreTriState.False;
		}
	}

	/// <summary>
	/// The queue is created at exactly the capacity that the pool's return check expects.
	/// </summary>
	private static CoreQueue<CoreReaderWriterLockAccess> CreateReaderWriterLockAccessQueue()
	{
		return new CoreQueue<CoreReaderWriterLockAccess>(
			ReaderWriterLockAccessQueueInitialCapacity,
			eCoreTriState.True);
	}
}
