/*
 * Entry of the relay chain. Callbacks with no arguments give an untyped token, while WithInstance,
 * WithKey and WithKeyAndInstance move on to typed selectors.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryRelayInstanceSelector
    : ICoreOwnerTokenFactoryRelayCallbackSelector,
        ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action, Func<Task>, Func<ValueTask>>
{
    ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstance> WithInstance<TInstance>(TInstance instance);
    /// <summary>
    /// Type arguments are given interface first and class second, the reverse of the returned
    /// selector's order. The token is typed on the interface.
    /// </summary>
    ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstanceClass, TInstanceInterface> WithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance) where TInstanceClass : TInstanceInterface;
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey> WithKey<TKey>(TKey key);
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> WithKeyAndInstance<TKey, TInstance>(TKey key, TInstance instance);
}
