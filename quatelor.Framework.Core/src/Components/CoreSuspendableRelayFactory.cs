/*
 * Creates action relays that all share the lock factory and instance-pool factory given at
 * construction. The non-generic overload wraps a plain action. The generic overloads accept an
 * action that takes either a single parameter or a list or sequence of parameters, plus an
 * optional equality comparer for parameters. Each method rejects a null action before constructing
 * the relay, and the exception handler and comparer are passed on even when null.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreSuspendableRelayFactory : ICoreSuspendableRelayFactory
	{
		// Fields

		private readonly ICoreLockFactory _lockFactory;
		private readonly ICoreInstancePoolFactory _instancePoolFactory;

		// Constructors

		public CoreSuspendableRelayFactory(
			ICoreLockFactory lockFactory,
			ICoreInstancePoolFactory instancePoolFactory)
		{
			if (lockFactory == null) throw new ArgumentNullException(nameof(lockFactory));
			if (instancePoolFactory == null) throw new ArgumentNullException(nameof(instancePoolFactory));

			_lockFactory = lockFactory;
			_instancePoolFactory = instancePoolFactory;
		}

		// Methods

		// Methods -> ICoreSuspendableRelayFactory

		public ICoreActionRelay CreateActionRelay(
			Action action,
			NCObject a = null,
			Action<Exception> exceptionHandler = null)
		{
			// The non-generic relay receives only the lock factory, while the instance-pool
			// factory goes only to the generic relays.
			if (action == null) throw new ArgumentNullException(nameof(action));

			return
				new CoreActionRelay(
					lockFactory: _lockFactory,
					action: action,
					exceptionHandler: exceptionHandler);
		}

		public ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(
			Action<TParameter> action,
			NCObject a = null,
			Action<Exception> exceptionHandler = null,
			IEqualityComparer<TParameter> parameterEqualityComparer = null)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));

			// All four generic overloads call the CoreActionRelay constructor with the same
			// arguments, and the action's delegate type decides which constructor overload is
			// chosen.
			return
				new CoreActionRelay<TParameter>(
					_lockFactory,
					_instancePoolFactory,
					action,
					exceptionHandler,
					parameterEqualityComparer);
		}

		/// <summary>
		/// This overload and the next two take an action over a collection, while TParameter stays
		/// the element type that the comparer applies to.
		/// </summary>
		public ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(
			Action<ICoreReadOnlyList<TParameter>> action,
			NCObject a = null,
			Action<Exception> exceptionHandler = null,
			IEqualityComparer<TParameter> parameterEqualityComparer = null)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));

			return
				new CoreActionRelay<TParameter>(
					_lockFactory,
					_instancePoolFactory,
					action,
					exceptionHandler,
					parameterEqualityComparer);
		}

		public ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(
			Action<IReadOnlyList<TParameter>> action,
			NCObject a = null,
			Action<Exception> exceptionHandler = null,
			IEqualityComparer<TParameter> parameterEqualityComparer = null)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));

			return
				new CoreActionRelay<TParameter>(
					_lockFactory,
					_instancePoolFactory,
					action,
					exceptionHandler,
					parameterEqualityComparer);
		}

		public ICoreActionRelay<TParameter> CreateActionRelay<TParameter>(
			Action<IEnumerable<TParameter>> action,
			NCObject a = null,
			Action<Exception> exceptionHandler = null,
			IEqualityComparer<TParameter> parameterEqualityComparer = null)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));

			return
				new CoreActionRelay<TParameter>(
					_lockFactory,
					_instancePoolFactory,
					action,
					exceptionHandler,
					parameterEqualityComparer);
		}
	}
}
