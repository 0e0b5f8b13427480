/*
 * Declares blocking and task-based waits for an idle state, each with an optional timeout or
 * cancellation token; only the overloads taking a timeout return a bool.
 */
namespace quatelor.Framework.MemberTemplates
{
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  public interface ICoreWaitForIdle
  {
    void WaitForIdle();

    bool WaitForIdle(TimeSpan timeout);

    Task WaitForIdleAsync();

    Task WaitForIdleAsync(CancellationToken cancellationToken);

    Task<bool> WaitForIdleAsync(TimeSpan timeout);

    Task<bool> WaitForIdleAsync(TimeSpan timeout, CancellationToken cancellationToken);
  }
}
