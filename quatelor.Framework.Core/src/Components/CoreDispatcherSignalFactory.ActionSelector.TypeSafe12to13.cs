/*
 * Builds the first step of a fluent signal definition for delegates with twelve or thirteen typed
 * parameters. Each TypeSafe overload rejects a null delegate, fetches a tuple instance pool from
 * the owning factory for the matching CoreEditableTuple type, and wraps the delegate in a
 * synchronous or Task-returning invocator. It then returns a CoalesceSelector that holds three
 * delegates: one fetches a signal cache from the owner, one builds the CoreDispatcherSignal from a
 * cache and a coalesce mode, and one builds the ComparerSelector for the next step. The pool and
 * invocator are created once per TypeSafe call and captured by those delegates.
 */
using quatelor.Framework;
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// <para>Creates <see cref="ICoreDispatcherSignal{TValue}"/> of types <see cref="ICoreDispatcherSignal"/>, <see cref="ICoreDispatcherSignal{TParameter1}"/>, <see cref="ICoreDispatcherSignal{TParameter1,TParameter2}"/>, <see cref="ICoreDispatcherSignal{TParameter1,TParameter2,TParameter3}"/> and <see cref="ICoreDispatcherSignal{TParameter1,TParameter2,TParameter3,TParameter4}"/>.</para>
    /// <para>Created <see cref="ICoreDispatcherSignal{TValue}"/>s will make use of <see cref="CoreTuple{TItem1, TItem2, TItem3, TItem4}"/> instance pooling.</para>
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
    {
        private sealed partial class ActionSelector : ICoreDispatcherSignalFactoryActionSelector
        {
            /// <summary>
            /// <para>Defines an action of type <see cref="Action{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/>.</para>
            /// <para>Allows later configuration of all parameters of <see cref="ICoreDispatcherSignal{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/>.</para>
            /// </summary>
            /// <typeparam name="TParameter1"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter2"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter3"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter4"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter5"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter6"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter7"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter8"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter9"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter10"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter11"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter12"><inheritdoc/></typeparam>
            /// <param name="action">The action to be invoked when this signal will be executed.</param>
            /// <returns>A <see cref="ICoreDispatcherSignalFactoryCoalesceSelector{TSignal,TComparerSelector}"/> for further configuration of the instance.</returns>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> action)
            {
                // The guard runs before anything is fetched from the owner, so a null delegate
                // fails here with the parameter name rather than later inside the invocator or
                // during signal execution. On this path no pool lookup and no selector allocation
                // happen.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // The pool is requested for the twelve-argument editable tuple type. The same
                // generic argument list must appear in the cache lookup and in the
                // CoalesceSelector's third type argument below; otherwise pool, cache and signal
                // would disagree on the tuple type and the code would not compile. The lookup
                // happens eagerly, once per TypeSafe call, not once per signal.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>();
                // The invocator pairs the delegate with this same pool instance, which is also
                // handed to every CoreDispatcherSignal built below, so the invocator and the
                // signals work with one pool. It is built once here and captured by the signal
                // factory lambda instead of being recreated per signal.
                var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(action, tupleInstancePool);
                // CoalesceSelector is generic over the signal interface, the concrete
                // ComparerSelector type and the signal cache type. The method's declared return
                // type exposes it only through ICoreDispatcherSignalFactoryCoalesceSelector, so
                // callers see the interface-typed comparer selector. The first delegate defers
                // GetSignalCache: it runs only when the selector calls it, never during TypeSafe
                // itself.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
                                            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
                                            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>(),
                    (signalCache, coalesceMode) =>
                    {
                        // This factory takes the cache supplied by the selector and the chosen
                        // coalesce mode. _dispatcher and _owner._lockFactory are read each time
                        // the lambda runs, while tupleInstancePool and invocator are the captured
                        // locals from above, so every signal made through one returned selector
                        // shares that single pool and invocator.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(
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
                        // The comparer selector receives the owner, the signal-building function
                        // and the coalesce mode, so the next fluent step can complete construction
                        // itself. Its type arguments repeat the signal interface and all twelve
                        // parameter types so that it matches the
                        // ICoreDispatcherSignalFactoryComparerSelector named in the return type.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }

            /// <summary>
            /// <para>Defines an action of type <see cref="Func{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12,Task}"/>.</para>
            /// <para>Allows later configuration of all parameters of <see cref="ICoreDispatcherSignal{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12}"/>.</para>
            /// </summary>
            /// <typeparam name="TParameter1"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter2"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter3"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter4"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter5"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter6"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter7"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter8"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter9"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter10"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter11"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter12"><inheritdoc/></typeparam>
            /// <param name="action">The action to be invoked when this signal will be executed.</param>
            /// <returns>A <see cref="ICoreDispatcherSignalFactoryCoalesceSelector{TSignal,TComparerSelector}"/> for further configuration of the instance.</returns>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, System.Threading.Tasks.Task> action)
            {
                // Same guard as the synchronous overload: a null Task-returning delegate is
                // rejected before any pool, invocator or selector is created.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // The tuple type is the same twelve-argument instantiation as in the Action
                // overload, so an Action and a Task-returning definition with identical parameter
                // types call the same generic instantiation of GetTupleInstancePool on the owner.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>();
                // This is the only step that differs from the Action overload: the Task-returning
                // delegate is wrapped in CoreDispatcherSignalAsyncInvocator, again together with
                // the pool. Everything after this line, including the signal constructor call, is
                // written identically to the synchronous version.
                var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(action, tupleInstancePool);
                // The selector again gets the deferred cache lookup, the signal factory and the
                // comparer selector factory. Nothing in these three delegates reflects that the
                // action returns a Task; that difference is carried entirely by the invocator
                // captured below.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
                                            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
                                            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>(),
                    (signalCache, coalesceMode) =>
                    {
                        // The async invocator takes the same argument position as the synchronous
                        // one, while the cache and coalesce mode still come from the selector when
                        // it invokes this lambda, not from TypeSafe.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(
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
                        // Identical to the synchronous twelve-parameter overload; the comparer
                        // selector's type depends only on the parameter types, not on whether the
                        // action returns a Task.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }

            /// <summary>
            /// <para>Defines an action of type <see cref="Action{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12, TParameter13}"/>.</para>
            /// <para>Allows later configuration of all parameters of <see cref="ICoreDispatcherSignal{TParameter1,TParameter2,TParameter3,TParameter4,TParameter5,TParameter6,TParameter7,TParameter8,TParameter9,TParameter10,TParameter11,TParameter12,TParameter13}"/>.</para>
            /// </summary>
            /// <typeparam name="TParameter1"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter2"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter3"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter4"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter5"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter6"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter7"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter8"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter9"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter10"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter11"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter12"><inheritdoc/></typeparam>
            /// <typeparam name="TParameter13"><inheritdoc/></typeparam>
            /// <param name="action">The action to be invoked when this signal will be executed.</param>
            /// <returns>A <see cref="ICoreDispatcherSignalFactoryCoalesceSelector{TSignal,TComparerSelector}"/> for further configuration of the instance.</returns>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> action)
            {
                // Thirteen-parameter synchronous overload; as in the others, the null check
                // precedes every call on the owner.
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                // The thirteen-argument tuple is a separate generic instantiation. For example, a
                // signal over twelve int parameters requests the pool for CoreEditableTuple of
                // twelve ints, while adding a thirteenth string parameter requests
                // CoreEditableTuple of twelve ints and a string, which is a different type and
                // therefore a different generic lookup.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>();
                // A synchronous invocator, built once per call and captured below, so every signal
                // created through this selector shares it and the pool it was given.
                var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(action, tupleInstancePool);
                // The type arguments extend the twelve-parameter versions by TParameter13 in three
                // places: the signal interface, the ComparerSelector and the cache's tuple type.
                // All three must be widened together, because the cache lambda and the signal
                // factory below are checked against them.
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>,
                                            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>,
                                            CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>(),
                    (signalCache, coalesceMode) =>
                    {
                        // As in the twelve-parameter overloads, each call of this lambda creates a
                        // new signal, but all of them reuse the captured pool and invocator and
                        // read the dispatcher and lock factory at that moment.
                        return new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(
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
                        // The comparer selector carries all thirteen parameter types plus the
                        // signal interface, matching the comparer selector type declared in this
                        // overload's return type.
                        return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(_owner, createDispatcherSignal, coalesceMode);
                    }
                );
            }
        }
    }
}
