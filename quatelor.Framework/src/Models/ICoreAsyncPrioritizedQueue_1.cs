/*
 * Adds a typed current priority and an error report tied to a priority on top of the untyped
 * prioritized queue.
 */
namespace quatelor.Framework.Models
{
  using System;

  public interface ICoreAsyncPrioritizedQueue<TPriority> : ICoreAsyncPrioritizedQueue,
    ICorePrioritizedQueueInput
  {
    TPriority CurrentPriority { get; }

    void OnError(TPriority priority, Exception error);
  }
}
