/*
 * Start of the slim relay chain. Callbacks without arguments give a
 * CoreSlimOwnerTokenFactoryRelaySuccessor, and the With methods return concrete selectors rather
 * than interfaces.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryRelayInstanceSelector
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector,
        ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken, CoreSlimOwnerTokenFactoryRelaySuccessor, Action, Func<Task>, Func<ValueTask>>
{
    new CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance> WithInstance<TInstance>(TInstance instance);
    /// <summary>
    /// Type arguments go interface first and class second, reversed in the returned type. The class
    /// must be a reference type, and the token is typed on the interface.
    /// </summary>
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstanceClass, TInstanceInterface> WithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance) where TInstanceClass : class, TInstanceInterface;
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey> WithKey<TKey>(TKey key);
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithKeyAndInstance<TKey, TInstance>(TKey key, TInstance instance);
}
