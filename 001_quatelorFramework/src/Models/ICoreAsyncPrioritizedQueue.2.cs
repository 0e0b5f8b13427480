namespace quatelor.Framework.Models
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Typed prioritized queue that can be fed through observers and read as an async stream of
  /// priority and item pairs.
  /// </summary>
  public interface ICoreAsyncPrioritizedQueue<TPriority, TItem> : ICoreAsyncPrioritizedQueue<TPriority>,
    ICorePrioritizedQueueInput<TPriority, TItem>
  {
    IAsyncEnumerable<(TPriority priority, TItem item)> AsPrioritizedEnumerable { get; }

    IObserver<(TPriority priority, TItem item)> Observer { get; }

    /// <summary>
    /// Observer that enqueues items without naming a priority.
    /// </summary>
    IObserver<TItem> DefaultPriorityObserver { get; }
  }
}
