/*
 * Typed prioritized queue exposing its contents as an async stream of priority and item pairs, and
 * as two observers: one taking explicit priorities, one taking bare items.
 */
namespace quatelor.Framework.Models
{
  using System;
  using System.Collections.Generic;

  public interface ICoreAsyncPrioritizedQueue<TPriority, TItem> : ICoreAsyncPrioritizedQueue<TPriority>,
    ICorePrioritizedQueueInput<TPriority, TItem>
  {
    IAsyncEnumerable<(TPriority Priority, TItem Item)> AsPrioritizedEnumerable { get; }

    IObserver<(TPriority Priority, TItem Item)> Observer { get; }

    IObserver<TItem> DefaultPriorityObserver { get; }
  }
}
