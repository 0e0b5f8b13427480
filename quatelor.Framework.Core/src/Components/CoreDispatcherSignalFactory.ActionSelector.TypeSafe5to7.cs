/*
 * Builds the first stage of the fluent signal-factory chain for handlers taking five to seven
 * arguments: Task-returning Func handlers for five, six and seven arguments, and plain Action
 * handlers for six and seven. All five overloads follow the same path. Each rejects a null
 * handler, asks the owning factory for an instance pool of the matching CoreEditableTuple type,
 * wraps the handler and that pool in an invocator, and returns a CoalesceSelector. No dispatcher
 * signal is created here; the selector is given a cache getter and two factory lambdas, and the
 * lambdas capture the pool, the invocator, the ActionSelector's _dispatcher and the owner's
 * _lockFactory.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, Fluent.ICoreDispatcherSignalFactoryInitiator
    {
        private sealed partial class ActionSelector : Fluent.ICoreDispatcherSignalFactoryActionSelector
        {
            /// <summary>
            /// Task-returning overload for five arguments. The second type argument of the return
            /// type names the comparer-selector stage that follows the coalesce step, typed over
            /// the same five parameters, so argument types stay checked at compile time along the
            /// whole chain. For example, TypeSafe&lt;int, string, bool, double, long&gt;(async (a,
            /// b, c, d, e) =&gt; ...) ends in ICoreDispatcherSignal&lt;int, string, bool, double,
            /// long&gt; backed by CoreEditableTuple&lt;int, string, bool, double, long&gt;.
            /// </summary>
            public Fluent.ICoreDispatcherSignalFactoryCoalesceSelector<
                Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                    Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5>>
                TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
                    Func<
                        TParameter1,
                        TParameter2,
                        TParameter3,
                        TParameter4,
                        TParameter5,
                        Task> action)
            {
                // The guard runs before the owner is asked for anything, so a null handler throws
                // ArgumentNullException naming action with no pool requested and no invocator
                // built.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // The request carries nothing but the tuple type, so what the owner returns
                // depends on the five type arguments and the owner's own state, not on the
                // handler. This one pool object goes both to the invocator and to every signal the
                // first lambda below creates.
                var tupleInstancePool =
                    _owner.GetTupleInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
                // The async invocator is used because the handler returns a Task. It is built once
                // per TypeSafe call and captured by the signal-creating lambda, so every signal
                // made from this selector shares it.
                var invocator =
                    new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5>(action,
                        tupleInstancePool);

                // Construction is deferred. GetSignalCache is passed as a method group, not
                // called, and the two lambdas run only when CoalesceSelector invokes them. The
                // first turns a signal cache and a coalesce mode into a CoreDispatcherSignal. The
                // second receives a signal-creating delegate, named createDispatcherSignal, plus
                // the mode, and wraps them in a ComparerSelector bound to the owner. The third
                // type argument ties the cache to the same CoreEditableTuple type as the pool, so
                // cache and pool always agree on arity and element types.
                return new CoalesceSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                    ComparerSelector<
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                        TParameter1,
                        TParameter2,
                        TParameter3,
                        TParameter4,
                        TParameter5>,
                    CoreDispatcherSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>>(
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5>>,
                    (signalCache, coalesceMode) =>
                        new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
                            _dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode),
                    (createDispatcherSignal, coalesceMode) =>
                        new ComparerSelector<
                            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                            TParameter1,
                            TParameter2,
                            TParameter3,
                            TParameter4,
                            TParameter5>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Synchronous counterpart for six arguments. The chain is the same as in the
            /// Task-returning overloads, but the Action is wrapped in CoreDispatcherSignalInvocator
            /// rather than the async invocator. A lambda whose body returns no value only converts
            /// to this Action form. An async lambda prefers the Func&lt;..., Task&gt; overload
            /// below.
            /// </summary>
            public Fluent.ICoreDispatcherSignalFactoryCoalesceSelector<
                Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>,
                Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                    Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
                Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> action)
            {
                // The guard matches the other overloads: a null action throws before the owner or
                // the invocator is touched.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // Requested with the six-parameter tuple type. The Task-returning six-argument
                // overload below makes the same request with the same type argument.
                var tupleInstancePool =
                    _owner.GetTupleInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6
                        >>();

                // Built once for this call and captured by the signal-creating lambda, like the
                // async invocator in the five-argument overload.
                var invocator =
                    new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6>(action,
                        tupleInstancePool);

                // The lambdas capture tupleInstancePool and invocator from this call. Every signal
                // built through this selector therefore shares them, while the cache and coalesce
                // mode arrive as lambda arguments each time a signal is created.
                return new CoalesceSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    ComparerSelector<
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    CoreDispatcherSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>>>(
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6>>,
                    (signalCache, coalesceMode) =>
                        new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>(_dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode),
                    (createDispatcherSignal, coalesceMode) =>
                        new ComparerSelector<
                            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                                TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Task-returning overload for six arguments. It uses the same tuple type and the same
            /// cache getter as the Action overload above. The two differ only in the handler's
            /// delegate type and in which invocator wraps it.
            /// </summary>
            public Fluent.ICoreDispatcherSignalFactoryCoalesceSelector<
                Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>,
                Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                    Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
                Func<
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    Task> action)
            {
                // A null action throws here, before any pool is requested.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // Same six-parameter tuple type as the synchronous overload. Both forms therefore
                // ask the owner with an identical type argument.
                var tupleInstancePool =
                    _owner.GetTupleInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6
                        >>();

                // Async invocator over the six-argument Func, sharing the pool just obtained.
                var invocator =
                    new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6>(action,
                        tupleInstancePool);

                // The construction mirrors the six-argument Action overload. Only the captured
                // invocator differs, so changes to the signal or comparer wiring should be kept in
                // step across all overloads in this file.
                return new CoalesceSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    ComparerSelector<
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    CoreDispatcherSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>>>(
                    _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6>>,
                    (signalCache, coalesceMode) =>
                        new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>(_dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode),
                    (createDispatcherSignal, coalesceMode) =>
                        new ComparerSelector<
                            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                                TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Synchronous overload for seven arguments, the largest arity handled here. Its Action
            /// has no return value, so it is wrapped in CoreDispatcherSignalInvocator.
            /// </summary>
            public Fluent.ICoreDispatcherSignalFactoryCoalesceSelector<
                Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>,
                Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                    Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>>
                TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(
                    Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>
                        action)
            {
                // The null check comes before the pool request, as in every overload here.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // Seven-parameter tuple type. The owner is asked with this type alone, so the
                // Task-returning seven-argument overload below issues the same request.
                var tupleInstancePool =
                    _owner
                        .GetTupleInstancePool<
                            CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6
                                , TParameter7>>();

                // The invocator pairs the Action with the seven-element pool. It is captured by
                // the lambda below, not stored on the ActionSelector.
                var invocator =
                    new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7>(action,
                        tupleInstancePool);

                // GetSignalCache is handed over uncalled, keyed on the seven-parameter tuple type.
                // The signal lambda feeds _dispatcher, the owner's _lockFactory, the supplied
                // cache, the pool, the invocator and the coalesce mode into each
                // CoreDispatcherSignal. The comparer lambda passes _owner so the comparer stage
                // can reach the factory.
                return new CoalesceSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7>,
                    ComparerSelector<
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5,
                        TParameter6, TParameter7>,
                    CoreDispatcherSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>>>(
                    _owner
                        .GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7>>,
                    (signalCache, coalesceMode) =>
                        new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>(_dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode),
                    (createDispatcherSignal, coalesceMode) =>
                        new ComparerSelector<
                            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                                TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Task-returning overload for seven arguments. Apart from the handler's delegate type
            /// and the async invocator, it repeats the seven-argument Action overload step for
            /// step.
            /// </summary>
            public Fluent.ICoreDispatcherSignalFactoryCoalesceSelector<
                Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>,
                Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                    Models.ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>>
                TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(
                    Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7,
                        Task> action)
            {
                // A null action is rejected before any owner state is used.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // Same seven-parameter tuple type as the Action overload above, so both forms use
                // pools obtained with an identical request.
                var tupleInstancePool =
                    _owner.GetTupleInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                            TParameter7>>();

                // Async invocator for seven arguments. Like the others, it is created once here
                // and shared by every signal built from the returned selector.
                var invocator =
                    new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7>(action,
                        tupleInstancePool);

                // Like every overload in this file, this returns an unfinished chain. A signal
                // exists only after later fluent calls make CoalesceSelector supply a coalesce
                // mode and run the lambdas, fetching a signal cache through the GetSignalCache
                // getter.
                return new CoalesceSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7>,
                    ComparerSelector<
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7>,
                    CoreDispatcherSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>>>(
                    _owner.GetSignalCache<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>>,
                    (signalCache, coalesceMode) =>
                        new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6, TParameter7>(_dispatcher,
                            _owner._lockFactory,
                            signalCache,
                            tupleInstancePool,
                            invocator,
                            coalesceMode),
                    (createDispatcherSignal, coalesceMode) =>
                        new ComparerSelector<
                            ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                                TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal, coalesceMode));
            }
        }
    }
}
