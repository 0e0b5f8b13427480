/*
 * Builds the fluent chain for thirteen-argument dispatcher signals whose handler is picked from a
 * target instance, with one overload for a void handler and one for a handler returning Task. Each
 * overload fetches a tuple pool for the thirteen argument types from the owning factory and wraps
 * the selector in an invocator factory. It then hands three delegates to a CoalesceSelector: one
 * that fetches the signal cache, one that builds the per-instance signal factory, and one that
 * builds the ComparerSelector step. The pool is fetched once per call and captured by every
 * invocator and signal made from the returned chain, while the cache is fetched only when its
 * delegate is invoked. The overloads differ only in the handler delegate type and in using
 * CoreDispatcherSignalInvocator or CoreDispatcherSignalAsyncInvocator.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a factory for signal instances.
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory,
     ICoreDispatcherSignalFactoryInitiator
    {
        #region sub types

        #region ActionSelector

        private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance> where TInstance : class
        {
            //// Object: ICoreDispatcherSignalFactoryActionSelector<TInstance>

            #region methods

            /// <inheritdoc />
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> actionSelector)
            {
                // Throws before the owner is asked for a pool or any delegate is built, so a null
                // selector fails at configuration time.
                if (actionSelector == null)
                {
                    throw new ArgumentNullException(nameof(actionSelector));
                }

                // The pool is typed by a CoreEditableTuple closed over all thirteen parameter
                // types; for example, int through string gives CoreEditableTuple<int, ...,
                // string>. Because it is fetched here once and captured, the same pool instance
                // reaches every invocator and every signal built below.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();

                // The invocator factory keeps the selector, and its second argument is a lambda
                // that receives a handler of the Action type and wraps it together with the pool
                // captured above.
                InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> invocatorFactory = new(actionSelector, action =>
                {
                    // Target-typed new builds a CoreDispatcherSignalInvocator from the handler and
                    // the shared tuple pool.
                    return new(action, tupleInstancePool);
                });

                // The three lambdas passed here are the whole contract with the coalesce step: a
                // cache getter, a builder taking a cache and a coalesce mode, and a builder taking
                // the resulting signal factory and the same mode. Nothing is created for a
                // specific instance until the signal factory's instance lambda runs.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>>(() =>
                {
                    // Because this is wrapped in a lambda, the owner's cache for this tuple type
                    // is requested only when the coalesce step calls it, not when TypeSafe runs.
                    return _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();
                }
                , (signalCache, coalesceMode) =>
                {
                    // Closes over the supplied cache and coalesce mode, so every signal produced
                    // by this factory shares that one cache and mode.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>(instance =>
                    {
                        // For each instance, this creates a fresh relay from the dispatcher relay
                        // factory and an invocator for that instance, then combines them with the
                        // owner's lock factory and the shared cache, pool and mode.
                        // _owner._lockFactory is read each time a signal is created, not captured
                        // when TypeSafe runs.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode);
                    });
                }
                , (createDispatcherSignal, coalesceMode) =>
                {
                    // The comparer step receives the owner, the signal factory built from the
                    // cache and the coalesce mode chosen earlier, so that mode is handed on to the
                    // next step.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_owner, createDispatcherSignal, coalesceMode);
                });
            }

            /// <inheritdoc />
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, Task>> actionSelector)
            {
                // Applies the same guard as the synchronous overload, before any pool or delegate
                // exists.
                if (actionSelector == null)
                {
                    throw new ArgumentNullException(nameof(actionSelector));
                }

                // The tuple type depends only on the thirteen parameter types. A void handler and
                // a Task handler with the same types therefore ask the owner for a pool of the
                // same tuple type.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();

                // This differs from the synchronous overload only in the handler type, a Func
                // ending in Task, and in the invocator built, a
                // CoreDispatcherSignalAsyncInvocator.
                InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> invocatorFactory = new(actionSelector, action =>
                {
                    // The async invocator takes the Task-returning handler with the same captured
                    // pool.
                    return new(action, tupleInstancePool);
                });

                // The returned interface types match the synchronous overload, so callers continue
                // the fluent chain the same way whichever handler kind they chose.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>>(() =>
                {
                    // This is a deferred fetch of the owner's cache for this tuple type. Both
                    // handler kinds with the same parameter types therefore request the same cache
                    // type.
                    return _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();
                }
                , (signalCache, coalesceMode) =>
                {
                    // Builds the per-instance signal factory over the given cache and mode.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>(instance =>
                    {
                        // Takes the same constructor arguments as the synchronous path; only the
                        // invocator passed in is the async one, so one signal class serves both
                        // handler kinds.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode);
                    });
                }
                , (createDispatcherSignal, coalesceMode) =>
                {
                    // Hands the owner, the signal factory and the mode to the comparer step, as
                    // the synchronous overload does.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_owner, createDispatcherSignal, coalesceMode);
                });
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
