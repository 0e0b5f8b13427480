using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Awaitable waiter of a semaphore: its task gives true when let in and false on timeout, and
    /// is cancelled with the token.
    /// </summary>
    internal sealed class CoreSemaphoreSlimAsyncEntry : CoreSemaphoreSlimEntry
    {
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        internal Task<bool> Task => _taskCompletionSource.Task;

        internal CoreSemaphoreSlimAsyncEntry(CoreSemaphoreSlimBase owner)
          : base(owner)
        {
            _taskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        internal override void OnContinue() => _taskCompletionSource.TrySetResult(true);

        internal override void OnError(Exception exception) => _taskCompletionSource.TrySetException(exception);

        protected override void OnTimedOut() => _taskCompletionSource.TrySetResult(false);

        protected override void OnCancelled() => _taskCompletionSource.TrySetCanceled();
    }
}
