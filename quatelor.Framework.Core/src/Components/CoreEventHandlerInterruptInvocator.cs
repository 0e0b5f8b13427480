using System;
using System.Collections.Generic;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Holds the interrupt registrations that the registry linked to it and asks them, in the order
	/// they were linked, before each handler call; the first one that returns true interrupts the
	/// call. The registry changes the links under its own lock; a call reads a snapshot.
	/// </summary>
	internal abstract class CoreEventHandlerInterruptInvocatorBase : ICoreEventHandlerInterruptInvocator
	{
		private readonly CoreExclusiveLockSlim _lock;
		private CoreEventHandlerInterruptRegistrationBase[] _registrations;

		protected CoreEventHandlerInterruptInvocatorBase(ICoreLockFactory lockFactory, Type typeOfTarget, Type typeOfEventArgs)
		{
			if (lockFactory is null)
			{
				throw new ArgumentNullException(nameof(lockFactory));
			}

			_lock = lockFactory.CreateExclusiveLock();
			_registrations = [];
			TypeOfTarget = typeOfTarget ?? throw new ArgumentNullException(nameof(typeOfTarget));
			TypeOfEventArgs = typeOfEventArgs ?? throw new ArgumentNullException(nameof(typeOfEventArgs));
		}

		/// <summary>
		/// The target type of the handlers this invocator serves; object means any.
		/// </summary>
		internal Type TypeOfTarget { get; }

		/// <summary>
		/// The event data type of the handlers this invocator serves; object means any.
		/// </summary>
		internal Type TypeOfEventArgs { get; }

		public bool InvokeInterrupt(ICoreEventInvocator eventInvocator, object target, object sender, object e, int count)
		{
			foreach (CoreEventHandlerInterruptRegistrationBase registration in _registrations)
			{
				if (registration.Invoke(eventInvocator, target, sender, e, count))
				{
					return true;
				}
			}

			return false;
		}

		internal void Add(CoreEventHandlerInterruptRegistrationBase registration) => AddRange([registration]);

		internal void AddRange(IEnumerable<CoreEventHandlerInterruptRegistrationBase> registrations)
		{
			_lock.EnterLock();
			try
			{
				List<CoreEventHandlerInterruptRegistrationBase> result = new(_registrations);
				result.AddRange(registrations);
				_registrations = result.ToArray();
			}
			finally
			{
				_lock.ExitLock();
			}
		}

		internal void Remove(CoreEventHandlerInterruptRegistrationBase registration)
		{
			_lock.EnterLock();
			try
			{
				int index = Array.IndexOf(_registrations, registration);
				if (index >= 0)
				{
					List<CoreEventHandlerInterruptRegistrationBase> result = new(_registrations);
					result.RemoveAt(index);
					_registrations = result.ToArray();
				}
			}
			finally
			{
				_lock.ExitLock();
			}
		}

		/// <summary>
		/// Unlinks every registration and tells each one through onDropped.
		/// </summary>
		internal void DropRegistrations(Action<CoreEventHandlerInterruptRegistrationBase> onDropped)
		{
			CoreEventHandlerInterruptRegistrationBase[] registrations;
			_lock.EnterLock();
			try
			{
				registrations = _registrations;
				_registrations = [];
			}
			finally
			{
				_lock.ExitLock();
			}

			foreach (CoreEventHandlerInterruptRegistrationBase registration in registrations)
			{
				onDropped(registration);
			}
		}
	}

	/// <summary>
	/// Serves handlers of any target and event data type.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptInvocator : CoreEventHandlerInterruptInvocatorBase
	{
		public CoreEventHandlerInterruptInvocator(ICoreLockFactory lockFactory)
			: base(lockFactory, typeof(object), typeof(object))
		{
		}
	}

	/// <summary>
	/// Serves handlers of one target type and one event data type.
	/// </summary>
	internal sealed class CoreEventHandlerInterruptInvocator<TTarget, TEventArgs> : CoreEventHandlerInterruptInvocatorBase, ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs>
	{
		public CoreEventHandlerInterruptInvocator(ICoreLockFactory lockFactory)
			: base(lockFactory, typeof(TTarget), typeof(TEventArgs))
		{
		}

		public bool InvokeInterrupt(ICoreEventInvocator<TTarget, TEventArgs> eventInvocator, TTarget target, object sender, TEventArgs e, int count)
			=> InvokeInterrupt((ICoreEventInvocator)eventInvocator, target!, sender, e!, count);
	}

	/// <summary>
	/// Serves handlers of one target type; typeOfEventArgs narrows the event data type (object for
	/// any).
	/// </summary>
	internal sealed class CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget> : CoreEventHandlerInterruptInvocatorBase, ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>
	{
		public CoreEventHandlerInterruptInvocatorTargetSpecific(ICoreLockFactory lockFactory, Type typeOfEventArgs)
			: base(lockFactory, typeof(TTarget), typeOfEventArgs)
		{
		}

		public bool InvokeInterrupt(ICoreEventInvocatorTargetSpecific<TTarget> eventInvocator, TTarget target, object sender, object e, int count)
			=> InvokeInterrupt((ICoreEventInvocator)eventInvocator, target!, sender, e, count);
	}

	/// <summary>
	/// Serves handlers of one event data type; typeOfTarget narrows the target type (object for
	/// any).
	/// </summary>
	internal sealed class CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs> : CoreEventHandlerInterruptInvocatorBase, ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>
	{
		public CoreEventHandlerInterruptInvocatorEventSpecific(ICoreLockFactory lockFactory, Type typeOfTarget)
			: base(lockFactory, typeOfTarget, typeof(TEventArgs))
		{
		}

		public bool InvokeInterrupt(ICoreEventInvocatorEventSpecific<TEventArgs> eventInvocator, object target, object sender, TEventArgs e, int count)
			=> InvokeInterrupt((ICoreEventInvocator)eventInvocator, target, sender, e!, count);
	}
}
