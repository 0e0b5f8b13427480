/*
 * Provides the eleven- and twelve-argument TypeSafe overloads of the fluent action selector, which
 * turn a caller's delegate selector into the first step of a chain that builds dispatcher signals.
 * Each overload rejects a null selector and fetches a tuple pool from the owning factory. It then
 * builds an invocator factory over the selector and returns a CoalesceSelector holding three
 * delegates: one for the signal cache, one that makes a per-instance signal factory, and one that
 * creates the comparer step. The tuple pool, the owner's lock factory and the chosen cache are
 * captured once per TypeSafe call, so every signal built from that chain shares them.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
    private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance> where TInstance : class
    {
        /// <summary>
        /// Async eleven-argument overload: the selector returns, for a given instance, a Func whose
        /// result is a Task, so signals built from this chain get an async invocator.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, Task>> actionSelector)
        {
            // The check runs before anything is requested from the owner, so a null selector
            // throws without fetching a pool or building any delegate.
            if (actionSelector is null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // Fetched once here and captured by both the invocator wrapper and the signal
            // constructor below, so the invocators and signals of this chain all work against the
            // same pool of eleven-element editable tuples.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();

            // The invocator factory holds the caller's selector together with the wrapper lambda;
            // the signal lambda later calls CreateInvocator with a concrete instance.
            InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> invocatorFactory = new(actionSelector, action =>
            {
                // The wrapper receives a delegate of the selected async shape and pairs it with
                // the pool captured above; the async invocator type matches the Task-returning
                // Func.
                return new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(action, tupleInstancePool);
            });

            // The generic arguments tie the signal interface, the comparer step and the cache to
            // the same eleven-element tuple type as the pool, so cache and pool entries line up by
            // type.
            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>>(
                getDispatcherSignalCache: _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>,
                createDispatcherSignal: (signalCache, coalesceMode) =>
                {
                    // Each call builds a new signal factory bound to the cache and coalesce mode
                    // it is handed; the inner lambda runs once per instance passed to that
                    // factory.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>(instance =>
                    {
                        // For each instance, the relay and the invocator are created fresh, while
                        // the lock factory, cache, pool and mode are shared; for two instances A
                        // and B, that makes two relays and two invocators but one pool and one
                        // cache. The owner's private lock factory is reachable because this class
                        // is nested inside it.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode);
                    });
                },
                createNextStep: (createDispatcherSignal, coalesceMode) =>
                {
                    // The comparer step receives the owner, the signal-building delegate and the
                    // coalesce mode; this lets it finish building the signal factory with
                    // everything the earlier steps captured.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Synchronous twelve-argument overload: the selector returns an Action, so the chain wraps
        /// it in the non-async invocator, while the pool, cache and builder flow match the async
        /// overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> actionSelector)
        {
            // Same guard as the other overloads: a null selector throws before the owner is
            // touched.
            if (actionSelector is null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // The pool is requested for the twelve-element tuple type, a different type argument
            // from the eleven-argument overload, and is shared by every invocator and signal of
            // this chain.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>();

            // The Action-typed delegate and the CoreDispatcherSignalInvocator type argument are
            // what set this overload apart from the async twelve-argument one below.
            InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> invocatorFactory = new(actionSelector, action =>
            {
                // Pairs the selected Action with the shared pool; no Task is involved, so the
                // non-async invocator type is used.
                return new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(action, tupleInstancePool);
            });

            // The cache type is keyed by the same twelve-element tuple type as the pool, which
            // keeps the cache and pool aligned for this arity.
            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>>(
                getDispatcherSignalCache: _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>,
                createDispatcherSignal: (signalCache, coalesceMode) =>
                {
                    // A new signal factory is built per coalesce mode and cache passed in, so two
                    // calls with different modes yield independent factories.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>(instance =>
                    {
                        // The relay and invocator come from the instance and are created per call,
                        // while the lock factory, cache, pool and mode come from the enclosing
                        // lambdas and are shared.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode);
                    });
                },
                createNextStep: (createDispatcherSignal, coalesceMode) =>
                {
                    // The owner and the signal-building delegate are passed along so the comparer
                    // step can produce the final signal factory.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Async twelve-argument overload: it has the same parameters as the synchronous one, but
        /// the selected delegate is a Func returning a Task, which routes invocation through the
        /// async invocator.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, Task>> actionSelector)
        {
            // A null selector is rejected first, so no pool is fetched and no invocator factory is
            // built.
            if (actionSelector is null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // The pool uses the same twelve-element tuple type as the synchronous overload; only
            // this call's invocators and signals capture it.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>();

            // The delegate type is the Task-returning Func and the invocator type is the async
            // one; these two type arguments are all that differ from the synchronous overload's
            // factory.
            InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> invocatorFactory = new(actionSelector, action =>
            {
                // Wraps the selected async delegate with the pool captured above, so argument
                // tuples for async dispatch come from the same pool as the signals.
                return new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(action, tupleInstancePool);
            });

            // The type arguments line up the signal interface, comparer step and cache with the
            // twelve-element tuple type, as in the other overloads.
            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>>(
                getDispatcherSignalCache: _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>,
                createDispatcherSignal: (signalCache, coalesceMode) =>
                {
                    // Each invocation builds a separate signal factory for the cache and coalesce
                    // mode it is handed.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>(instance =>
                    {
                        // Each instance gets its own relay and async invocator, while the lock
                        // factory, cache, pool and coalesce mode are shared across instances.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode);
                    });
                },
                createNextStep: (createDispatcherSignal, coalesceMode) =>
                {
                    // Builds the comparer step from the owner, the signal-building delegate and
                    // the mode, completing the same chain shape as the other overloads.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_owner, createDispatcherSignal, coalesceMode);
                });
        }
    }
}
