/*
 * Dispatcher contract combining count, emptiness and default priority with enqueue, async-run and
 * try-sync-run task templates, plus a scheduler, a dispatch flag and access checks.
 */
namespace quatelor.Framework.Models
{
  using quatelor.Framework.Fluent;
  using quatelor.Framework.MemberTemplates;


  public interface ICoreDispatcher :
    ICoreCount,
    ICoreIsEmpty,
    ICoreDefaultPriority,

    ICoreEnqueueTask,
    ICoreRunAsyncTask,
    ICoreTryRunSyncTask,

    ICoreDispatcherSignalDispatcherInitiator
  {
    ICoreDispatcherScheduler Scheduler { get; }

    bool CanDispatch { get; }

    bool CheckAccess();

    void VerifyAccess();
  }
}
