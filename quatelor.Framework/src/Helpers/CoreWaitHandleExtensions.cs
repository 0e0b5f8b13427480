using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers;

/// <summary>
/// Adds API to .NET <see cref="WaitHandle"/>s to allow asynchronous waiting.
/// </summary>
public static class CoreWaitHandleExtensions
{
    /// <summary>
    /// Asynchronously waits on the wait handle with infinite timeout.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitOneAsync(this WaitHandle waitHandle)
    {
        return await WaitOneAsyncInternal(waitHandle, CancellationToken.None, Timeout.InfiniteTimeSpan).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with infinite timeout and support for cancellation.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="cancellationToken">The cancellation token physically assigned to the resulting task.</param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitOneAsync(this WaitHandle waitHandle, CancellationToken cancellationToken)
    {
        return await WaitOneAsyncInternal(waitHandle, cancellationToken, Timeout.InfiniteTimeSpan).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with support for a specified timeout.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="timeout">
    /// The timeout to wait, or <see cref="Timeout.InfiniteTimeSpan"/> to wait indefinitely. May not be negative.
    /// </param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitOneAsync(this WaitHandle waitHandle, TimeSpan timeout)
    {
        return await WaitOneAsyncInternal(waitHandle, CancellationToken.None, timeout).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with support for a specified timeout and cancellation.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="cancellationToken">The cancellation token physically assigned to the resulting task.</param>
    /// <param name="timeout">
    /// The timeout to wait, or <see cref="Timeout.InfiniteTimeSpan"/> to wait indefinitely. May not be negative.
    /// </param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitOneAsync(this WaitHandle waitHandle, CancellationToken cancellationToken, TimeSpan timeout)
    {
        return await WaitOneAsyncInternal(waitHandle, cancellationToken, timeout).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with infinite timeout.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitAsync(this ManualResetEventSlim waitHandle)
    {
        return await WaitAsyncInternal(waitHandle, CancellationToken.None, Timeout.InfiniteTimeSpan).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with infinite timeout and support for cancellation.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="cancellationToken">The cancellation token physically assigned to the resulting task.</param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitAsync(this ManualResetEventSlim waitHandle, CancellationToken cancellationToken)
    {
        return await WaitAsyncInternal(waitHandle, cancellationToken, Timeout.InfiniteTimeSpan).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with support for a specified timeout.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="timeout">
    /// The timeout to wait, or <see cref="Timeout.InfiniteTimeSpan"/> to wait indefinitely. May not be negative.
    /// </param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitAsync(this ManualResetEventSlim waitHandle, TimeSpan timeout)
    {
        return await WaitAsyncInternal(waitHandle, CancellationToken.None, timeout).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously waits on the wait handle with support for a specified timeout and cancellation.
    /// </summary>
    /// <param name="waitHandle">The wait handle to wait on. May not be <see langword="null"/>.</param>
    /// <param name="cancellationToken">The cancellation token physically assigned to the resulting task.</param>
    /// <param name="timeout">
    /// The timeout to wait, or <see cref="Timeout.InfiniteTimeSpan"/> to wait indefinitely. May not be negative.
    /// </param>
    /// <returns>The task object representing the asynchronous operation.</returns>
    public static async Task<bool> WaitAsync(this ManualResetEventSlim waitHandle, CancellationToken cancellationToken, TimeSpan timeout)
    {
        return await WaitAsyncInternal(waitHandle, cancellationToken, timeout).ConfigureAwait(false);
    }

    /// <summary>
    /// Converts a wait handle into a task: a thread-pool wait completes it with true when signaled
    /// or false on timeout, and the token cancels it. Both registrations are released in the
    /// finally block whatever the outcome.
    /// </summary>
    private static async Task<bool> WaitOneAsyncInternal(this WaitHandle waitHandle, CancellationToken cancellationToken, TimeSpan timeout)
    {
        if (waitHandle == null)
            throw new ArgumentNullException(nameof(waitHandle));
        // Timeout.InfiniteTimeSpan is minus one millisecond, so it has to be exempted here or the
        // documented "wait indefinitely" value would be rejected as negative.
        if (timeout < TimeSpan.Zero && timeout != Timeout.InfiniteTimeSpan)
            throw new CoreArgumentValueTooLowException(nameof(timeout), timeout, TimeSpan.Zero);

        RegisteredWaitHandle? registeredHandle = null;
        CancellationTokenRegistration? tokenRegistration = null;
        try
        {
            // RunContinuationsAsynchronously keeps the awaiting code from running inline on the
            // thread-pool wait thread or on the thread that cancels the token.
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The cancellation handler is registered first, so a token that is already cancelled
            // completes the task at once and the wait handle is never registered. CanBeCanceled
            // skips registration for CancellationToken.None.
            if (!tcs.Task.IsCompleted && cancellationToken.CanBeCanceled)
                tokenRegistration = RegisterCancellationTokenHandler(tcs, cancellationToken);
            // Re-checked because the token registration above may already have cancelled the task.
            if (!tcs.Task.IsCompleted)
                registeredHandle = RegisterWaitForSingleObject(waitHandle, tcs, timeout);
            return await tcs.Task.ConfigureAwait(false);
        }
        finally
        {
            // Unregistering stops the thread-pool wait when the task ended by cancellation, so the
            // callback does not outlive the call. Passing null signals no notification object.
            registeredHandle?.Unregister(null);
            if (tokenRegistration != null)
                await tokenRegistration.Value.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Same flow as WaitOneAsyncInternal, but it waits on the kernel handle exposed by
    /// ManualResetEventSlim.WaitHandle, which forces the slim event to allocate one.
    /// </summary>
    private static async Task<bool> WaitAsyncInternal(this ManualResetEventSlim waitHandle, CancellationToken cancellationToken, TimeSpan timeout)
    {
        if (waitHandle == null)
            throw new ArgumentNullException(nameof(waitHandle));
        if (timeout < TimeSpan.Zero && timeout != Timeout.InfiniteTimeSpan)
            throw new CoreArgumentValueTooLowException(nameof(timeout), timeout, TimeSpan.Zero);

        RegisteredWaitHandle? registeredHandle = null;
        CancellationTokenRegistration? tokenRegistration = null;
        try
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (!tcs.Task.IsCompleted && cancellationToken.CanBeCanceled)
                tokenRegistration = RegisterCancellationTokenHandler(tcs, cancellationToken);
            if (!tcs.Task.IsCompleted)
                registeredHandle = RegisterWaitForSingleObject(waitHandle.WaitHandle, tcs, timeout);
            return await tcs.Task.ConfigureAwait(false);
        }
        finally
        {
            registeredHandle?.Unregister(null);
            if (tokenRegistration != null)
                await tokenRegistration.Value.DisposeAsync().ConfigureAwait(false);
        }
    }

    private static RegisteredWaitHandle RegisterWaitForSingleObject(WaitHandle waitHandle, TaskCompletionSource<bool> taskCompletionSource, TimeSpan timeout)
    {
        // Converts the timeout to the millisecond form the thread pool takes: -1 means infinite,
        // and fractions are truncated, so 1.9 ms becomes 1 ms. Math.Max(0, ...) clamps values that
        // would go below zero.
        var millisecondsTimeOutInterval = timeout != Timeout.InfiniteTimeSpan ? Math.Max(0, (int)timeout.TotalMilliseconds) : -1;
        // executeOnlyOnce is true, so the callback fires at most once. TrySetResult is used
        // because cancellation may already have completed the task. A signal yields true and a
        // timeout yields false.
        return ThreadPool.RegisterWaitForSingleObject(waitHandle, (state, timedOut) => ((TaskCompletionSource<bool>)state).TrySetResult(!timedOut), taskCompletionSource, millisecondsTimeOutInterval, true);
    }

    private static CancellationTokenRegistration RegisterCancellationTokenHandler(TaskCompletionSource<bool> taskCompletionSource, CancellationToken cancellationToken)
    {
        // TrySetCanceled is used because the wait callback may already have set a result. The task
        // source is passed as state so the lambda captures nothing.
        return cancellationToken.Register(state => ((TaskCompletionSource<bool>)state).TrySetCanceled(), taskCompletionSource);
    }
}
