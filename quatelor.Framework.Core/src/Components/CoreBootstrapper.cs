/*
 * Starts an application's modules against an IOC registry. A direct call creates a short-lived
 * startup state over the shared module registry, registers it, initializes it from the registry's
 * factory and disposes it. The fluent Startup() path hands the same steps to a generic startup
 * initiator through a private adapter, which clears the state after registration failures and
 * after every initialization. CreateScope reuses the direct Startup as the callback for a new IOC
 * scope and refuses factories that are already scopes.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreBootstrapper : ICoreBootstrapper, ICoreBootstrapperStartupInitiator
{
    /// <summary>
    /// A single registry shared by direct startups and by every state the adapter creates, so
    /// modules added to ModuleRegistry affect all later startups.
    /// </summary>
    private readonly CoreBootstrapperModuleRegistry _moduleRegistry;
    private readonly CoreBootstrapperStartupInitiator<CoreBootstrapperStartupState> _startupInitiator;
    public ICoreBootstrapperModuleRegistry ModuleRegistry => _moduleRegistry;

    public CoreBootstrapper()
    {
        _moduleRegistry = new CoreBootstrapperModuleRegistry();
        // The adapter receives this instance so that, as a nested class, it can read the private
        // module registry when creating states.
        _startupInitiator = new CoreBootstrapperStartupInitiator<CoreBootstrapperStartupState>(new StartupInitiatorAdapter(this));
    }

    public ICoreBootstrapperStartupRegistrySelector Startup() => _startupInitiator.Startup();

    /// <summary>
    /// Register must run before Init, because Init builds from the registry's factory. The owner
    /// token is returned even though the state is disposed when the method exits.
    /// </summary>
    public ICoreOwnerToken Startup(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        using var state = new CoreBootstrapperStartupState(_moduleRegistry);
        state.Register(registry);
        return state.Init(registry.Factory);
    }

    public ICoreOwnerToken<ICoreIOCFactory> CreateScope(ICoreIOCCreateScopeMethod scopeFactory)
    {
        if (scopeFactory == null)
        {
            throw new ArgumentNullException(nameof(scopeFactory));
        }

        // A factory that is already a scope is rejected, so scopes are only created from a
        // non-scope factory.
        if (scopeFactory.IsScope)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));
        }

        // Passes the Startup method group, which the scope factory invokes itself for the scope it
        // creates.
        return scopeFactory.CreateScope(Startup);
    }

    public ICoreOwnerToken<ICoreIOCFactory> CreateScope(ICoreIOCCreateScopeMethod scopeFactory,
        params CoreIOCParameter[] parameters)
    {
        if (scopeFactory == null)
        {
            throw new ArgumentNullException(nameof(scopeFactory));
        }

        if (scopeFactory.IsScope)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));
        }

        // Same as the overload above, with the parameters forwarded to the scope factory.
        return scopeFactory.CreateScope(Startup, parameters);
    }

    /// <summary>
    /// Bridges the generic initiator to this bootstrapper: it creates states over the shared
    /// registry and clears them on the paths shown below.
    /// </summary>
    private sealed class StartupInitiatorAdapter : ICoreBootstrapperStartupInitiatorAdapter<CoreBootstrapperStartupState>
    {
        private readonly CoreBootstrapper _bootstrapper;

        internal StartupInitiatorAdapter(CoreBootstrapper bootstrapper)
        {
            if (bootstrapper == null)
            {
                throw new ArgumentNullException(nameof(bootstrapper));
            }

            _bootstrapper = bootstrapper;
        }

        public CoreBootstrapperStartupState CreateState() =>
            new(_bootstrapper._moduleRegistry);

        /// <summary>
        /// On failure the state is cleared before the exception is rethrown; on success it is kept
        /// for the following Init call.
        /// </summary>
        public void Register(CoreBootstrapperStartupState state, ICoreIOCRegistry registry)
        {
            try
            {
                state.Register(registry);
            }
            catch
            {
                state.Clear();

                throw;
            }
        }

        /// <summary>
        /// The state is cleared in finally, on both success and failure, so a state serves one
        /// registration-and-init cycle.
        /// </summary>
        public ICoreOwnerToken Init(CoreBootstrapperStartupState state, ICoreIOCFactory factory)
        {
            try
            {
                return state.Init(factory);
            }
            finally
            {
                state.Clear();
            }
        }

        /// <summary>
        /// Forwards tryDisposeInstance to the state's generic Init and, like the non-generic Init,
        /// clears the state afterward whether or not Init succeeds.
        /// </summary>
        public ICoreOwnerToken<TInstance> Init<TInstance>(CoreBootstrapperStartupState state, ICoreIOCFactory factory,
            TInstance instance, NCObject? owner = null, bool tryDisposeInstance = false)
        {
            try
            {
                return state.Init<TInstance>(factory, instance, tryDisposeInstance);
            }
            finally
            {
                state.Clear();
            }
        }
    }
}
