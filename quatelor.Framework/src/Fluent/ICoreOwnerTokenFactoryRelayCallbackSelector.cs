/*
 * Callback step of a relay token. The generic selector offers Call for a synchronous delegate and
 * two CallAsync overloads for Task and ValueTask delegates, each returning the successor for
 * TToken. The instance and key selectors implement it twice, once for callbacks without the
 * instance and once with it, so the delegate's parameter list picks the overload.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// The three delegate types are contravariant and constrained to Delegate, and TToken is covariant,
/// so the successor also serves as one for a base token.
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
/// With an instance, the token is ICoreOwnerToken&lt;TInstance&gt; either way. For example, Call(()
/// =&gt; ...) binds to Action, while Call(x =&gt; ...) binds to Action&lt;TInstance&gt;.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstance>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>,
        ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
{
    /// <summary>
    /// Adding a key here reaches the same key-and-instance selector as WithKey followed by
    /// WithInstance.
    /// </summary>
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> WithKey<TKey>(TKey key);
}

/// <summary>
/// Key-only callbacks always receive the key. The token stays the untyped ICoreOwnerToken, because
/// the key is not part of its type.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>
{
    ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> WithInstance<TInstance>(TInstance instance);
}

/// <summary>
/// Untyped marker of the relay callback selectors.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayCallbackSelector
{
}

/// <summary>
/// Relay with an instance exposed through an interface type; the callbacks get the class.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstanceClass, TInstanceInterface>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action, Func<Task>, Func<ValueTask>>,
        ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>>
    where TInstanceClass : TInstanceInterface
{
}

/// <summary>
/// Relay with a key and an instance; the callbacks get the key, or the key and the instance.
/// </summary>
public interface ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance>
    : ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>,
        ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>
{
}
