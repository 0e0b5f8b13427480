/*
 * Async observer contract in two parts: an untyped base carrying OnErrorAsync and
 * OnCompletedAsync, and a contravariant typed interface adding OnNextAsync. Every method returns a
 * ValueTask and accepts an optional cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
  public interface ICoreAsyncObserver
  {
    ValueTask OnErrorAsync(Exception error, CancellationToken cancellationToken = default);
    ValueTask OnCompletedAsync(CancellationToken cancellationToken = default);
  }

  public interface ICoreAsyncObserver<in TValue> : ICoreAsyncObserver
  {
    ValueTask OnNextAsync(TValue value, CancellationToken cancellationToken = default);
  }
}
