/*
 * Declares a registry for event-handler interrupts. Registering a delegate returns an owner token,
 * and asking for an invocator returns an owner token that wraps the invocator. The root interface
 * takes either an untyped Delegate with optional target and event-args Types, or a delegate typed
 * on both. TargetSpecific and EventSpecific expose the same register and get pair for delegates
 * that are generic over only one side.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreEventHandlerInterruptRegistry
{
	ICoreEventHandlerInterruptRegistryTargetSpecific TargetSpecific { get; }
	ICoreEventHandlerInterruptRegistryEventSpecific EventSpecific { get; }

	/// <summary>
	/// Takes a plain Delegate, so the target and event-args types can be supplied as Type values
	/// when they are unknown at compile time. All three extra arguments default to null.
	/// </summary>
	ICoreOwnerToken RegisterInterrupt(Delegate interrupt, NCObject? fallbackObject = null, Type? typeOfTarget = null, Type? typeOfEventArgs = null);
	ICoreOwnerToken RegisterInterrupt(procEventHandlerInterrupt interrupt);
	ICoreOwnerToken RegisterInterrupt<TTarget, TEventArgs>(procEventHandlerInterrupt<TTarget, TEventArgs> interrupt);

	/// <summary>
	/// Takes the same optional arguments as the untyped RegisterInterrupt and hands the invocator
	/// back inside an owner token rather than bare.
	/// </summary>
	ICoreOwnerToken<ICoreEventHandlerInterruptInvocator> GetInvocator(NCObject? fallbackObject = null, Type? typeOfTarget = null, Type? typeOfEventArgs = null);
	ICoreOwnerToken<ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs>> GetInvocator<TTarget, TEventArgs>();
}

public interface ICoreEventHandlerInterruptRegistryTargetSpecific
{
	/// <summary>
	/// The delegate is generic only over the target. The overloads below name the event-args side
	/// with one Type or with a params array of Types.
	/// </summary>
	ICoreOwnerToken RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt);

	ICoreOwnerToken RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt, Type typeOfEventArgs);

	/// <summary>
	/// Because the array is params, one delegate can be registered against several event-args types
	/// in a single call.
	/// </summary>
	ICoreOwnerToken RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt, params Type[] typesOfEventArgs);

	ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>> GetInvocator<TTarget>();

	ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>> GetInvocator<TTarget>(Type typeOfEventArgs);
}

public interface ICoreEventHandlerInterruptRegistryEventSpecific
{
	/// <summary>
	/// Mirror of the target-specific group: the delegate fixes the event-args type, and targets are
	/// named by Type.
	/// </summary>
	ICoreOwnerToken RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt);

	ICoreOwnerToken RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt, Type typeOfTarget);

	ICoreOwnerToken RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt, params Type[] typesOfTargets);

	ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>> GetInvocator<TEventArgs>();

	ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>> GetInvocator<TEventArgs>(Type typeOfTarget);
}
