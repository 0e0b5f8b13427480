/*
 * Adds three overloads of ActionSelector.TypeSafe that start the fluent build of a dispatcher
 * signal for handlers with thirteen or fourteen typed parameters: a Task-returning delegate for
 * thirteen, and for fourteen both a void Action and a Task-returning delegate. Each overload
 * checks the handler, fetches a tuple instance pool from the owning factory, wraps handler and
 * pool in an invocator, and returns a coalesce selector. The selector is given three delegates:
 * one reaching the owner's signal cache, one building the signal, and one building the next step,
 * a comparer selector. The pool and invocator are captured by those lambdas, so every signal made
 * through one returned selector shares them.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// A factory class that creates dispatcher signals.
	/// </summary>
	/// <remarks>
	/// <b><see cref="CoreDispatcherSignalFactory"/> component</b> and <b>its <see langword="internal"/> members</b> are <b>thread safe.</b>
	/// </remarks>
	public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, Fluent.ICoreDispatcherSignalFactoryInitiator
	{
		/// <summary>
		/// Selects an action for the dispatcher signal.
		/// </summary>
		private sealed partial class ActionSelector : Fluent.ICoreDispatcherSignalFactoryActionSelector
		{
            /// <summary>
            /// Selects an action for the dispatcher signal of type <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13}"/>.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, Task> action)
            {
                 // Rejecting a null handler first makes the failure surface at the call that
                 // supplied it, before any pool is requested from the owner and before an
                 // invocator exists, so a bad call leaves no partial state behind.
                 if (action == null)
                 {
                     throw new ArgumentNullException(nameof(action));
                 }

                // The pool is requested with the CoreEditableTuple type closed over all thirteen
                // parameter types; for example, a handler taking thirteen int values asks for a
                // pool of CoreEditableTuple of thirteen ints. This one pool reference goes both to
                // the invocator and to every signal built below, so they draw tuples from the same
                // source.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();

                // The async invocator matches the Task-returning handler. It is created once per
                // TypeSafe call rather than inside the lambda, so all signals produced from the
                // returned selector reuse this single wrapper.
                CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> invocator = new(action, tupleInstancePool);

                // GetSignalCache is passed as a method group, not invoked, so this method never
                // touches the cache; the coalesce selector decides when to obtain it and hands the
                // result to the lambda below as signalCache. The third generic argument fixes that
                // cache type, keyed by the same tuple type as the pool.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>>
                (
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>,
                    (signalCache, coalesceMode) =>
                    {
                        // Runs once per signal the selector creates. Only signalCache and
                        // coalesceMode vary per call; the dispatcher of this ActionSelector, the
                        // owner's lock factory, the pool and the invocator are the values fixed
                        // when TypeSafe ran, so changing any of them later on the owner is not
                        // picked up through these locals.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>
                        (
                            _dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode
                        );
                    },
                    (createDispatcherSignal, coalesceMode) =>
                    {
                        // Builds the next fluent step. The comparer selector receives the owning
                        // factory, the creation delegate and the coalesce mode chosen at the
                        // coalesce step, so the mode picked earlier is carried into that step
                        // instead of being asked for again.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }

            /// <summary>
            /// Selects an action for the dispatcher signal of type <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14}"/>.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> action)
            {
                 // This is the synchronous fourteen-parameter overload. A void-bodied lambda with
                 // fourteen parameters can bind only here, while an async lambda returning Task
                 // binds to the Func overload below, because C# prefers the conversion whose
                 // return type matches the lambda's inferred one.
                 if (action == null)
                 {
                     throw new ArgumentNullException(nameof(action));
                 }

                // Both fourteen-parameter overloads request the pool with the identical
                // CoreEditableTuple type argument, so a sync handler and an async handler over the
                // same fourteen types ask the owner for the same pool type.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>();

                // The synchronous invocator wraps the Action. Apart from this invocator type and
                // the delegate kind it accepts, the overload follows exactly the same steps as the
                // async ones.
                CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> invocator = new(action, tupleInstancePool);

                // As in the thirteen-parameter overload, the cache is reached only through the
                // GetSignalCache delegate, whose type argument must be the same tuple type used
                // for the pool; a mismatch would not compile against the CoreDispatcherSignalCache
                // argument named here.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>>
                (
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>,
                    (signalCache, coalesceMode) =>
                    {
                        // The signal receives the synchronous invocator captured above; every
                        // other constructor argument is built exactly as in the async overloads,
                        // so the two kinds of signal differ only in how the handler is invoked.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>
                        (
                            _dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode
                        );
                    },
                    (createDispatcherSignal, coalesceMode) =>
                    {
                        // Identical to the other overloads apart from arity: the creation delegate
                        // and coalesce mode are forwarded, together with the owner, to a
                        // fourteen-parameter comparer selector.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }

            /// <summary>
            /// Selects an action for the dispatcher signal of type <see cref="ICoreDispatcherSignal{TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14}"/>.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, Task> action)
            {
                 // The async fourteen-parameter overload; as in the others, the null check
                 // precedes every lookup on the owner.
                 if (action == null)
                 {
                     throw new ArgumentNullException(nameof(action));
                 }

                // Same tuple type argument as the synchronous fourteen-parameter overload, so both
                // ask the owner for the same pool type.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>();

                // The async invocator is chosen for the Task-returning handler; like the pool, it
                // is shared by every signal the returned selector produces.
                CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> invocator = new(action, tupleInstancePool);

                // The cache delegate is again passed unevaluated; obtaining the cache and choosing
                // the coalesce mode both happen inside the coalesce selector, before the
                // signal-building lambda below can run.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>>
                (
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>,
                    (signalCache, coalesceMode) =>
                    {
                        // Each call yields a fresh signal object, but all of them hold the same
                        // captured pool and invocator, so the handler wrapped at selection time is
                        // the one every such signal uses.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>
                        (
                            _dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode
                        );
                    },
                    (createDispatcherSignal, coalesceMode) =>
                    {
                        // Completes the chain for this overload: the returned coalesce selector
                        // eventually hands its creation delegate and chosen mode to this comparer
                        // selector, bound to the same owning factory.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }
        } // !ActionSelector
    } // !CoreDispatcherSignalFactory
}  // !quatelor.Framework.Components
