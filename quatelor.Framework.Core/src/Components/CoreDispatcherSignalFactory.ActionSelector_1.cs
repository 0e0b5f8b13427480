/*
 * Turns a chosen method on a target instance into a factory for dispatcher signals, as one step of
 * a fluent chain. Each TypeSafe overload checks its selector, wraps it in an InvocatorFactory, and
 * returns the next selector in the chain. That selector, once configured, yields a per-instance
 * factory. Each time that factory runs it creates a fresh relay and invocator for the instance.
 * Overloads without a parameter go only through a no-coalesce step. Overloads with a parameter
 * also use the owner's signal cache, its lock factory and a comparer selector.
 */
namespace quatelor.Framework.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;
    using quatelor.Framework.Enums;
    using quatelor.Framework.Fluent;
    using quatelor.Framework.Models;

    /// <summary>
    ///   Provides a factory for creating <see cref="ICoreDispatcherSignal"/> instances using a fluent API.
    /// </summary>
public sealed
     partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory
      , ICoreDispatcherSignalFactoryInitiator
    {
        #region nested types

        private sealed partial class ActionSelector: ICoreDispatcherSignalFactoryActionSelector
        {
        }

        private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance>
            where TInstance : class
        {
            #region fields

            /// <summary>
            /// Outer factory whose GetSignalCache method and _lockFactory field are handed to
            /// parameterized signals, and which is passed on to ComparerSelector.
            /// </summary>
            private readonly CoreDispatcherSignalFactory _owner;

            /// <summary>
            /// Queried for a new relay every time a signal is built for an instance, not once per
            /// selector.
            /// </summary>
            private readonly DispatcherRelayFactory<TInstance> _dispatcherRelayFactory;

            #endregion fields

            #region construction and destruction

            /// <summary>
            ///     Initializes a new instance of the <see cref="ActionSelector{TInstance}"/> class.
            /// </summary>
            /// <param name="owner">The owner.</param>
            /// <param name="dispatcherRelayFactory">The dispatcher relay factory.</param>
            internal ActionSelector(
                    CoreDispatcherSignalFactory owner
                , DispatcherRelayFactory<TInstance> dispatcherRelayFactory
                )
            {
                // Both arguments are stored as given, with no null check; the lambdas built by
                // TypeSafe read these fields later, when signals are actually created.
                _owner = owner;
                _dispatcherRelayFactory = dispatcherRelayFactory;
            }

            #endregion construction and destruction

            #region members

            #region fluent

            #region type safe

            #region TypeSafe

            /// <summary>
            /// Synchronous, parameterless case, which yields a selector that only asks for the
            /// coalesce flag before producing the signal factory.
            /// </summary>
            public ICoreDispatcherSignalFactoryNoCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>>
                TypeSafe(Func<TInstance, Action> actionSelector)
            {
                // Rejects a null selector here, while the chain is being configured, rather than
                // later when the first signal is created for an instance.
                if (actionSelector is null) throw new ArgumentNullException(nameof(actionSelector));

                // Built once per TypeSafe call and captured by the lambda below. Every signal the
                // resulting factory creates shares it, and CreateInvocator applies the selector to
                // each instance separately.
                var invocatorFactory = new InvocatorFactory<TInstance, Action, CoreDispatcherSignalInvocator>(
                      actionSelector
                    , invoke => new CoreDispatcherSignalInvocator(invoke)
                    );

                // Nothing is dispatched or created per instance yet. The NoCoalesceSelector later
                // supplies coalesceSignals, and each call of the resulting factory pairs a new
                // relay with a new invocator for the given instance.
                return new NoCoalesceSelector<TInstance, ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>>(
                    coalesceSignals => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>(
                        (instance) => new CoreDispatcherSignal(
                              _dispatcherRelayFactory.CreateRelay(instance)
                            , invocatorFactory.CreateInvocator(instance)
                            , coalesceSignals
                            )
                        )
                    );
            }

            /// <summary>
            /// Same wiring as the Action overload, but for selectors returning Func&lt;Task&gt;, so
            /// the signal is built with an async invocator.
            /// </summary>
            public ICoreDispatcherSignalFactoryNoCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>>
                TypeSafe(Func<TInstance, Func<Task>> actionSelector)
            {
                // Same eager null check as the synchronous overload.
                if (actionSelector is null) throw new ArgumentNullException(nameof(actionSelector));

                // Shared by all signals from this chain, as in the synchronous overload, but
                // producing CoreDispatcherSignalAsyncInvocator.
                var invocatorFactory = new InvocatorFactory<TInstance, Func<Task>, CoreDispatcherSignalAsyncInvocator>(
                      actionSelector
                    , invoke => new CoreDispatcherSignalAsyncInvocator(invoke)
                    );

                // Identical structure to the synchronous case; only the invocator type differs.
                return new NoCoalesceSelector<TInstance, ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>>(
                    coalesceSignals => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal>(
                        (instance) => new CoreDispatcherSignal(
                              _dispatcherRelayFactory.CreateRelay(instance)
                            , invocatorFactory.CreateInvocator(instance)
                            , coalesceSignals
                            )
                        )
                    );
            }

            /// <summary>
            /// Parameterized, synchronous case. The returned selector offers coalesce-mode choices
            /// and then a comparer step, instead of the single flag used by the parameterless
            /// overloads.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector
                <
                      ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                    , ICoreDispatcherSignalFactoryComparerSelector
                        <
                              ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                            , TParameter
                        >
                > TypeSafe<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TParameter>
                    (Func<TInstance, Action<TParameter>> actionSelector)
            {
                // Rejects a null selector before any factory or cache lookup is set up.
                if (actionSelector is null) throw new ArgumentNullException(nameof(actionSelector));

                // Wraps the selector so each instance gets an invocator that accepts a TParameter
                // argument.
                var invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter>, CoreDispatcherSignalInvocator<TParameter>>(
                      actionSelector
                    , invoke => new CoreDispatcherSignalInvocator<TParameter>(invoke)
                    );

                // CoalesceSelector receives three pieces. The first is the owner's GetSignalCache
                // as a method group, so this line does not fetch a cache itself. The second builds
                // the signal factory from a cache and coalesce mode. The third builds the
                // ComparerSelector from a signal-creating delegate and mode. Each signal gets a
                // new relay, the owner's lock factory read at creation time, the supplied cache, a
                // per-instance invocator and the chosen mode.
                return new CoalesceSelector<
                          TInstance
                        , ICoreDispatcherSignal<TParameter>
                        , ComparerSelector
                            <
                                  ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                                , TParameter
                            >
                        , CoreDispatcherSignalCache<TParameter>
                    >(
                          _owner.GetSignalCache<TParameter>
                        , (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>(
                              instance => new CoreDispatcherSignal<TParameter>(
                                      _dispatcherRelayFactory.CreateRelay(instance)
                                    , _owner._lockFactory
                                    , signalCache
                                    , invocatorFactory.CreateInvocator(instance)
                                    , coalesceMode
                                    )
                                )
                        ,   (createDispatcherSignal, coalesceMode) => new ComparerSelector
                            <
                                  ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                                , TParameter
                            >
                            (
                                  _owner
                                , createDispatcherSignal
                                , coalesceMode
                                )
                    );                
            }

            /// <summary>
            /// Async counterpart of the parameterized overload, for selectors returning
            /// Func&lt;TParameter, Task&gt;.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector
                <
                      ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                    , ICoreDispatcherSignalFactoryComparerSelector
                        <
                              ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                            , TParameter
                        >
                > TypeSafe<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TParameter>
                    (Func<TInstance, Func<TParameter, Task>> actionSelector)
            {
                // Same eager null check as the other overloads.
                if (actionSelector is null) throw new ArgumentNullException(nameof(actionSelector));

                // Produces async invocators that take a TParameter argument, one per instance.
                var invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter, Task>, CoreDispatcherSignalAsyncInvocator<TParameter>>(
                      actionSelector
                    , invoke => new CoreDispatcherSignalAsyncInvocator<TParameter>(invoke)
                    );

                // Same three-part wiring as the synchronous parameterized overload; only the
                // invocator type passed to each CoreDispatcherSignal differs.
                return new CoalesceSelector<
                          TInstance
                        , ICoreDispatcherSignal<TParameter>
                        , ComparerSelector
                            <
                                  ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                                , TParameter
                            >
                        , CoreDispatcherSignalCache<TParameter>
                    >(
                          _owner.GetSignalCache<TParameter>
                        , (signalCache, coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>(
                              instance => new CoreDispatcherSignal<TParameter>(
                                      _dispatcherRelayFactory.CreateRelay(instance)
                                    , _owner._lockFactory
                                    , signalCache
                                    , invocatorFactory.CreateInvocator(instance)
                                    , coalesceMode
                                    )
                                )
                        ,   (createDispatcherSignal, coalesceMode) => new ComparerSelector
                            <
                                  ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter>>
                                , TParameter
                            >
                            (
                                  _owner
                                , createDispatcherSignal
                                , coalesceMode
                                )
                    );                
            }

            #endregion TypeSafe

            #endregion type safe

            #endregion fluent

            #endregion members
        }
        #endregion nested types
    }
}
