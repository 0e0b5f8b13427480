/*
 * Builds the coalescing step of a fluent chain that produces dispatcher signals. Each selector
 * holds three delegates: one that fetches a signal cache, one that creates a signal from a cache
 * and an optional mode, and one that builds the next step. DoNotCoalesceSignals ends the chain
 * with a successor built from a creator that fetches the cache and passes no mode. CoalesceSignals
 * instead hands a two-argument creator and the chosen mode to the next step, a comparer selector
 * that stores the owner and mode and uses that mode in Create(). The wrapper classes let a typed
 * selector be used through interfaces over ICoreDispatcherSignalBase.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
    private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance>
        where TInstance : class
    {
    }

    /// <summary>
    /// The non-generic base lets selectors of any signal type be held together and turned into
    /// their ICoreDispatcherSignalBase view through Wrap.
    /// </summary>
    private abstract class CoalesceSelector
    {
        internal abstract ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>> Wrap();
    }

    /// <summary>
    /// The next step must be a ComparerSelectorBase for the same signal type, which is what lets
    /// CoalesceSelectorWrapper call Wrap on the result of CoalesceSignals.
    /// </summary>
    private sealed class CoalesceSelector<TDispatcherSignal, TNextStep, TDispatcherSignalCache> : CoalesceSelector, ICoreDispatcherSignalFactoryCoalesceSelector<TDispatcherSignal, TNextStep>
        where TDispatcherSignal : class, ICoreDispatcherSignalBase
        where TNextStep : ComparerSelectorBase<TDispatcherSignal>
    {
        /// <summary>
        /// Used only on the no-coalesce path; on the coalesce path, whoever calls the creator
        /// handed to the next step supplies the cache.
        /// </summary>
        private readonly Func<TDispatcherSignalCache> _getDispatcherSignalCache;
        /// <summary>
        /// Both paths build signals with this creator; a null mode is how the no-coalesce path is
        /// told apart.
        /// </summary>
        private readonly Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode?, TDispatcherSignal> _createDispatcherSignal;
        /// <summary>
        /// Receives CreateCoalesceSignal and the chosen mode and returns the comparer step, so the
        /// caller decides when the signal is actually built.
        /// </summary>
        private readonly Func<Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode, TDispatcherSignal>, eCoreDispatcherCoalesceMode, TNextStep> _createNextStep;

        /// <summary>
        /// Kept so that every read of DoNotCoalesceSignals after the first returns the same
        /// successor object.
        /// </summary>
        private ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>? _doNotCoalesceSignals;

        [SuppressMessage("CodeQuality", "IDE0051:Remove unused private members")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> DoNotCoalesceSignals
        {
            get
            {
                // No signal is built here; only the CreateNoCoalesceSignal method group is passed
                // to Successor.
                return _doNotCoalesceSignals ??= new Successor<TDispatcherSignal>(CreateNoCoalesceSignal);
            }
        }

        internal CoalesceSelector(Func<TDispatcherSignalCache> getDispatcherSignalCache, Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode?, TDispatcherSignal> createDispatcherSignal,
            Func<Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode, TDispatcherSignal>, eCoreDispatcherCoalesceMode, TNextStep> createNextStep)
        {
            _getDispatcherSignalCache = getDispatcherSignalCache;
            _createDispatcherSignal = createDispatcherSignal;
            _createNextStep = createNextStep;
        }

        public TNextStep CoalesceSignals(eCoreDispatcherCoalesceMode coalesceMode)
        {
            // Nothing is created yet: the mode travels with CreateCoalesceSignal, and the cache
            // lookup is left to the next step.
            return _createNextStep(CreateCoalesceSignal, coalesceMode);
        }

        private TDispatcherSignal CreateNoCoalesceSignal()
        {
            var dispatcherSignalCache = _getDispatcherSignalCache();
            // The cache is fetched at the moment the signal is created, not when the selector is
            // built.
            return _createDispatcherSignal(dispatcherSignalCache, null!);
        }

        private TDispatcherSignal CreateCoalesceSignal(TDispatcherSignalCache dispatcherSignalCache, eCoreDispatcherCoalesceMode coalesceMode)
        {
            // Adapts the nullable-mode creator to the non-nullable signature _createNextStep
            // expects; the mode converts implicitly to its nullable form.
            return _createDispatcherSignal(dispatcherSignalCache, coalesceMode);
        }

        internal override ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>> Wrap()
        {
            // Each call returns a new wrapper around this same selector, so the wrappers share its
            // cached successor.
            return new CoalesceSelectorWrapper<TDispatcherSignal, TNextStep, TDispatcherSignalCache>(this);
        }
    }

    /// <summary>
    /// Same flow as the three-parameter selector, but it produces instance-bound signal factories
    /// and has no Wrap, so it cannot be exposed through the ICoreDispatcherSignalBase interfaces.
    /// </summary>
    private sealed class CoalesceSelector<TInstance, TDispatcherSignal, TNextStep, TDispatcherSignalCache> : ICoreDispatcherSignalFactoryCoalesceSelector<
        ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>, TNextStep>
        where TInstance : class
        where TDispatcherSignal : class, ICoreDispatcherSignalBase
        where TNextStep : ComparerSelectorBase<ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>>
    {
        private readonly Func<TDispatcherSignalCache> _getDispatcherSignalCache;
        private readonly Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>> _createDispatcherSignal;
        private readonly Func<Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode, ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>>, eCoreDispatcherCoalesceMode, TNextStep> _createNextStep;

        private ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>>? _doNotCoalesceSignals;
        public ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>> DoNotCoalesceSignals
        {
            get
            {
                return _doNotCoalesceSignals ??= new Successor<ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>>(CreateNoCoalesceSignal);
            }
        }

        internal CoalesceSelector(Func<TDispatcherSignalCache> getDispatcherSignalCache, Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>> createDispatcherSignal,
            Func<Func<TDispatcherSignalCache, eCoreDispatcherCoalesceMode, ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>>, eCoreDispatcherCoalesceMode, TNextStep> createNextStep)
        {
            _getDispatcherSignalCache = getDispatcherSignalCache;
            _createDispatcherSignal = createDispatcherSignal;
            _createNextStep = createNextStep;
        }

        public TNextStep CoalesceSignals(eCoreDispatcherCoalesceMode coalesceMode)
        {
            return _createNextStep(CreateCoalesceSignal, coalesceMode);
        }

        private ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal> CreateNoCoalesceSignal()
        {
            var dispatcherSignalCache = _getDispatcherSignalCache();
            // As above, the cache is read only when the no-coalesce signal is requested.
            return _createDispatcherSignal(dispatcherSignalCache, null!);
        }

        private ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal> CreateCoalesceSignal(TDispatcherSignalCache dispatcherSignalCache, eCoreDispatcherCoalesceMode coalesceMode)
        {
            return _createDispatcherSignal(dispatcherSignalCache, coalesceMode);
        }
    }

    /// <summary>
    /// Presents a typed selector through ICoreDispatcherSignalBase interfaces without changing its
    /// behaviour, forwarding both paths to the wrapped selector.
    /// </summary>
    private sealed class CoalesceSelectorWrapper<TDispatcherSignal, TNextStep, TDispatcherSignalCache> : ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>
        where TDispatcherSignal : class, ICoreDispatcherSignalBase
        where TNextStep : ComparerSelectorBase<TDispatcherSignal>
    {
        private readonly CoalesceSelector<TDispatcherSignal, TNextStep, TDispatcherSignalCache> _baseSelector;

        public ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalBase> DoNotCoalesceSignals
        {
            get
            {
                // Returning the typed successor as a base-signal successor relies on the successor
                // interface accepting the more derived signal type, which TDispatcherSignal's
                // constraints make possible.
                return _baseSelector.DoNotCoalesceSignals;
            }
        }

        internal CoalesceSelectorWrapper(CoalesceSelector<TDispatcherSignal, TNextStep, TDispatcherSignalCache> baseSelector)
        {
            _baseSelector = baseSelector;
        }

        public ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> CoalesceSignals(eCoreDispatcherCoalesceMode coalesceMode)
        {
            // The typed comparer step is wrapped as well, so callers stay on base-signal
            // interfaces through the next stage of the chain.
            return _baseSelector.CoalesceSignals(coalesceMode).Wrap();
        }

    }

    /// <summary>
    /// Fixes the owner and the mode chosen in CoalesceSignals for the whole lifetime of the
    /// comparer step.
    /// </summary>
    private abstract class ComparerSelectorBase
    {
        protected CoreDispatcherSignalFactory Owner { get; }
        protected eCoreDispatcherCoalesceMode CoalesceMode { get; }

        protected ComparerSelectorBase(CoreDispatcherSignalFactory owner, eCoreDispatcherCoalesceMode coalesceMode)
        {
            Owner = owner;
            CoalesceMode = coalesceMode;
        }

        internal abstract ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> Wrap();
    }

    /// <summary>
    /// Because it is also a successor, the chain can end at the comparer step by calling Create()
    /// without choosing a comparer.
    /// </summary>
    private abstract class ComparerSelectorBase<TDispatcherSignal> : ComparerSelectorBase, ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
        protected ComparerSelectorBase(CoreDispatcherSignalFactory owner, eCoreDispatcherCoalesceMode coalesceMode) : base(owner, coalesceMode)
        {
        }

        public TDispatcherSignal Create()
        {
            // Routes to the abstract overload with the mode captured at construction; subclasses
            // decide how the signal is actually built.
            return Create(CoalesceMode);
        }

        protected abstract TDispatcherSignal Create(eCoreDispatcherCoalesceMode coalesceMode);
    }
}
