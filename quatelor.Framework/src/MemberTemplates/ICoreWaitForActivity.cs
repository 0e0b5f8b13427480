/*
 * Waits for activity synchronously or asynchronously. The forms that take a TimeSpan timeout
 * return bool, or Task<bool> when async, and the async forms can also take a CancellationToken.
 */
using System;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreWaitForActivity {
        void WaitForActivity();
        bool WaitForActivity(TimeSpan timeout);

        Task WaitForActivityAsync();
        Task WaitForActivityAsync(CancellationToken cancellationToken);
        Task<bool> WaitForActivityAsync(TimeSpan timeout);
        Task<bool> WaitForActivityAsync(TimeSpan timeout, CancellationToken cancellationToken);
    }
}
