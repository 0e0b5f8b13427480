/*
 * Keeps a set of event handler interrupt registrations and a set of live invocators, and links
 * each registration to every live invocator it matches, in both directions. Registering adds the
 * registration and attaches it to each matching live invocator. Asking for an invocator takes a
 * cached instance for its kind and type pair, counts the hand-out, and on the first hand-out
 * attaches every matching registration. Both paths return relay tokens that route back to a Remove
 * method, which undoes the links: a registration leaves its invocators at once, an invocator only
 * when its last hand-out comes back. One exclusive lock guards the set, the counts and the
 * per-registration invocator lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Registry for registering custom event handler interrupts and creating invocators that use these
	/// interrupts.
	/// </summary>
	/// <remarks>
	/// Instances of <see cref="ICoreEventHandlerInterruptRegistry"/> are thread-safe.
	/// </remarks>
	public sealed class CoreEventHandlerInterruptRegistry : ICoreEventHandlerInterruptRegistry, ICoreEventHandlerInterruptRegistryTargetSpecific, ICoreEventHandlerInterruptRegistryEventSpecific
	{
		/// <inheritdoc/>
		public ICoreEventHandlerInterruptRegistryTargetSpecific TargetSpecific => this;

		/// <inheritdoc/>
		public ICoreEventHandlerInterruptRegistryEventSpecific EventSpecific => this;

		/// <summary>
		/// Builds every token returned by the registration and hand-out paths.
		/// </summary>
		private readonly ICoreOwnerTokenFactory _tokenFactory;
		/// <summary>
		/// Kept after construction because every invocator built later, by the Lazy or by the
		/// by-key factories, receives it.
		/// </summary>
		private readonly ICoreLockFactory _lockFactory;

		/// <summary>
		/// Serializes every change to _interruptRegistrations, _interruptInvocators and the
		/// InterruptInvocators lists of registrations; the by-key caches below are read and filled
		/// outside it.
		/// </summary>
		private readonly CoreExclusiveLockSlim _lock;
		/// <summary>
		/// Every registration whose removal has not run yet; an invocator is matched against this
		/// set on its first hand-out.
		/// </summary>
		private readonly HashSet<CoreEventHandlerInterruptRegistrationBase> _interruptRegistrations;
		/// <summary>
		/// The live invocators, each with the number of its tokens still handed out.
		/// </summary>
		private readonly Dictionary<CoreEventHandlerInterruptInvocatorBase, int> _interruptInvocators;
		/// <summary>
		/// The one invocator for interrupts bound to neither a target type nor an event args type;
		/// the default Lazy mode builds it once with CreateInterruptInvocator on the first untyped
		/// GetInvocator call, even under concurrent first calls.
		/// </summary>
		private readonly Lazy<CoreEventHandlerInterruptInvocator> _interruptInvocator;
		/// <summary>
		/// Typed invocators by (target, event args) pair. Entries are never removed here, so an
		/// invocator whose count fell to zero is handed out again as the same instance and linked
		/// again as new.
		/// </summary>
		private readonly ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase> _interruptInvocatorByKey;
		/// <summary>
		/// Target-specific invocators; a request naming only a target uses typeof(object) as the
		/// event args half of the key, so GetInvocator(typeOfTarget: T) and
		/// TargetSpecific.GetInvocator&lt;T&gt;() share one entry.
		/// </summary>
		private readonly ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase> _targetSpecificInterruptInvocatorByKey;
		/// <summary>
		/// Event-specific invocators; a request naming only event args uses typeof(object) as the
		/// target half of the key, so the untyped and the generic event-specific requests share one
		/// entry.
		/// </summary>
		private readonly ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase> _eventSpecificInterruptInvocatorByKey;

		/// <summary>
		/// Creates a new event handler interrupt registry instance.
		/// </summary>
		/// <param name="tokenFactory">The token factory to use.</param>
		/// <param name="lockFactory">The lock factory to use.</param>
		public CoreEventHandlerInterruptRegistry(ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory)
		{
			// Both factories are required: the token factory builds every returned token, and the
			// lock factory builds the lock here and every invocator later.
			if (tokenFactory is null)
			{
				throw new ArgumentNullException(nameof(tokenFactory));
			}

			if (lockFactory is null)
			{
				throw new ArgumentNullException(nameof(lockFactory));
			}

			_tokenFactory = tokenFactory;
			_lockFactory = lockFactory;

			_lock = lockFactory.CreateExclusiveLock();
			_interruptRegistrations = new HashSet<CoreEventHandlerInterruptRegistrationBase>();
			_interruptInvocators = new Dictionary<CoreEventHandlerInterruptInvocatorBase, int>();
			_interruptInvocator = new Lazy<CoreEventHandlerInterruptInvocator>(CreateInterruptInvocator);
			_interruptInvocatorByKey = new ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase>();
			_targetSpecificInterruptInvocatorByKey = new ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase>();
			_eventSpecificInterruptInvocatorByKey = new ConcurrentDictionary<(Type TypeOfTarget, Type TypeOfEventArgs), CoreEventHandlerInterruptInvocatorBase>();
		}

		// IMPLEMENTATION

		/// <inheritdoc/>
		public ICoreOwnerToken RegisterInterrupt(Delegate interrupt, NCObject? namedArgumentsOnly = null, Type? typeOfTarget = null, Type? typeOfEventArgs = null)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			CoreEventHandlerInterruptRegistrationBase interruptRegistration;
			// Picks the registration kind from which types are given: both give a typed
			// registration, target alone a target-specific one, event args alone an event-specific
			// one, neither the untyped one.
			if (typeOfTarget is not null)
			{
				if (typeOfEventArgs is not null)
				{
					// Example: typeOfTarget typeof(string) and typeOfEventArgs typeof(EventArgs)
					// give CoreEventHandlerInterruptRegistration<string, EventArgs>, and the
					// interrupt must then be a procEventHandlerInterrupt<string, EventArgs>.
					Type interruptRegistrationType = typeof(CoreEventHandlerInterruptRegistration<,>).MakeGenericType(typeOfTarget, typeOfEventArgs);
					Type interruptType = typeof(procEventHandlerInterrupt<,>).MakeGenericType(typeOfTarget, typeOfEventArgs);
					// A delegate of another type throws CoreInvalidCastException before any
					// registration is built or stored, so the registry is left unchanged.
					if (!interruptType.IsInstanceOfType(interrupt))
					{
						throw new CoreInvalidCastException(interrupt.GetType(), interruptType);
					}

					interruptRegistration = (CoreEventHandlerInterruptRegistrationBase)interruptRegistrationType.CreateInstance(interrupt);
				}
				else
				{
					Type interruptRegistrationType = typeof(CoreEventHandlerInterruptRegistrationTargetSpecific<>).MakeGenericType(typeOfTarget);
					Type interruptType = typeof(procEventHandlerInterruptTargetSpecific<>).MakeGenericType(typeOfTarget);
					if (!interruptType.IsInstanceOfType(interrupt))
					{
						throw new CoreInvalidCastException(interrupt.GetType(), interruptType);
					}

					interruptRegistration = (CoreEventHandlerInterruptRegistrationBase)interruptRegistrationType.CreateInstance(interrupt);
				}
			}
			else if (typeOfEventArgs is not null)
			{
				Type interruptRegistrationType = typeof(CoreEventHandlerInterruptRegistrationEventSpecific<>).MakeGenericType(typeOfEventArgs);
				Type interruptType = typeof(procEventHandlerInterruptEventSpecific<>).MakeGenericType(typeOfEventArgs);
				if (!interruptType.IsInstanceOfType(interrupt))
				{
					throw new CoreInvalidCastException(interrupt.GetType(), interruptType);
				}

				interruptRegistration = (CoreEventHandlerInterruptRegistrationBase)interruptRegistrationType.CreateInstance(interrupt);
			}
			else
			{
				// With no types given the delegate must be a procEventHandlerInterrupt; any other
				// delegate makes this cast throw InvalidCastException.
				interruptRegistration = new CoreEventHandlerInterruptRegistration((procEventHandlerInterrupt)interrupt);
			}

			return AddInterruptRegistration(interruptRegistration);
		}

		/// <inheritdoc/>
		public ICoreOwnerToken RegisterInterrupt(procEventHandlerInterrupt interrupt)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistration(interrupt));
		}

		/// <inheritdoc/>
		public ICoreOwnerToken RegisterInterrupt<TTarget, TEventArgs>(procEventHandlerInterrupt<TTarget, TEventArgs> interrupt)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			// Gives the same registration as the Delegate overload with both types, but the
			// compiler checks the delegate type, so no reflection is needed.
			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistration<TTarget, TEventArgs>(interrupt));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryTargetSpecific.RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationTargetSpecific<TTarget>(interrupt));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryTargetSpecific.RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt, Type typeOfEventArgs)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			if (typeOfEventArgs is null)
			{
				throw new ArgumentNullException(nameof(typeOfEventArgs));
			}

			// The one type is wrapped in a pattern so this overload and the params overload below
			// reach the same registration constructor.
			CoreEventHandlerTypePattern typesOfEventArgs = CoreEventHandlerTypePattern.Create(typeOfEventArgs);
			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationTargetSpecific<TTarget>(interrupt, typesOfEventArgs));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryTargetSpecific.RegisterInterrupt<TTarget>(procEventHandlerInterruptTargetSpecific<TTarget> interrupt, params Type[] typesOfEventArgs)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			if (typesOfEventArgs is null)
			{
				throw new ArgumentNullException(nameof(typesOfEventArgs));
			}

			CoreEventHandlerTypePattern typesOfEventArgsPattern = CoreEventHandlerTypePattern.Create(typesOfEventArgs, nameof(typesOfEventArgs));
			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationTargetSpecific<TTarget>(interrupt, typesOfEventArgsPattern));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryEventSpecific.RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationEventSpecific<TEventArgs>(interrupt));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryEventSpecific.RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt, Type typeOfTarget)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			if (typeOfTarget is null)
			{
				throw new ArgumentNullException(nameof(typeOfTarget));
			}

			// The one target type is wrapped in a pattern so this overload and the params overload
			// below reach the same registration constructor.
			CoreEventHandlerTypePattern typesOfTargets = CoreEventHandlerTypePattern.Create(typeOfTarget);
			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationEventSpecific<TEventArgs>(interrupt, typesOfTargets));
		}

		/// <inheritdoc/>
		ICoreOwnerToken ICoreEventHandlerInterruptRegistryEventSpecific.RegisterInterrupt<TEventArgs>(procEventHandlerInterruptEventSpecific<TEventArgs> interrupt, params Type[] typesOfTargets)
		{
			if (interrupt is null)
			{
				throw new ArgumentNullException(nameof(interrupt));
			}

			if (typesOfTargets is null)
			{
				throw new ArgumentNullException(nameof(typesOfTargets));
			}

			CoreEventHandlerTypePattern typesOfTargetsPattern = CoreEventHandlerTypePattern.Create(typesOfTargets, nameof(typesOfTargets));
			return AddInterruptRegistration(new CoreEventHandlerInterruptRegistrationEventSpecific<TEventArgs>(interrupt, typesOfTargetsPattern));
		}

		/// <inheritdoc/>
		public ICoreOwnerToken<ICoreEventHandlerInterruptInvocator> GetInvocator(NCObject? namedArgumentsOnly = null, Type? typeOfTarget = null, Type? typeOfEventArgs = null)
		{
			CoreEventHandlerInterruptInvocatorBase interruptInvocator;
			// Mirrors RegisterInterrupt's choice of kind; a missing half of the pair becomes
			// typeof(object) in the cache key, and with no types at all the single Lazy invocator
			// is used.
			if (typeOfTarget is not null)
			{
				if (typeOfEventArgs is not null)
				{
					interruptInvocator = GetInterruptInvocator(typeOfTarget, typeOfEventArgs);
				}
				else
				{
					interruptInvocator = GetTargetSpecificInterruptInvocator(typeOfTarget, typeof(object));
				}
			}
			else if (typeOfEventArgs is not null)
			{
				interruptInvocator = GetEventSpecificInterruptInvocator(typeof(object), typeOfEventArgs);
			}
			else
			{
				interruptInvocator = _interruptInvocator.Value;
			}

			// Each call hands out the cached invocator again and returns a new token;
			// the shared instance is not copied.
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocator, CoreEventHandlerInterruptInvocatorBase>(interruptInvocator);
		}

		/// <inheritdoc/>
		public ICoreOwnerToken<ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs>> GetInvocator<TTarget, TEventArgs>()
		{
			// Shares its cache with the Type-based overload: both key on (TTarget, TEventArgs),
			// and the reflection path builds this same closed type, so the cast in
			// GetInterruptInvocator holds.
			CoreEventHandlerInterruptInvocator<TTarget, TEventArgs> interruptInvocator = GetInterruptInvocator<TTarget, TEventArgs>();
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs>, CoreEventHandlerInterruptInvocator<TTarget, TEventArgs>>(interruptInvocator);
		}

		/// <inheritdoc/>
		ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>> ICoreEventHandlerInterruptRegistryTargetSpecific.GetInvocator<TTarget>()
		{
			CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget> interruptInvocator = GetTargetSpecificInterruptInvocator<TTarget>(typeof(object));
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>, CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>>(interruptInvocator);
		}

		/// <inheritdoc/>
		ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>> ICoreEventHandlerInterruptRegistryTargetSpecific.GetInvocator<TTarget>(Type typeOfEventArgs)
		{
			if (typeOfEventArgs is null)
			{
				throw new ArgumentNullException(nameof(typeOfEventArgs));
			}

			CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget> interruptInvocator = GetTargetSpecificInterruptInvocator<TTarget>(typeOfEventArgs);
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>, CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>>(interruptInvocator);
		}

		/// <inheritdoc/>
		ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>> ICoreEventHandlerInterruptRegistryEventSpecific.GetInvocator<TEventArgs>()
		{
			CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs> interruptInvocator = GetEventSpecificInterruptInvocator<TEventArgs>(typeof(object));
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>, CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>>(interruptInvocator);
		}

		/// <inheritdoc/>
		ICoreOwnerToken<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>> ICoreEventHandlerInterruptRegistryEventSpecific.GetInvocator<TEventArgs>(Type typeOfTarget)
		{
			if (typeOfTarget is null)
			{
				throw new ArgumentNullException(nameof(typeOfTarget));
			}

			CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs> interruptInvocator = GetEventSpecificInterruptInvocator<TEventArgs>(typeOfTarget);
			return AddInterruptInvocator<ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>, CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>>(interruptInvocator);
		}

		// HELPER

		private ICoreOwnerToken AddInterruptRegistration(CoreEventHandlerInterruptRegistrationBase interruptRegistration)
		{
			// Storing and linking happen under one lock hold, so an invocator on its first
			// hand-out either finds this registration in the set or is linked to it here, never
			// both.
			_lock.EnterLock();
			try
			{
				_interruptRegistrations.Add(interruptRegistration);

				List<CoreEventHandlerInterruptInvocatorBase>? wasAddedTo = null;
				// Only live invocators, those with a token out, are matched; a cached one with a
				// count of zero is skipped and picks the registration up when handed out again.
				foreach (CoreEventHandlerInterruptInvocatorBase interruptInvocator in _interruptInvocators.Keys.Where(interruptRegistration.IsMatch))
				{
					interruptInvocator.Add(interruptRegistration);

					// The registration's own list is fetched on the first match only; it records
					// each invocator so removal can reach them without scanning all invocators.
					wasAddedTo ??= interruptRegistration.InterruptInvocators;
					wasAddedTo.Add(interruptInvocator);
				}
			}
			finally
			{
				_lock.ExitLock();
			}

			// The token is built after the lock is left; it carries the registration and is set to
			// call RemoveInterruptRegistration with it.
			return _tokenFactory.RelayToken
				.WithInstance(interruptRegistration)
				.Call(RemoveInterruptRegistration)
				.Create();
		}

		private void RemoveInterruptRegistration(CoreEventHandlerInterruptRegistrationBase interruptRegistration)
		{
			_lock.EnterLock();
			try
			{
				_interruptRegistrations.Remove(interruptRegistration);
				// A registration that never matched a live invocator has nothing to unlink, so the
				// method returns after dropping it from the set; the finally block still leaves
				// the lock.
				if (!interruptRegistration.HasInterruptInvocators)
				{
					return;
				}

				List<CoreEventHandlerInterruptInvocatorBase> wasAddedTo = interruptRegistration.InterruptInvocators;
				// Walks the recorded invocators from last to first and takes the registration out
				// of each.
				for (int i = wasAddedTo.Count - 1; i >= 0; i--)
				{
					wasAddedTo[i].Remove(interruptRegistration);
				}
			}
			finally
			{
				_lock.ExitLock();
			}
		}

		private ICoreOwnerToken<TInvocatorInterface> AddInterruptInvocator<TInvocatorInterface, TInvocatorClass>(TInvocatorClass interruptInvocator)
			where TInvocatorInterface : class
			where TInvocatorClass : CoreEventHandlerInterruptInvocatorBase, TInvocatorInterface
		{
			_lock.EnterLock();
			try
			{
				// Missing keys read as 0. Example: the first hand-out stores 1 and isNew is true;
				// a second stores 2 and isNew is false.
				_interruptInvocators.TryGetValue(interruptInvocator, out int handOuts);
				_interruptInvocators[interruptInvocator] = handOuts + 1;
				// Only the first hand-out links registrations; later hand-outs raise the count, as
				// the invocator is already linked.
				bool isNew = handOuts == 0;

				// Where and Select are deferred, so the back-links into each registration's list
				// are added only as AddRange enumerates the sequence, still inside the lock; when
				// isNew is false the sequence is empty.
				IEnumerable<CoreEventHandlerInterruptRegistrationBase> wasAddedTo = _interruptRegistrations
					.Where(registration => isNew && registration.IsMatch(interruptInvocator))
					.Select(registration =>
					{
						registration.InterruptInvocators.Add(interruptInvocator);
						return registration;
					});

				interruptInvocator.AddRange(wasAddedTo);
			}
			finally
			{
				_lock.ExitLock();
			}

			// Built outside the lock; the token exposes the invocator through TInvocatorInterface
			// and is set to call RemoveInterruptInvocator with it.
			return _tokenFactory.RelayToken
				.WithInstance<TInvocatorInterface, TInvocatorClass>(interruptInvocator)
				.Call(RemoveInterruptInvocator)
				.Create();
		}

		private void RemoveInterruptInvocator(CoreEventHandlerInterruptInvocatorBase interruptInvocator)
		{
			_lock.EnterLock();
			try
			{
				// Example: with a count of 2, the first removal stores 1 and returns; the next
				// reaches 0 and unlinks the invocator.
				int handOuts = _interruptInvocators[interruptInvocator] - 1;
				if (handOuts > 0)
				{
					_interruptInvocators[interruptInvocator] = handOuts;
					return;
				}

				_interruptInvocators.Remove(interruptInvocator);
				// With the last hand-out back, the invocator leaves the live set, and
				// DropRegistrations gets a callback that removes this invocator from a
				// registration's InterruptInvocators list, the reverse of the link made on first
				// hand-out.
				interruptInvocator.DropRegistrations((interruptRegistration) => interruptRegistration.InterruptInvocators.Remove(interruptInvocator));
			}
			finally
			{
				_lock.ExitLock();
			}
		}

		private CoreEventHandlerInterruptInvocator CreateInterruptInvocator()
		{
			// Built with the lock factory only, since the untyped invocator carries no types.
			return new CoreEventHandlerInterruptInvocator(_lockFactory);
		}

		private CoreEventHandlerInterruptInvocator<TTarget, TEventArgs> GetInterruptInvocator<TTarget, TEventArgs>()
		{
			// GetOrAdd may run the factory more than once when threads race on a new key, but only
			// one result is stored and returned to all of them, so each key maps to a single
			// invocator.
			return (CoreEventHandlerInterruptInvocator<TTarget, TEventArgs>)_interruptInvocatorByKey.GetOrAdd((typeof(TTarget), typeof(TEventArgs)), CreateInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase GetInterruptInvocator(Type typeOfTarget, Type typeOfEventArgs)
		{
			return _interruptInvocatorByKey.GetOrAdd((typeOfTarget, typeOfEventArgs), CreateInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase CreateInterruptInvocator((Type TypeOfTarget, Type TypeOfEventArgs) key)
		{
			// Builds the closed type by reflection: key (string, EventArgs) gives
			// CoreEventHandlerInterruptInvocator<string, EventArgs>, constructed with the lock
			// factory.
			Type interruptInvocatorType = typeof(CoreEventHandlerInterruptInvocator<,>).MakeGenericType(key.TypeOfTarget, key.TypeOfEventArgs);
			return (CoreEventHandlerInterruptInvocatorBase)interruptInvocatorType.CreateInstance(_lockFactory);
		}

		private CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget> GetTargetSpecificInterruptInvocator<TTarget>(Type typeOfEventArgs)
		{
			return (CoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>)_targetSpecificInterruptInvocatorByKey.GetOrAdd((typeof(TTarget), typeOfEventArgs), CreateTargetSpecificInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase GetTargetSpecificInterruptInvocator(Type typeOfTarget, Type typeOfEventArgs)
		{
			return _targetSpecificInterruptInvocatorByKey.GetOrAdd((typeOfTarget, typeOfEventArgs), CreateTargetSpecificInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase CreateTargetSpecificInterruptInvocator((Type TypeOfTarget, Type TypeOfEventArgs) key)
		{
			// Only the target type closes the generic type; the event args half of the key,
			// typeof(object) for requests without one, goes to the constructor with the lock
			// factory.
			Type interruptInvocatorType = typeof(CoreEventHandlerInterruptInvocatorTargetSpecific<>).MakeGenericType(key.TypeOfTarget);
			return (CoreEventHandlerInterruptInvocatorBase)interruptInvocatorType.CreateInstance(_lockFactory, key.TypeOfEventArgs);
		}

		private CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs> GetEventSpecificInterruptInvocator<TEventArgs>(Type typeOfTarget)
		{
			return (CoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>)_eventSpecificInterruptInvocatorByKey.GetOrAdd((typeOfTarget, typeof(TEventArgs)), CreateEventSpecificInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase GetEventSpecificInterruptInvocator(Type typeOfTarget, Type typeOfEventArgs)
		{
			return _eventSpecificInterruptInvocatorByKey.GetOrAdd((typeOfTarget, typeOfEventArgs), CreateEventSpecificInterruptInvocator);
		}

		private CoreEventHandlerInterruptInvocatorBase CreateEventSpecificInterruptInvocator((Type TypeOfTarget, Type TypeOfEventArgs) key)
		{
			// Only the event args type closes the generic type; the target half of the key,
			// typeof(object) for requests without one, goes to the constructor with the lock
			// factory.
			Type interruptInvocatorType = typeof(CoreEventHandlerInterruptInvocatorEventSpecific<>).MakeGenericType(key.TypeOfEventArgs);
			return (CoreEventHandlerInterruptInvocatorBase)interruptInvocatorType.CreateInstance(_lockFactory, key.TypeOfTarget);
		}
	}
}
