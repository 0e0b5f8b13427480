/*
 * Builds instance pools, each in a plain and a disposable variant. The generic overloads take new
 * instances from one of three sources: the parameterless constructor required by new(), a
 * callback, or an ICoreInstanceFactory. The non-generic overloads repeat those six shapes with a
 * Type and untyped Delegate hooks. All overloads share the same optional settings: a fallback
 * object, a maximum capacity that defaults to 0, prepare, canRecycle and cleanup hooks, and a
 * thread-safety flag that defaults to true.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreInstancePoolFactory
{
	// Generic
	ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	)
		where TInstance : new();

	/// <summary>
	/// Same settings as the overload above, but it returns the disposable pool interface.
	/// </summary>
	ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<
		TInstance
	>(
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	)
		where TInstance : new();

	/// <summary>
	/// Supplying the creation callback removes the new() constraint, so types without a public
	/// parameterless constructor can be pooled.
	/// </summary>
	ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(
		Func<TInstance> createInstanceCallback,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	);

	ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<
		TInstance
	>(
		Func<TInstance> createInstanceCallback,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	);

	/// <summary>
	/// Creation goes through a typed ICoreInstanceFactory, which likewise avoids the new()
	/// constraint.
	/// </summary>
	ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(
		ICoreInstanceFactory<TInstance> factory,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	);

	ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<
		TInstance
	>(
		ICoreInstanceFactory<TInstance> factory,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Action<TInstance>? prepare = null,
		Func<TInstance, bool>? canRecycle = null,
		Action<TInstance>? cleanup = null,
		bool isThreadSafe = true
	);

	// Non-Generic
	ICoreInstancePool CreateInstancePool(
		Type typeOfInstance,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);

	/// <summary>
	/// In the non-generic forms, prepare, canRecycle and cleanup are plain Delegate values. The
	/// compiler therefore does not check their signatures against typeOfInstance.
	/// </summary>
	ICoreInstancePoolDisposable CreateInstancePoolDisposable(
		Type typeOfInstance,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);

	/// <summary>
	/// The callback is an untyped Delegate. Nothing at compile time ensures that it returns
	/// typeOfInstance.
	/// </summary>
	ICoreInstancePool CreateInstancePool(
		Type typeOfInstance,
		Delegate createInstanceCallback,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);

	ICoreInstancePoolDisposable CreateInstancePoolDisposable(
		Type typeOfInstance,
		Delegate createInstanceCallback,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);

	/// <summary>
	/// Takes the non-generic factory, which reports its own TypeOfInstance alongside the
	/// typeOfInstance argument.
	/// </summary>
	ICoreInstancePool CreateInstancePool(
		Type typeOfInstance,
		ICoreInstanceFactory factory,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);

	ICoreInstancePoolDisposable CreateInstancePoolDisposable(
		Type typeOfInstance,
		ICoreInstanceFactory factory,
		NCObject? fallbackObject = null,
		int maxCapacity = 0,
		Delegate? prepare = null,
		Delegate? canRecycle = null,
		Delegate? cleanup = null,
		bool isThreadSafe = true
	);
}
