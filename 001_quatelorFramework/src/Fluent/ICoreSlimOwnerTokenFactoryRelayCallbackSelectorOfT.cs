using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// Two callback sets: callbacks with no argument and callbacks given the instance.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action, Func<Task>, Func<ValueTask>>,
        ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
{
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithKey<TKey>(TKey key);
}

/// <summary>
/// Callbacks receive the key; a further WithInstance adds the instance too.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken, CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>
{
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithInstance<TInstance>(TInstance instance);
}
