/*
 * Common queue contract combining size, capacity, trimming and clearing with a completion flag and
 * error and completion signals shaped like an observer's.
 */
namespace quatelor.Framework.Models
{
  using quatelor.Framework.MemberTemplates;

  using System;

  public interface ICoreAsyncQueueBase :
    ICoreIsEmpty,

    ICoreCapacity,

    ICoreCount,

    ICoreIsFull,

    ICoreTrim,

    ICoreClear
  {
    bool IsCompleted { get; }

    void OnError(Exception error);

    void OnCompleted();
  }
}
