/*
 * Typed queue read as an async stream and fed through queue input or through either a synchronous
 * or an asynchronous observer.
 */
namespace quatelor.Framework.Models
{
  using System;
  using System.Collections.Generic;

  public interface ICoreAsyncQueue<TItem> : ICoreAsyncQueue,
    ICoreQueueInput<TItem>,
    IAsyncEnumerable<TItem>
  {
    IObserver<TItem> Observer { get; }

    ICoreAsyncObserver<TItem> AsyncObserver { get; }
  }
}
