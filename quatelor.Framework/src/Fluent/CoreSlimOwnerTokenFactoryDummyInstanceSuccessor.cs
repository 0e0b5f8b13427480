/*
 * Stores an adapter and an instance, and each Create call asks the adapter for a dummy token
 * around that instance, through either the typed or the non-generic interface.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public readonly struct CoreSlimOwnerTokenFactoryDummyInstanceSuccessor<TInstance> : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
{
    private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
    private readonly TInstance _instance;

    public CoreSlimOwnerTokenFactoryDummyInstanceSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance)
    {
        // Only the adapter is checked; the instance may be null or default.
        if (adapter == null)
            throw new ArgumentNullException(nameof(adapter));
        _adapter = adapter;
        _instance = instance;
    }

    public CoreSlimOwnerToken<TInstance> Create() => _adapter.CreateDummyToken(_instance);

    ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
}
