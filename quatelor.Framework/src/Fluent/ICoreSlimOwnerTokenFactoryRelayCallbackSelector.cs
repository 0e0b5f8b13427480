/*
 * Struct form of the relay callback step. Call and both CallAsync overloads return TSuccessor, a
 * struct whose ICoreOwnerTokenFactorySuccessor<TToken> constraint makes its Create return the
 * struct TToken.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelector<TToken, out TSuccessor, in TCallbackSync, in TCallbackAsyncTask, in TCallbackAsyncValueTask>
    where TToken : struct, ICoreOwnerToken
    where TSuccessor : struct, ICoreOwnerTokenFactorySuccessor<TToken>
    where TCallbackSync : Delegate
    where TCallbackAsyncTask : Delegate
    where TCallbackAsyncValueTask : Delegate
{
    TSuccessor Call(TCallbackSync callback);
    TSuccessor CallAsync(TCallbackAsyncTask callback);
    TSuccessor CallAsync(TCallbackAsyncValueTask callback);
}

/// <summary>
/// Untyped marker of the slim relay callback selectors.
/// </summary>
public interface ICoreSlimOwnerTokenFactoryRelayCallbackSelector
{
}
