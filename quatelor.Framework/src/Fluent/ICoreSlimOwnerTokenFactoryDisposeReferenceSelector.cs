/*
 * Same overloads as the interface-token form, but each returns TSuccessor as a value rather than
 * as an interface. TSuccessor is a struct implementing ICoreOwnerTokenFactorySuccessor, and
 * TToken, also a struct implementing ICoreOwnerToken, names the token kind.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreSlimOwnerTokenFactoryDisposeReferenceSelector<out TToken, out TSuccessor>
    where TToken : struct, ICoreOwnerToken
    where TSuccessor : struct, ICoreOwnerTokenFactorySuccessor
{
    TSuccessor Dispose(IDisposable reference);
    TSuccessor Dispose(params IDisposable[] references);
    TSuccessor Dispose(IEnumerable<IDisposable> references);
    TSuccessor DisposeAsync(IAsyncDisposable reference);
    TSuccessor DisposeAsync(params IAsyncDisposable[] references);
    TSuccessor DisposeAsync(IEnumerable<IAsyncDisposable> references);
}
