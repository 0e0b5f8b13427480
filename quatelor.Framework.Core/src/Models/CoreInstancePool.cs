/*
 * Keeps released instances on a stack so later requests reuse them instead of building new ones;
 * the three sealed subclasses differ only in how a fresh instance is made: a parameterless
 * constructor, a delegate, or a factory object. GetInstance pops the most recently recycled
 * instance or creates one, then runs the optional prepare callback. Recycle runs the optional
 * can-recycle check and cleanup callback, then pushes the instance unless the stack is full. An
 * instance that is not kept may be disposed, depending on the tryDispose flag or the caller's
 * autoDispose argument. Clear and the finalizer empty the stack, disposing pooled instances when
 * tryDispose is set.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

internal abstract class CoreInstancePoolBase<TInstance> :
	ICoreInstancePoolDisposable<TInstance>
{
	private readonly int _maxCapacity;
	private readonly Action<TInstance>? _prepareCallback;
	private readonly Func<TInstance, bool>? _canRecycleCallback;
	private readonly Action<TInstance>? _cleanupCallback;
	private readonly bool _tryDispose;
	private readonly Stack<TInstance> _stack;

	/// <summary>
	/// No locking is done anywhere in the pool, so callers must serialize access themselves.
	/// </summary>
	public bool IsThreadSafe => false;

	protected CoreInstancePoolBase(int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose)
	{
		// A negative capacity is clamped to 0, and 0 means the stack has no size limit; e.g. -5
		// becomes 0, so every accepted instance is pushed.
		_maxCapacity = Math.Max(0, maxCapacity);
		_prepareCallback = prepareCallback;
		_canRecycleCallback = canRecycleCallback;
		_cleanupCallback = cleanupCallback;
		_tryDispose = tryDispose;
		// With a limit, the stack is presized to it, and since pushes stop at that count it never
		// has to grow.
		_stack = _maxCapacity != 0 ? new Stack<TInstance>(_maxCapacity) : new Stack<TInstance>();
	}
	~CoreInstancePoolBase()
	{
		try
		{
			if (!_tryDispose)
			{
				_stack.Clear();
				return;
			}

			while (_stack.Count != 0)
				DisposeInstance(_stack.Pop(), true);
		}
		catch {/*ignore errors*/}
	}

	void ICoreClear.Clear()
	{
		if (!_tryDispose)
		{
			_stack.Clear();
			return;
		}

		while (_stack.Count != 0)
			DisposeInstance(_stack.Pop(), true);
	}

	TInstance ICoreInstancePoolBase<TInstance>.GetInstance()
	{
		// ReSharper disable once ConvertIfStatementToReturnStatement
		if (_prepareCallback is null)
			return PopOrCreateInstance();

		TInstance instance = PopOrCreateInstance();
		_prepareCallback.Invoke(instance);
		return instance;
	}

	/// <summary>
	/// The result is true when the instance was pushed or, failing that, disposed because
	/// tryDispose is set; false means the caller still owns it.
	/// </summary>
	bool ICoreInstancePool<TInstance>.Recycle(TInstance instance)
	{
		if (Recycle(instance))
			return true;

		return _tryDispose && DisposeInstance(instance);
	}
	bool ICoreInstancePoolDisposable<TInstance>.Recycle(TInstance instance)
	{
		if (Recycle(instance))
			return true;

		return _tryDispose && DisposeInstance(instance);
	}
	/// <summary>
	/// Here the caller's autoDispose decides whether a rejected instance is disposed, instead of
	/// the pool's tryDispose setting.
	/// </summary>
	bool ICoreInstancePoolDisposable<TInstance>.Recycle(TInstance instance, NCObject context, bool autoDispose)
	{
		if (Recycle(instance))
			return true;

		return autoDispose && DisposeInstance(instance);
	}

	private bool Recycle(TInstance instance)
	{
		if (instance is null)
			throw new ArgumentNullException(nameof(instance));

		if (_canRecycleCallback is not null && !_canRecycleCallback(instance))
			return false;

		// Cleanup runs before the capacity check, so an instance turned away because the pool is
		// full has already been cleaned up; e.g. with capacity 2 and two pooled instances, a third
		// is cleaned, then rejected.
		_cleanupCallback?.Invoke(instance);
		// ReSharper disable once InvertIf
		if (_maxCapacity != 0 && _stack.Count >= _maxCapacity)
			return false;

		_stack.Push(instance);
		return true;
	}

	protected abstract TInstance CreateInstance();

	private TInstance PopOrCreateInstance()
	{
		return _stack.Count == 0 ? CreateInstance() : _stack.Pop();
	}

	/// <summary>
	/// An instance implementing both interfaces is only disposed synchronously; async disposal
	/// blocks the calling thread until DisposeAsync completes. Returns false when the instance is
	/// not disposable at all.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	private static bool DisposeInstance(TInstance instance, bool suppressExceptions = false)
	{
		if (instance is IDisposable disposable)
		{
			if (suppressExceptions is not true)
			{
				disposable.Dispose();
			}
			else
			{
				try { disposable.Dispose(); }
				catch {/*ignore errors*/}
			}

			return true;
		}
		if (instance is IAsyncDisposable asyncDisposable)
		{
			if (suppressExceptions is not true)
			{
				asyncDisposable.DisposeAsync().AsTask().Wait();
			}
			else
			{
				try { asyncDisposable.DisposeAsync().AsTask().Wait(); }
				catch {/*ignore errors*/}
			}

			return true;
		}

		return false;
	}
}

internal sealed class CoreInstancePoolNewInstance<TInstance> :
	CoreInstancePoolBase<TInstance>
	where TInstance : new()
{
	internal CoreInstancePoolNewInstance(int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{ }

	protected override TInstance CreateInstance()
	{
		return new TInstance();
	}
}

internal sealed class CoreInstancePoolUseCallback<TInstance> :
	CoreInstancePoolBase<TInstance>
{
	private readonly Func<TInstance> _createInstanceCallback;

	internal CoreInstancePoolUseCallback(Func<TInstance> createInstanceCallback, int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{
		if (createInstanceCallback is null)
			throw new ArgumentNullException(nameof(createInstanceCallback));

		_createInstanceCallback = createInstanceCallback;
	}

	protected override TInstance CreateInstance()
	{
		return _createInstanceCallback();
	}
}

internal sealed class CoreInstancePoolUseFactory<TInstance> :
	CoreInstancePoolBase<TInstance>
{
	private readonly ICoreInstanceFactory<TInstance> _factory;

	internal CoreInstancePoolUseFactory(ICoreInstanceFactory<TInstance> factory, int maxCapacity, Action<TInstance>? prepareCallback,
		Func<TInstance, bool>? canRecycleCallback, Action<TInstance>? cleanupCallback, bool tryDispose) :
		base(maxCapacity, prepareCallback, canRecycleCallback, cleanupCallback, tryDispose)
	{
		if (factory is null)
			throw new ArgumentNullException(nameof(factory));

		_factory = factory;
	}

	protected override TInstance CreateInstance()
	{
		return _factory.CreateInstance();
	}
}
