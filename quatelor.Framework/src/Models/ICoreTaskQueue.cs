namespace quatelor.Framework.Models
{
  using System.Threading;

  using quatelor.Framework.Enums;
  using quatelor.Framework.MemberTemplates;

  /// <summary>
  /// Prioritized queue of tasks that its workers run; it can be waited on until idle or active.
  /// </summary>
  public interface ICoreTaskQueue :
    ICoreCapacity,
    ICoreCount,
    ICoreIsEmpty,
    ICoreIsFull,
    ICoreClear,
    ICoreDefaultPriority<eCorePriority5>,
    ICoreIncrementGeneration<long>,
    ICoreIsThreadPoolThread,
    ICoreEnqueueTask,
    ICoreEnqueueTask<eCorePriority5>,
    ICoreRunAsyncTask,
    ICoreRunAsyncTask<eCorePriority5>,
    ICoreTryRunSyncTask,
    ICoreTryRunSyncTask<eCorePriority5>,
    ICoreWaitForIdle,
    ICoreWaitForActivity
  {
    /// <summary>
    /// Posts go to this queue.
    /// </summary>
    SynchronizationContext SynchronizationContext { get; }
  }
}
