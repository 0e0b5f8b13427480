/*
 * Async disposal contract that combines IAsyncDisposable with the disposed and disposing state
 * members and TryDisposeAsync, whose ValueTask<bool> reports the outcome.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
  public interface ICoreAsyncDisposable : IAsyncDisposable, ICoreIsDisposedProperty, ICoreIsDisposingProperty, ICoreIsDisposedOrDisposingMethod, ICoreIsNotDisposedOrDisposingMethod, ICoreTestNotDisposedMethod
  {
    ValueTask<bool> TryDisposeAsync();
  }
}
