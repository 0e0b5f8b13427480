/*
 * Pools reusable instances on a ConcurrentStack, with an Interlocked counter bounding how many are
 * held. GetInstance pops a pooled instance or asks the subclass's CreateInstance for a new one,
 * then runs the prepare callback. Recycle checks the can-recycle callback, runs cleanup and pushes
 * the instance if there is room. An instance that is not kept may be disposed instead. The three
 * sealed subclasses differ only in how CreateInstance builds an instance: a parameterless
 * constructor, a delegate or a factory.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Thread-safe counterpart of <see cref="CoreInstancePoolBase{TInstance}"/> with the same
/// callbacks, capacity and dispose rules.
/// </summary>
internal abstract class CoreConcurrentInstancePoolBase<TInstance> :
	ICoreInstancePoolDisposable<TInstance>
{
	private readonly int _maxCapacity;
	private readonly Action<TInstance>? _prepareCallback;
	private readonly Func<TInstance, bool>? _canRecycleCallback;
	private readonly Action<TInstance>? _cleanupCallback;
	private readonly bool _tryDispose;
	private readonly ConcurrentStack<TInstance> _stack;
	/// <summary>
	/// Counts the instances held or reserved. It is raised before a push and lowered after each
	/// successful pop, so it can briefly run ahead of the stack's real size.
	/// </summary>
	private int _count;

	public bool IsThreadSafe => true;

	protected CoreConcurrentInstancePoolBase(int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose)
	{
		// A negative capacity becomes 0, and 0 means no limit, because Recycle skips its capacity
		// check in that case.
		_maxCapacity = Math.Max(0, maxCapacity);
		_prepareCallback = prepareCallback;
		_canRecycleCallback = canRecycleCallback;
		_cleanupCallback = cleanupCallback;
		_tryDispose = tryDispose;
		_stack = new ConcurrentStack<TInstance>();
	}

	/// <summary>
	/// Empties the pool. With tryDispose set, each popped instance is disposed and any exception
	/// from disposing is swallowed, so the remaining instances are still drained.
	/// </summary>
	void ICoreClear.Clear()
	{
		while (TryPop(out var instance))
			if (_tryDispose)
				DisposeInstance(instance, true);
	}

	TInstance ICoreInstancePoolBase<TInstance>.GetInstance()
	{
		var instance = TryPop(out var pooledInstance) ? pooledInstance : CreateInstance();
		_prepareCallback?.Invoke(instance);
		return instance;
	}

	/// <summary>
	/// Returns true when the instance was pooled, or when it was rejected and then disposed. False
	/// means the instance is neither pooled nor disposed.
	/// </summary>
	bool ICoreInstancePool<TInstance>.Recycle(TInstance instance)
		=> Recycle(instance) || (_tryDispose && DisposeInstance(instance));

	bool ICoreInstancePoolDisposable<TInstance>.Recycle(TInstance instance)
		=> Recycle(instance) || (_tryDispose && DisposeInstance(instance));

	/// <summary>
	/// For this call, the autoDispose argument decides whether a rejected instance is disposed,
	/// instead of the pool's tryDispose setting.
	/// </summary>
	bool ICoreInstancePoolDisposable<TInstance>.Recycle(TInstance instance, NCObject context, bool autoDispose)
		=> Recycle(instance) || (autoDispose && DisposeInstance(instance));

	private bool Recycle(TInstance instance)
	{
		if (instance is null)
			throw new ArgumentNullException(nameof(instance));

		if (_canRecycleCallback is not null && !_canRecycleCallback(instance))
			return false;

		// Cleanup runs before the capacity check, so an instance turned away because the pool is
		// full has still been cleaned up.
		_cleanupCallback?.Invoke(instance);

		// The slot is reserved before the push, so concurrent recycles never exceed the capacity.
		if (Interlocked.Increment(ref _count) > _maxCapacity && _maxCapacity != 0)
		{
			// Example with capacity 2 and two instances held: the increment gives 3, which is more
			// than 2, so the count returns to 2 and the caller may dispose the instance.
			Interlocked.Decrement(ref _count);
			return false;
		}

		_stack.Push(instance);
		return true;
	}

	private bool TryPop(out TInstance instance)
	{
		if (!_stack.TryPop(out instance!))
			return false;

		Interlocked.Decrement(ref _count);
		return true;
	}

	protected abstract TInstance CreateInstance();

	/// <summary>
	/// Returns true when a dispose method ran and false for types implementing neither interface.
	/// Exceptions propagate unless suppressExceptions is set, in which case the instance counts as
	/// disposed.
	/// </summary>
	private static bool DisposeInstance(TInstance instance, bool suppressExceptions = false)
	{
		try
		{
			switch (instance)
			{
				// A type implementing both interfaces is disposed synchronously. The async path
				// blocks until DisposeAsync completes.
				case IDisposable disposable:
					disposable.Dispose();
					return true;
				case IAsyncDisposable asyncDisposable:
					asyncDisposable.DisposeAsync().AsTask().Wait();
					return true;
				default:
					return false;
			}
		}
		catch when (suppressExceptions)
		{
			return true;
		}
	}
}

internal sealed class CoreConcurrentInstancePoolNewInstance<TInstance> :
	CoreConcurrentInstancePoolBase<TInstance>
	where TInstance : new()
{
	internal CoreConcurrentInstancePoolNewInstance(int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{ }

	protected override TInstance CreateInstance() => new TInstance();
}

internal sealed class CoreConcurrentInstancePoolUseCallback<TInstance> :
	CoreConcurrentInstancePoolBase<TInstance>
{
	private readonly Func<TInstance> _createInstanceCallback;

	internal CoreConcurrentInstancePoolUseCallback(Func<TInstance> createInstanceCallback, int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{
		// A null delegate is rejected here, at construction, rather than on the first GetInstance.
		_createInstanceCallback = createInstanceCallback ?? throw new ArgumentNullException(nameof(createInstanceCallback));
	}

	protected override TInstance CreateInstance() => _createInstanceCallback();
}

internal sealed class CoreConcurrentInstancePoolUseFactory<TInstance> :
	CoreConcurrentInstancePoolBase<TInstance>
{
	private readonly ICoreInstanceFactory<TInstance> _factory;

	internal CoreConcurrentInstancePoolUseFactory(ICoreInstanceFactory<TInstance> factory, int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{
		_factory = factory ?? throw new ArgumentNullException(nameof(factory));
	}

	protected override TInstance CreateInstance() => _factory.CreateInstance();
}
