/*
 * Turns a caller's selector, which picks a four-, five- or six-parameter handler off a target
 * instance, into a fluent chain that builds dispatcher signals for that instance type. Every
 * overload here follows the same path: reject a null selector, fetch one tuple pool for the
 * parameter types, wrap the selector in an invocator factory, and hand three builders to a
 * CoalesceSelector. That selector later supplies a signal cache and a coalesce mode, which feed a
 * CoreDispatcherSignalFactory and then a ComparerSelector. The tuple pool and the owner's lock
 * factory are shared by every signal the chain creates, while relays and invocators are made per
 * target instance.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// A factory class for creating object based <see cref="ICoreDispatcherSignalFactory{TInstance}" /> instances.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory:ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
	private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance> where TInstance : class
	{
		/// <summary>
		/// Asynchronous four-parameter overload: the selected handler returns a Task, so the
		/// invocator built for it is the async variant rather than CoreDispatcherSignalInvocator.
		/// </summary>
		public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, Task>> actionSelector)
			{
				// The selector is checked here, before anything is built, so a null fails at
				// configuration time and not later when a signal is first created for an instance.
				if (actionSelector == null)
				{
					throw new ArgumentNullException(nameof(actionSelector));
				}

				// The pool is fetched once per TypeSafe call and captured by both lambdas below,
				// so the invocators and the signals from this chain draw on and return to the same
				// pool of parameter tuples.
				ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();
				// Nothing is invoked yet; the factory keeps the selector and a constructor lambda,
				// and only applies the selector to a real instance when CreateInvocator is called
				// for that instance.
				InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4>> invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4>(action, tupleInstancePool));

				// GetSignalCache is passed as a method group rather than called, so which cache is
				// used is settled only when the coalesce selector invokes it. The second lambda
				// pairs that cache with the chosen coalesce mode into a signal factory. The third
				// lambda wraps the resulting signal-creating delegate, together with the owner, in
				// the comparer stage that the caller continues with. Inside the per-instance
				// lambda, CreateRelay and CreateInvocator run on every call, so each created
				// signal gets its own relay and invocator bound to its instance.
				return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>>(
					_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
					(signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>(
						instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(
							dispatcher: _dispatcherRelayFactory.CreateRelay(instance),
							lockFactory: _owner._lockFactory,
							signalCache: signalCache,
							tupleInstancePool: tupleInstancePool,
							invocator: invocatorFactory.CreateInvocator(instance),
							coalesceMode: coalesceMode)),
					(createDispatcherSignal, coalesceMode) =>
						new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode));
			}
			/// <summary>
			/// Synchronous five-parameter overload: the handler is an Action, so a
			/// CoreDispatcherSignalInvocator is used instead of the async variant.
			/// </summary>
			public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> actionSelector)
			{
				// The same guard as in the other overloads: a null selector is rejected with
				// ArgumentNullException before any pool or factory is created.
				if (actionSelector == null)
				{
					throw new ArgumentNullException(nameof(actionSelector));
				}

				// The pool's element type is the five-slot editable tuple, so it differs from the
				// pool used by the four- and six-parameter overloads.
				ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
				// The constructor lambda hands the same captured pool to the invocator that the
				// signal below receives, keeping both sides on one pool.
				InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(action, tupleInstancePool));

				// The builder chain matches the four-parameter version; only the arity changes.
				// The signal cache, tuple pool and lock factory are shared across instances, while
				// the relay and invocator are created fresh each time the per-instance lambda
				// runs.
				return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>>(
					_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>,
					(signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>(
						instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
							dispatcher: _dispatcherRelayFactory.CreateRelay(instance),
							lockFactory: _owner._lockFactory,
							signalCache: signalCache,
							tupleInstancePool: tupleInstancePool,
							invocator: invocatorFactory.CreateInvocator(instance),
							coalesceMode: coalesceMode)),
					(createDispatcherSignal, coalesceMode) =>
						new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(_owner, createDispatcherSignal, coalesceMode));
			}
			/// <summary>
			/// Asynchronous five-parameter overload. It has the same type parameters as the one
			/// above and differs only in taking a selector whose handler returns a Task.
			/// </summary>
			public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, Task>> actionSelector)
			{
				// A null selector is rejected here, as in the synchronous five-parameter overload.
				if (actionSelector == null)
				{
					throw new ArgumentNullException(nameof(actionSelector));
				}

				// The pool request is identical to the synchronous five-parameter overload. Any
				// sharing of pooled tuples between the two depends on how the owner's
				// GetTupleInstancePool resolves them.
				ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
				// CoreDispatcherSignalAsyncInvocator is chosen so the Task returned by the handler
				// is passed to the invocator rather than dropped.
				InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(action, tupleInstancePool));

				// The builder chain matches the other overloads. Coalesce mode flows from the
				// CoalesceSelector into both the signal constructor and the ComparerSelector, so
				// they see the same setting.
				return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>>(
					_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>,
					(signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>(
						instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
							dispatcher: _dispatcherRelayFactory.CreateRelay(instance),
							lockFactory: _owner._lockFactory,
							signalCache: signalCache,
							tupleInstancePool: tupleInstancePool,
							invocator: invocatorFactory.CreateInvocator(instance),
							coalesceMode: coalesceMode)),
					(createDispatcherSignal, coalesceMode) =>
						new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(_owner, createDispatcherSignal, coalesceMode));
			}

			/// <summary>
			/// Synchronous six-parameter overload, the widest arity shown. The selector returns an
			/// Action taking six arguments, which becomes a CoreDispatcherSignalInvocator.
			/// </summary>
			public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
				Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> actionSelector)
			{
				// The null check comes before the owner lookups, so an invalid call leaves the
				// owner's pools and caches untouched.
				if (actionSelector == null)
				{
					// The parameter name reported in the exception is taken from nameof, so it
					// stays correct if the parameter is renamed.
					throw new ArgumentNullException(nameof(actionSelector));
				}

				// The pool is keyed by the six-slot tuple type, so signals of this arity never
				// share tuples with the narrower overloads.
				ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>();
				// The invocator factory stores the selector and applies it lazily per target
				// instance. Instances that are never wired to a signal therefore never have their
				// handler selected.
				InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(action, tupleInstancePool));

				// As elsewhere, the cache getter is deferred and the signal factory lambda builds
				// one CoreDispatcherSignal per instance. The last lambda returns the six-parameter
				// ComparerSelector that continues the fluent configuration.
				return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>>(
					_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>,
					(signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(
						instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
							dispatcher: _dispatcherRelayFactory.CreateRelay(instance),
							lockFactory: _owner._lockFactory,
							signalCache: signalCache,
							tupleInstancePool: tupleInstancePool,
							invocator: invocatorFactory.CreateInvocator(instance),
							coalesceMode: coalesceMode)),
					(createDispatcherSignal, coalesceMode) =>
						new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(_owner, createDispatcherSignal, coalesceMode));
			}
		}
	}
