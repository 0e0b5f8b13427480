/*
 * Turns a caller's choice of a method on a target instance into a fluent builder for dispatcher
 * signals of eight or nine parameters, covering one Task-returning eight-parameter form and both
 * the void and Task-returning nine-parameter forms. Each overload rejects a null selector, takes
 * the owner's tuple pool for the matching CoreEditableTuple type, and wraps the selector in an
 * InvocatorFactory whose invocators share that pool. It then hands a CoalesceSelector three
 * delegates: one to fetch the owner's signal cache, one to build a per-instance signal factory for
 * a chosen coalesce mode, and one to continue into a ComparerSelector.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;

using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components
{
    /// <summary>
    ///     Creates instances of <see cref="ICoreDispatcherSignal" /> type.
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
    {
        private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance> where TInstance : class
        {
            /// <inheritdoc />
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(System.Func<TInstance, System.Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, System.Threading.Tasks.Task>> actionSelector)
            {
                // The selector is checked first, so a null argument fails here, before the owner's
                // pool is requested or any factory object is built.
                if (actionSelector == null)
                {
                    // Using nameof keeps the reported parameter name in step with the signature if
                    // the parameter is renamed.
                    throw new System.ArgumentNullException(nameof(actionSelector));
                }

                // The pool is fetched once per TypeSafe call, keyed by the eight-type
                // CoreEditableTuple. The same reference is captured both by the invocator lambda
                // below and by every signal the factory later builds, so invocators and signals of
                // this signature work against one pool instance.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>();
                // InvocatorFactory receives the selector and a constructor lambda. The lambda gets
                // the Task-returning delegate, named action, and wraps it in the async invocator
                // together with the shared pool. The selector is applied to a concrete target only
                // through CreateInvocator(instance), which the signal factory below calls.
                var invocatorFactory = new InvocatorFactory<TInstance, System.Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, System.Threading.Tasks.Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(action, tupleInstancePool));

                // The generic arguments fix the signal interface, the concrete comparer step and
                // the cache type for this signature, and the three lambdas fill those roles. The
                // cache comes through a delegate, so GetSignalCache runs only when that delegate
                // is invoked, not during this call. Each run of the per-instance lambda calls
                // CreateRelay and CreateInvocator for that instance, so relay and invocator are
                // new per signal, while cache, pool, lock factory and coalesce mode are the values
                // passed in. The last lambda forwards the owner, the signal factory and the
                // coalesce mode into ComparerSelector.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(instance =>
                            new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <inheritdoc />
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(System.Func<TInstance, System.Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> actionSelector)
            {
                // This overload takes a selector that yields an Action, so the chosen method
                // returns void; the guard works as in the overload above.
                if (actionSelector == null)
                {
                    // Thrown before anything else is created, so no pool or cache is requested for
                    // a call that fails.
                    throw new System.ArgumentNullException(nameof(actionSelector));
                }

                // The nine-type tuple is a different generic type from the eight-type one, so the
                // pool and cache requested here are keyed separately from those of the first
                // overload. Both nine-parameter overloads request the same tuple type from the
                // owner.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>();
                // Here the constructor lambda builds CoreDispatcherSignalInvocator rather than the
                // async variant, because the selected delegate is an Action and returns no Task.
                // The shared pool is still passed in.
                var invocatorFactory = new InvocatorFactory<TInstance, System.Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(actionSelector, action => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(action, tupleInstancePool));

                // The structure matches the eight-parameter overload; only the type arguments
                // change. The factory therefore yields the nine-parameter CoreDispatcherSignal,
                // and the comparer step carries nine parameter types. The cache delegate, the
                // per-instance relay and invocator creation, and the forwarding of the coalesce
                // mode all behave as described above.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(instance =>
                            new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <inheritdoc />
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(System.Func<TInstance, System.Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, System.Threading.Tasks.Task>> actionSelector)
            {
                // This Task-returning overload shares its nine type parameters with the Action
                // overload above. The two differ only in the delegate type the selector returns.
                if (actionSelector == null)
                {
                    // Same argument check as the other overloads, raised before the owner is asked
                    // for a pool.
                    throw new System.ArgumentNullException(nameof(actionSelector));
                }

                // Requests the same nine-type tuple as the Action overload, so both forms of a
                // nine-parameter signature ask the owner for one pool key.
                var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>();
                // The async invocator is paired with the Task-returning delegate, mirroring the
                // eight-parameter async overload. The synchronous invocator stays reserved for the
                // Action form.
                var invocatorFactory = new InvocatorFactory<TInstance, System.Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, System.Threading.Tasks.Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(actionSelector, action => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(action, tupleInstancePool));

                // This is the final return of the three overloads. As in the others, the cache is
                // fetched lazily through its delegate, while each created signal gets its own
                // relay and invocator for the instance and receives the coalesce mode chosen in
                // the fluent chain.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>>(
                    () => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(),
                    (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(instance =>
                            new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner, createDispatcherSignal, coalesceMode));
            }
        }
    }
}
