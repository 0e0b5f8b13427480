/*
 * Creates task completion sources whose continuations run asynchronously instead of inline on the
 * thread that completes them.
 */
using System.Threading.Tasks;

namespace quatelor.Framework.Helpers
{
    internal static class CoreAsyncTaskHelper
    {
        internal static TaskCompletionSource<TResult> CreateCallerBoundTaskCompletionSource<TResult>()
        {
            return new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }
}
