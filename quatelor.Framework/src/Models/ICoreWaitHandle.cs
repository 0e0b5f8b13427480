/*
 * Declares a disposable wait object with blocking Wait calls and awaitable WaitAsync calls, each
 * optionally taking a TimeSpan or millisecond timeout and a CancellationToken. It also exposes its
 * WaitHandle for APIs that take one.
 */
namespace quatelor.Framework.Models
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

	public interface ICoreWaitHandle : IDisposable
    {
        /// <summary>
        /// Gets the main <see cref="WaitHandle"/>.
        /// </summary>
        WaitHandle WaitHandle
        {
            get;
        }

        void Wait();

        void Wait(CancellationToken cancellationToken);

        /// <summary>
        /// In both the blocking and the async set, only the timed overloads return a bool; the
        /// untimed ones return nothing or a plain Task.
        /// </summary>
        bool Wait(TimeSpan timeout);

        bool Wait(TimeSpan timeout, CancellationToken cancellationToken);

        bool Wait(int timeoutInMilliseconds);

        bool Wait(int timeoutInMilliseconds, CancellationToken cancellationToken);

        Task WaitAsync();

        Task WaitAsync(CancellationToken cancellationToken);

        Task<bool> WaitAsync(TimeSpan timeout);

        Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken);

        Task<bool> WaitAsync(int timeoutInMilliseconds);

        Task<bool> WaitAsync(int timeoutInMilliseconds, CancellationToken cancellationToken);
    }
}
