/*
 * Slim relay selectors reached after choosing an instance, a key or both. Each returns a struct
 * successor whose Create yields CoreSlimOwnerToken or CoreSlimOwnerToken<T>. Unlike the
 * interface-token version, the interface-and-class selector accepts only callbacks that receive
 * the class instance, and it requires that class to be a reference type.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// Both inherited selectors share one successor type, so parameterless and instance callbacks yield
/// the same CoreSlimOwnerToken&lt;TInstance&gt;.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action, Func<Task>, Func<ValueTask>>,
        ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
{
    /// <summary>
    /// WithKey returns the concrete key-and-instance selector, the same type that WithInstance
    /// reaches from the key side.
    /// </summary>
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithKey<TKey>(TKey key);
}

/// <summary>
/// The key-only token is the untyped CoreSlimOwnerToken, because the key is not part of the token's
/// type.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken, CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>
{
    CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithInstance<TInstance>(TInstance instance);
}

/// <summary>
/// Instance exposed through an interface type; the callbacks get the class.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstanceClass, TInstanceInterface>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstanceInterface>, CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>>
    where TInstanceClass : class, TInstanceInterface
{
}

/// <summary>
/// Key and instance; the callbacks get the key, or the key and the instance.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance>
    : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>,
        ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>
{
}
