/*
 * Fluent step that holds an adapter and an instance and lets the caller choose a callback to
 * relay, or attach a key first. A callback may take no arguments or take the instance, and may
 * return nothing, a Task or a ValueTask. The relay selector interface is implemented once for each
 * callback family. Each method returns a new successor or keyed selector that carries the same
 * adapter and instance, and leaves this struct unchanged.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public readonly struct CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance> : ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance>, ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action, Func<Task>, Func<ValueTask>>, ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
{
    private readonly ICoreSlimOwnerTokenFactoryAdapter? _adapter;
    private readonly TInstance _instance;

    /// <summary>
    /// A default(struct) value has a null adapter; any method then throws the framework's
    /// member-access exception.
    /// </summary>
    private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

    public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance)
    {
        if (adapter == null)
            throw new ArgumentNullException(nameof(adapter));
        _adapter = adapter;
        _instance = instance;
    }

    /// <summary>
    /// Passes the key ahead of the instance to the keyed selector; TKey is inferred from the
    /// argument.
    /// </summary>
    public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithKey<TKey>(TKey key)
    {
        return new CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance>(Adapter, key, _instance);
    }

    /// <summary>
    /// Overload resolution on the callback's delegate type picks the successor constructor, and so
    /// the kind of relay recorded. The callback itself is not checked here.
    /// </summary>
    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> Call(Action callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }

    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> CallAsync(Func<Task> callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }

    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> CallAsync(Func<ValueTask> callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }

    /// <summary>
    /// The instance-taking forms pass the same stored instance; the argument the callback receives
    /// later is decided by the successor.
    /// </summary>
    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> Call(Action<TInstance> callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }

    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> CallAsync(Func<TInstance, Task> callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }

    public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> CallAsync(Func<TInstance, ValueTask> callback)
    {
        return new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>(Adapter, _instance, callback);
    }
}
