/*
 * Builds the first step of a fluent chain that turns a member selector over an instance type into
 * a typed signal factory. There are overloads for two, three and four parameters, taking either a
 * synchronous Action target or a Task-returning target. Each overload checks its selector and
 * fetches a tuple pool from the owning factory for its parameter types. It wraps the selector in
 * an invocator factory that shares that pool, then hands two callbacks to a coalesce selector. The
 * first callback builds a per-instance signal factory from a signal cache and coalesce mode; the
 * second carries the result into a comparer selector for the next step of the chain.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
    private sealed partial class ActionSelector<TInstance>
        : ICoreDispatcherSignalFactoryActionSelector<TInstance>
        where TInstance : class
    {
        /// <summary>
        /// Two-parameter synchronous overload. The selector is not invoked in this method; it is
        /// stored in the invocator factory, whose CreateInvocator is only called later inside the
        /// signal-building lambda, once per instance.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>> TypeSafe<TParameter1, TParameter2>(
            Func<TInstance, Action<TParameter1, TParameter2>> actionSelector)
        {
            // A null selector fails here, before any pool is fetched or any callback is built.
            if (actionSelector == null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // The pool is fetched once per call to TypeSafe and captured by both the invocator
            // factory and the signal-building lambda. Every invocator and signal produced by this
            // chain therefore works with the same pool for CoreEditableTuple<TParameter1,
            // TParameter2>.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();

            // Given the delegate that the selector returns for an instance, this lambda wraps it
            // in a synchronous invocator bound to the same tuple pool. One InvocatorFactory serves
            // all instances of the chain.
            var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2>, CoreDispatcherSignalInvocator<TParameter1, TParameter2>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2>(action, tupleInstancePool));

            // GetSignalCache is passed as a method group, not called, so no cache is obtained here
            // and CoalesceSelector decides when to call it. The first lambda turns a signal cache
            // and coalesce mode into the per-instance signal factory. The second lambda takes
            // createDispatcherSignal and a coalesce mode and forwards both, with the owner, to a
            // comparer selector.
            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                (signalCache, coalesceMode) =>
                {
                    // For each instance, CreateRelay and CreateInvocator are called afresh. The
                    // lock factory, cache, pool and coalesce mode are the same captured values for
                    // every signal that this factory produces.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>(instance => new CoreDispatcherSignal<TParameter1, TParameter2>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode));
                }, (createDispatcherSignal, coalesceMode) =>
                {
                    // The owner, the signal-building value and the coalesce mode pass unchanged
                    // into the comparer step, typed by the same two parameters.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Two-parameter asynchronous overload. It follows the same flow as the synchronous one,
        /// except that the selected member returns a Task and is wrapped in
        /// CoreDispatcherSignalAsyncInvocator. The return type is identical, so callers cannot tell
        /// sync and async chains apart from the returned interface.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>> TypeSafe<TParameter1, TParameter2>(
            Func<TInstance, Func<TParameter1, TParameter2, Task>> actionSelector)
        {
            if (actionSelector == null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // As in the synchronous overload, this pool is shared by the async invocators and by
            // the signals built below.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();

            var invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2>(action, tupleInstancePool));

            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                (signalCache, coalesceMode) =>
                {
                    // The signal type is the same as for synchronous targets; only the invocator
                    // passed into it differs.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>(instance => new CoreDispatcherSignal<TParameter1, TParameter2>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode));
                }, (createDispatcherSignal, coalesceMode) =>
                {
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2>>, TParameter1, TParameter2>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Three-parameter synchronous overload. The pool, cache and invocator are all requested
        /// for the three-element tuple type instead of the two-element one.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>> TypeSafe<TParameter1, TParameter2, TParameter3>(
            Func<TInstance, Action<TParameter1, TParameter2, TParameter3>> actionSelector)
        {
            if (actionSelector == null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // Fetched once per call and shared by every invocator and signal that this chain
            // creates.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();

            var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3>(action, tupleInstancePool));

            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                (signalCache, coalesceMode) =>
                {
                    // CreateRelay and CreateInvocator run once per instance passed to the
                    // resulting factory, while the cache and pool stay shared.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>(instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode));
                }, (createDispatcherSignal, coalesceMode) =>
                {
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Three-parameter asynchronous overload, mirroring the two-parameter async one with a
        /// third type argument throughout.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>> TypeSafe<TParameter1, TParameter2, TParameter3>(
            Func<TInstance, Func<TParameter1, TParameter2, TParameter3, Task>> actionSelector)
        {
            if (actionSelector == null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();

            // Async targets use CoreDispatcherSignalAsyncInvocator, built with the same pool the
            // signals receive.
            var invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3>(action, tupleInstancePool));

            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                (signalCache, coalesceMode) =>
                {
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>(instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode));
                }, (createDispatcherSignal, coalesceMode) =>
                {
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>>, TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode);
                });
        }

        /// <summary>
        /// Four-parameter synchronous overload. The selector must yield an Action of four
        /// arguments, and the pool, cache and invocator all use the four-element tuple type.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4>(
            Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4>> actionSelector)
        {
            if (actionSelector == null)
            {
                throw new ArgumentNullException(nameof(actionSelector));
            }

            // A single pool request covers both the invocator factory and every signal built from
            // this chain.
            var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();

            var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4>(action, tupleInstancePool));

            return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
                (signalCache, coalesceMode) =>
                {
                    // As in the smaller overloads, each instance gets its own CreateRelay and
                    // CreateInvocator calls, while the signal cache, lock factory and coalesce
                    // mode are shared across instances.
                    return new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>(instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode));
                }, (createDispatcherSignal, coalesceMode) =>
                {
                    // The comparer step for four parameters receives the same owner and coalesce
                    // mode that the coalesce step supplied.
                    return new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>>, TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode);
                });
        }
    }
}
