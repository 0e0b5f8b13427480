/*
 * Thread pool that also acts as a task queue with both plain enqueueing and enqueueing by
 * eCorePriority5, exposing thread priority, thread name prefix, and a settable auto-dispose delay.
 */
namespace quatelor.Framework.Models {

  using quatelor.Framework.Enums;
  using quatelor.Framework.MemberTemplates;

  using System;
  using System.Threading;

  public interface ICoreDedicatedThreadPool : ICoreThreadPool, ICoreTaskQueue, ICoreEnqueueTask<eCorePriority5>, ICoreEnqueueTask {
    ThreadPriority ThreadPriority { get; }
    String ThreadNamePrefix { get; }

    TimeSpan ThreadAutoDisposeDelay { get; set; }
  } // ICoreDedicatedThreadPool
}// namespace quatelor.Framework.Models
