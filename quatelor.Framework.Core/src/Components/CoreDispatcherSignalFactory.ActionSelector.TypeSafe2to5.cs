/*
 * Builds the first step of a fluent chain that turns a strongly typed callback of two to five
 * arguments into a dispatcher signal. Each TypeSafe overload checks the delegate, asks the owning
 * factory for an instance pool keyed by the matching CoreEditableTuple type, and wraps the
 * delegate in a synchronous or Task-returning invocator. It then returns a CoalesceSelector
 * holding three delegates: one that fetches the signal cache for that tuple type, one that builds
 * a CoreDispatcherSignal from a cache and a coalesce mode, and one that builds the
 * ComparerSelector for the next step. The pool and invocator are created once per call and
 * captured by the signal-building delegate, so every signal made from one selector shares them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// This class represents the standard instance factory for core dispatcher signals.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory
{
    /// <inheritdoc />
    private sealed partial class ActionSelector : ICoreDispatcherSignalFactoryActionSelector
    {
        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>,
                TParameter1, TParameter2>>
            TypeSafe<TParameter1, TParameter2>(Action<TParameter1, TParameter2> action)
        {
            // Rejecting a null delegate here, before any pool is requested or invocator built,
            // means the call throws without touching the owning factory and the error appears at
            // setup rather than when a signal later fires.
            if (action is null) throw new ArgumentNullException(nameof(action));

            // The pool is requested by the closed tuple type, so TypeSafe<int, string> asks the
            // owner for CoreEditableTuple<int, string>; this one pool object goes to the invocator
            // and is also captured for every signal built below.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();
            // The invocator is built once here, not inside the signal lambda, so all signals
            // created through this selector reuse the same wrapped Action and pool.
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2>(action, tupleInstancePool);

            // GetSignalCache is passed as a method group, not called, so the cache is fetched only
            // when CoalesceSelector invokes it; the signal lambda then takes that cache plus the
            // chosen coalesce mode, and the last lambda hands a signal-creating delegate and the
            // mode to a ComparerSelector that also keeps the owning factory.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1, TParameter2>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2>, TParameter1, TParameter2>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>,
                TParameter1, TParameter2>>
            TypeSafe<TParameter1, TParameter2>(Func<TParameter1, TParameter2, Task> action)
        {
            // A null Func is refused just as a null Action is in the synchronous overload, before
            // the owner is asked for anything.
            if (action is null) throw new ArgumentNullException(nameof(action));

            // Sync and async overloads with the same type arguments ask the owner for the same
            // tuple type, CoreEditableTuple<TParameter1, TParameter2>.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();
            // Only the invocator differs from the Action overload:
            // CoreDispatcherSignalAsyncInvocator wraps the Task-returning delegate, while the
            // signal built below is still CoreDispatcherSignal<TParameter1, TParameter2>, so
            // callers get the same signal interface either way.
            var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2>(action, tupleInstancePool);

            // Each signal receives the factory's dispatcher and lock factory alongside cache, pool
            // and invocator; the coalesce mode comes in as a lambda argument, so the caller picks
            // it later in the chain rather than here.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1, TParameter2>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2>, TParameter1, TParameter2>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
                TParameter1, TParameter2, TParameter3>>
            TypeSafe<TParameter1, TParameter2, TParameter3>(Action<TParameter1, TParameter2, TParameter3> action)
        {
            // With three type arguments the guard, pool, invocator and selector steps repeat the
            // two-argument pattern; only the arity of the tuple and signal types grows.
            if (action is null) throw new ArgumentNullException(nameof(action));

            // For example TypeSafe<int, string, bool> asks for a pool of CoreEditableTuple<int,
            // string, bool>, captured by both the invocator and the signal lambda.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();
            // The synchronous invocator holds the Action and the pool together; it is captured by
            // the signal lambda and not rebuilt per signal.
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3>(action, tupleInstancePool);

            // The three generic arguments of CoalesceSelector are the signal interface it yields,
            // the concrete ComparerSelector type for the next step, and the cache type
            // GetSignalCache returns for this tuple.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
                TParameter1, TParameter2, TParameter3>>
            TypeSafe<TParameter1, TParameter2, TParameter3>(Func<TParameter1, TParameter2, TParameter3, Task> action)
        {
            // Same early null check as the other overloads, so a missing asynchronous callback
            // fails at configuration time.
            if (action is null) throw new ArgumentNullException(nameof(action));

            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();
            // The Task-returning delegate is wrapped in the async invocator, but the pool handed
            // to it is the same one the signal lambda captures.
            var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3>(action, tupleInstancePool);

            // Apart from the invocator captured in the signal lambda, this construction matches
            // the synchronous three-argument overload exactly.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
                TParameter1, TParameter2, TParameter3, TParameter4>>
            TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4>(
                Action<TParameter1, TParameter2, TParameter3, TParameter4> action)
        {
            // The four-argument overloads follow the same sequence; the null check still comes
            // first so nothing is requested from the owner on bad input.
            if (action is null) throw new ArgumentNullException(nameof(action));

            // The pool key here is CoreEditableTuple<TParameter1, TParameter2, TParameter3,
            // TParameter4>, so pools for different arities or type orders are requested
            // separately.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4>(action, tupleInstancePool);

            // The ComparerSelector receives four type arguments matching the signal, so comparer
            // choices in the next step are typed per parameter.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
                TParameter1, TParameter2, TParameter3, TParameter4>>
            TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4>(
                Func<TParameter1, TParameter2, TParameter3, TParameter4, Task> action)
        {
            // Guard for the asynchronous four-argument overload, placed before pool lookup for the
            // same reason as the others.
            if (action is null) throw new ArgumentNullException(nameof(action));

            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();
            // Pairs the four-argument Func with the shared pool through the async invocator; the
            // signal type stays the same as in the Action overload.
            var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4>(action, tupleInstancePool);

            // Signals from this selector get the owner's dispatcher and lock factory, the lazily
            // fetched cache, the pool and this async invocator.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <inheritdoc />
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
            ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
            TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
                Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> action)
        {
            // Five arguments is the widest arity in this set; the guard still precedes any pool
            // lookup.
            if (action is null) throw new ArgumentNullException(nameof(action));

            // Requests the pool for CoreEditableTuple with all five type arguments, e.g.
            // CoreEditableTuple<int, string, bool, double, long> for those type arguments.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(action, tupleInstancePool);

            // As in the smaller overloads, the signal lambda builds a new CoreDispatcherSignal
            // each time it is invoked, while the cache reaches it only through the GetSignalCache
            // delegate.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, 
                ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, 
                CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>>(
                _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>,
                (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1,TParameter2, TParameter3, TParameter4, TParameter5>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(_owner, createDispatcherSignal, coalesceMode));
        }
    }
}
