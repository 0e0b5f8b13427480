/*
 * Adds to the per-instance action selector the TypeSafe overloads for handlers of six to eight
 * parameters: six with a Task-returning handler, seven in both synchronous and Task-returning
 * forms, and eight synchronous. Each overload checks the selector, takes from the owning factory a
 * tuple pool for the editable tuple of its parameter types, and wraps the selector in an invocator
 * factory. It then hands three construction delegates to CoalesceSelector, the first fluent step.
 * The pool and the invocator factory are captured by every signal built from that call, while each
 * signal's relay comes from its own instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
/// <summary>
    /// Фабрика диспетчерских сигналов для роутинга по инстансам.
    /// Создает сигналы связанные с определенными инстансами для автоматической маршрутизации на их диспетчеры.
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory
        : ICoreDispatcherSignalFactory,
          ICoreDispatcherSignalFactoryInitiator
    {
        private sealed partial class ActionSelector<TInstance>
            : ICoreDispatcherSignalFactoryActionSelector<TInstance>
            where TInstance : class
        {
            /// <summary>
            /// Entry point for six-argument handlers returning Task. It applies when the selector
            /// yields a Func of six parameters and Task, so asynchronous handlers get an async
            /// invocator. Nothing is created per instance here: the returned selector only holds
            /// delegates, and a CoreDispatcherSignal is constructed only when the per-instance
            /// lambda given to CoreDispatcherSignalFactory runs.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, Task>> actionSelector)
            {
                // A null selector throws before any owner state is read, so no pool is requested
                // and no invocator factory is built.
                if (actionSelector == null)
                    throw new ArgumentNullException(nameof(actionSelector));

                // CoreEditableTuple of the six parameter types is the type argument for the pool.
                // This one pool object is passed both to the invocator mapping and to every signal
                // built from this call, so both sides work with the same pool.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>();

                // Pairs the selector with a mapping from the selected handler, a Func of six
                // parameters and Task, to an async invocator over the shared pool. Signals below
                // get their invocator from this factory through CreateInvocator(instance).
                var invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(
                    actionSelector,
                    action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(action, tupleInstancePool)
                );

                // CoalesceSelector receives three delegates rather than built objects. The first
                // obtains the signal cache for this tuple type from the owner. The second turns
                // that cache plus a chosen coalesce mode into a per-instance signal factory. The
                // third passes its createDispatcherSignal and coalesce mode, with the owner, to a
                // ComparerSelector. Signals from one per-instance factory share the cache, the
                // pool, the owner's lock factory and the coalesce mode; only the relay and the
                // invocator depend on the instance.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>(
                        instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)
                    ),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(_owner, createDispatcherSignal, coalesceMode)
                );
            }
            /// <summary>
            /// Synchronous seven-argument variant. The selector yields an Action, so handlers are
            /// wrapped in CoreDispatcherSignalInvocator rather than the async invocator. A selector
            /// whose handler is a seven-argument Action binds here, while one whose handler returns
            /// Task binds to the next overload.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> actionSelector)
            {
                // A null selector throws before any owner state is read.
                if (actionSelector == null)
                    throw new ArgumentNullException(nameof(actionSelector));

                // The type argument differs from the six-parameter case even when the first six
                // types match, because CoreEditableTuple of seven types is a distinct type.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>();

                // Handlers here are synchronous Actions, so the mapping builds
                // CoreDispatcherSignalInvocator over the same pool that the signals below receive.
                var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(
                    actionSelector,
                    action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(action, tupleInstancePool)
                );

                // The cache is requested through a delegate, so this call does not read the
                // owner's cache itself. Each signal gets a relay from
                // _dispatcherRelayFactory.CreateRelay for its own instance, while the lock factory
                // always comes from the owner.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(
                        instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)
                    ),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal, coalesceMode)
                );
            }
            /// <summary>
            /// Asynchronous seven-argument variant. It shares its type parameters with the
            /// synchronous one above and differs only in the selector's delegate type, which is
            /// what lets both overloads exist under one name.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, Task>> actionSelector)
            {
                if (actionSelector == null)
                    throw new ArgumentNullException(nameof(actionSelector));

                // Uses the same tuple type as the synchronous seven-parameter overload, so both
                // obtain their pool, and later their signal cache, through the same type argument.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>();

                // Task-returning handlers map to CoreDispatcherSignalAsyncInvocator, and the pool
                // passed in is the one fetched just above.
                var invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(
                    actionSelector,
                    action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(action, tupleInstancePool)
                );

                // Built exactly as in the synchronous case. The coalesce mode given to the second
                // delegate is the one each signal keeps, and the third delegate hands the same
                // mode on to the ComparerSelector.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>(
                        instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)
                    ),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal, coalesceMode)
                );
            }

            /// <summary>
            /// Largest arity in this group, and synchronous only: an eight-argument handler is an
            /// Action, wrapped by CoreDispatcherSignalInvocator with eight type arguments.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> actionSelector)
            {
                // A null selector throws before the owner is asked for a pool.
                if (actionSelector == null)
                    throw new ArgumentNullException(nameof(actionSelector));

                // Pool for the eight-element CoreEditableTuple. As in the other overloads, it is
                // fetched once per TypeSafe call, not once per instance or per signal.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>();

                var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(
                    actionSelector,
                    action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(action, tupleInstancePool)
                );

                // Closes the chain the same way. The per-instance signal lambda captures this
                // call's pool and invocator factory, so every signal built for any instance from
                // this call reuses them together with the cache obtained by the first delegate.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(
                        instance => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)
                    ),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode)
                );
            }
        }
    }
}
