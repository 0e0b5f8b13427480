using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// The three delegate types cover synchronous, Task-returning and ValueTask-returning callbacks;
/// the Delegate constraints keep them callable types.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayCallbackSelector<out TToken, in TCallbackSync, in TCallbackAsyncTask, in TCallbackAsyncValueTask>
    where TToken : ICoreOwnerToken
    where TCallbackSync : Delegate
    where TCallbackAsyncTask : Delegate
    where TCallbackAsyncValueTask : Delegate
{
    ICoreOwnerTokenFactorySuccessor<TToken> Call(TCallbackSync callback);
    ICoreOwnerTokenFactorySuccessor<TToken> CallAsync(TCallbackAsyncTask callback);
    ICoreOwnerTokenFactorySuccessor<TToken> CallAsync(TCallbackAsyncValueTask callback);
}

/// <summary>
/// Inherits both callback sets, so a callback may ignore the instance or receive it as an argument.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<out TInstance>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>,
        ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
{
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> WithKey<TKey>(TKey key);
}

/// <summary>
/// Callbacks receive the key; a further WithInstance adds the instance.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayKeyCallbackSelector<out TKey>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>
{
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> WithInstance<TInstance>(TInstance instance);
}
