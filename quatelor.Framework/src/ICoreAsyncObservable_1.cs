/*
 * Typed async observable: SubscribeAsync takes an observer and an optional cancellation token and
 * yields an IAsyncDisposable, and TValue is covariant.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
  public interface ICoreAsyncObservable<out TValue> : ICoreAsyncObservable
  {
    ValueTask<IAsyncDisposable> SubscribeAsync(ICoreAsyncObserver<TValue> observer, CancellationToken cancellationToken = default);
  }
}
