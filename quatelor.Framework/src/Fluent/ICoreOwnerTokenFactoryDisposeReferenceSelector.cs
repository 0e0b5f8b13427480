/*
 * Takes the references a dispose token is built around, given singly, as params or as a sequence,
 * for either IDisposable or IAsyncDisposable. Every overload returns the same successor, and out
 * TToken lets a successor for a derived token stand in for its base.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactoryDisposeReferenceSelector<out TToken> where TToken : ICoreOwnerToken
{
    ICoreOwnerTokenFactorySuccessor<TToken> Dispose(IDisposable reference);
    ICoreOwnerTokenFactorySuccessor<TToken> Dispose(params IDisposable[] references);
    ICoreOwnerTokenFactorySuccessor<TToken> Dispose(IEnumerable<IDisposable> references);
    ICoreOwnerTokenFactorySuccessor<TToken> DisposeAsync(IAsyncDisposable reference);
    ICoreOwnerTokenFactorySuccessor<TToken> DisposeAsync(params IAsyncDisposable[] references);
    ICoreOwnerTokenFactorySuccessor<TToken> DisposeAsync(IEnumerable<IAsyncDisposable> references);
}
