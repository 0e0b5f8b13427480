/*
 * Starts the fluent bootstrapper chain. Startup returns a registry selector bound to the adapter.
 * Each Register call asks the adapter for a state, lets the adapter register into the given
 * registry with that state, and then returns a factory selector that carries the same state on to
 * the later Init step.
 */
using System;
using quatelor.Framework.Components;

namespace quatelor.Framework.Fluent
{
    public sealed class CoreBootstrapperStartupInitiator<TState> : ICoreBootstrapperStartupInitiator
    {
        /// <summary>
        /// Created once in the constructor, so every Startup call returns this same selector;
        /// per-run state lives only in the objects that Register returns.
        /// </summary>
        private readonly CoreBootstrapperStartupRegistrySelector<TState> _registrySelector;

        public CoreBootstrapperStartupInitiator(ICoreBootstrapperStartupInitiatorAdapter<TState> adapter)
        {
            if (adapter is null)
                throw new ArgumentNullException(nameof(adapter));

            _registrySelector = new(adapter);
        }

        public ICoreBootstrapperStartupRegistrySelector Startup()
        {
            return _registrySelector;
        }
    }

    internal sealed class CoreBootstrapperStartupRegistrySelector<TState> : ICoreBootstrapperStartupRegistrySelector
    {
        private readonly ICoreBootstrapperStartupInitiatorAdapter<TState> _adapter;

        internal CoreBootstrapperStartupRegistrySelector(ICoreBootstrapperStartupInitiatorAdapter<TState> adapter)
        {
            _adapter = adapter;
        }

        public ICoreBootstrapperStartupFactorySelector Register(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            // State is requested on every Register call and handed both to Register and to the
            // returned factory selector, so each registration stays paired with its own Init call.
            var state = _adapter.CreateState();
            _adapter.Register(state, registry);

            return new CoreBootstrapperStartupFactorySelector<TState>(_adapter, state);
        }

        public ICoreBootstrapperStartupFactorySelector<TBuilder> Register<TBuilder>(ICoreIOCRegistry registry, TBuilder builder)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            var state = _adapter.CreateState();
            _adapter.Register(state, registry);

            return new CoreBootstrapperStartupFactorySelector<TState, TBuilder>(_adapter, state, builder);
        }
    }
}
