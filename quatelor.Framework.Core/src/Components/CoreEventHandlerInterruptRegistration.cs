using System;
using System.Collections.Generic;

using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// One registered interrupt. The registry links it to every invocator it may apply to; at each
	/// call it checks the actual invocator, target and event data and calls the interrupt only when
	/// they fit its types.
	/// </summary>
	internal abstract class CoreEventHandlerInterruptRegistrationBase
	{
		private List<CoreEventHandlerInterruptInvocatorBase>? _interruptInvocators;

		/// <summary>
		/// The invocators this registration is linked to.
		/// </summary>
		internal List<CoreEventHandlerInterruptInvocatorBase> InterruptInvocators => _interruptInvocators ??= new List<CoreEventHandlerInterruptInvocatorBase>();

		internal bool HasInterruptInvocators => _interruptInvocators is { Count: > 0 };

		internal abstract bool IsMatch(CoreEventHandlerInterruptInvocatorBase interruptInvocator);

		/// <summary>
		/// True when the interrupt ran and asked to skip the handler call.
		/// </summary>
		internal abstract bool Invoke(ICoreEventInvocator eventInvocator, object? target, object? sender, object? e, int count);

		/// <summary>
		/// Two types may meet in one call when one is assignable to the other, or when either is
		/// an interface.
		/// </summary>
		protected static bool CanOverlap(Type expectedType, Type actualType)
		{
			return expectedType.IsAssignableFrom(actualType) || actualType.IsAssignableFrom(expectedType) || expectedType.IsInterface || actualType.IsInterface;
		}

		protected static bool TryCast<T>(object? value, out T result)
		{
			if (value is T typedValue)
			{
				result = typedValue;
				return true;
			}

			result = default!;
			return value is null && result is null;
		}
	}

	/// <summary>
	/// An untyped interrupt: it applies to every handler call.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptRegistration(procEventHandlerInterrupt interrupt) : CoreEventHandlerInterruptRegistrationBase
	{
		internal override bool IsMatch(CoreEventHandlerInterruptInvocatorBase interruptInvocator) => true;

		internal override bool Invoke(ICoreEventInvocator eventInvocator, object? target, object? sender, object? e, int count)
			=> interrupt(eventInvocator, target!, sender!, e!, count);
	}

	/// <summary>
	/// An interrupt for handlers of the target type TTarget with event data of type TEventArgs.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptRegistration<TTarget, TEventArgs>(procEventHandlerInterrupt<TTarget, TEventArgs> interrupt) : CoreEventHandlerInterruptRegistrationBase
	{
		internal override bool IsMatch(CoreEventHandlerInterruptInvocatorBase interruptInvocator)
			=> CanOverlap(typeof(TTarget), interruptInvocator.TypeOfTarget) && CanOverlap(typeof(TEventArgs), interruptInvocator.TypeOfEventArgs);

		internal override bool Invoke(ICoreEventInvocator eventInvocator, object? target, object? sender, object? e, int count)
			=> eventInvocator is ICoreEventInvocator<TTarget, TEventArgs> typedInvocator
				&& TryCast(target, out TTarget typedTarget)
				&& TryCast(e, out TEventArgs typedEventArgs)
				&& interrupt(typedInvocator, typedTarget, sender!, typedEventArgs, count);
	}

	/// <summary>
	/// An interrupt for handlers of the target type TTarget; a type pattern can narrow the event
	/// data types.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptRegistrationTargetSpecific<TTarget> : CoreEventHandlerInterruptRegistrationBase
	{
		private readonly procEventHandlerInterruptTargetSpecific<TTarget> _interrupt;
		private readonly CoreEventHandlerTypePattern? _typesOfEventArgs;

		public CoreEventHandlerInterruptRegistrationTargetSpecific(procEventHandlerInterruptTargetSpecific<TTarget> interrupt)
			: this(interrupt, null)
		{
		}

		public CoreEventHandlerInterruptRegistrationTargetSpecific(procEventHandlerInterruptTargetSpecific<TTarget> interrupt, CoreEventHandlerTypePattern? typesOfEventArgs)
		{
			_interrupt = interrupt;
			_typesOfEventArgs = typesOfEventArgs;
		}

		internal override bool IsMatch(CoreEventHandlerInterruptInvocatorBase interruptInvocator)
			=> CanOverlap(typeof(TTarget), interruptInvocator.TypeOfTarget);

		internal override bool Invoke(ICoreEventInvocator eventInvocator, object? target, object? sender, object? e, int count)
			=> eventInvocator is ICoreEventInvocatorTargetSpecific<TTarget> typedInvocator
				&& (_typesOfEventArgs?.IsMatch(eventInvocator.TypeOfEventArgs) ?? true)
				&& TryCast(target, out TTarget typedTarget)
				&& _interrupt(typedInvocator, typedTarget, sender!, e!, count);
	}

	/// <summary>
	/// An interrupt for handlers with event data of type TEventArgs; a type pattern can narrow the
	/// target types.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptRegistrationEventSpecific<TEventArgs> : CoreEventHandlerInterruptRegistrationBase
	{
		private readonly procEventHandlerInterruptEventSpecific<TEventArgs> _interrupt;
		private readonly CoreEventHandlerTypePattern? _typesOfTargets;

		public CoreEventHandlerInterruptRegistrationEventSpecific(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt)
			: this(interrupt, null)
		{
		}

		public CoreEventHandlerInterruptRegistrationEventSpecific(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt, CoreEventHandlerTypePattern? typesOfTargets)
		{
			_interrupt = interrupt;
			_typesOfTargets = typesOfTargets;
		}

		internal override bool IsMatch(CoreEventHandlerInterruptInvocatorBase interruptInvocator)
			=> CanOverlap(typeof(TEventArgs), interruptInvocator.TypeOfEventArgs);

		internal override bool Invoke(ICoreEventInvocator eventInvocator, object? target, object? sender, object? e, int count)
			=> eventInvocator is ICoreEventInvocatorEventSpecific<TEventArgs> typedInvocator
				&& (_typesOfTargets?.IsMatch(eventInvocator.TypeOfTarget) ?? true)
				&& TryCast(e, out TEventArgs typedEventArgs)
				&& _interrupt(typedInvocator, target!, sender!, typedEventArgs, count);
	}
}
