/*
 * Wraps an AutoResetEvent behind the CoreWaitHandle abstraction, passing Set and Reset straight
 * through and offering blocking and asynchronous waits with optional timeouts and cancellation.
 * Blocking waits that take a token use WaitHandle.WaitAny over the event and the token's wait
 * handle, while the async waits go through the WaitOneAsync helper. The finalizer calls
 * TryDispose, which reaches SecureDispose and disposes the event, so the instance owns the handle
 * it was given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Components;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

internal sealed class CoreAutoResetEvent : CoreWaitHandle
{
    private readonly AutoResetEvent _waitHandle;

    public override WaitHandle WaitHandle => _waitHandle;

    internal CoreAutoResetEvent(

        AutoResetEvent waitHandle)
    {
        if (waitHandle == null)
        {
            throw new ArgumentNullException(nameof(waitHandle));
        }

        _waitHandle = waitHandle;
    }

    /// <summary>
    /// Exceptions are swallowed here because an unhandled exception thrown from a finalizer
    /// terminates the process.
    /// </summary>
    ~CoreAutoResetEvent()
    {
        try
        {
            TryDispose();
        }
        catch
        {
            // do not throw an exception in the finalizer
        }
    }

    protected override void SecureDispose()
    {
        _waitHandle.Dispose();
    }

    public override void Set()
    {
        _waitHandle.Set();
    }

    public override void Reset()
    {
        _waitHandle.Reset();
    }

    public override void Wait()
    {
        _waitHandle.WaitOne();
    }

    public override void Wait(
        CancellationToken cancellationToken)
    {
        // WaitAny returns the index of the signalled handle, and the lowest index if both are
        // signalled: 0 means the event fired and, being auto-reset, was consumed; 1 means the
        // token was cancelled, so ThrowIfCancellationRequested throws OperationCanceledException.
        if (WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle]) != 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
        }
    }

    public override bool Wait(
        TimeSpan timeout)
    {
        return _waitHandle.WaitOne(timeout);
    }

    public override bool Wait(
        TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        // True only when the event itself was signalled; a cancelled token (index 1) or a timeout
        // (WaitHandle.WaitTimeout) both give false rather than throwing, unlike the overload
        // without a timeout.
        return WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle], timeout) == 0;
    }

    public override bool Wait(
        int timeoutInMilliseconds)
    {
        return _waitHandle.WaitOne(timeoutInMilliseconds);
    }

    public override bool Wait(
        int timeoutInMilliseconds,
        CancellationToken cancellationToken)
    {
        // Same as the TimeSpan overload; per the WaitHandle API, -1 milliseconds waits without a
        // time limit.
        return WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle], timeoutInMilliseconds) == 0;
    }

    public override async Task WaitAsync()
    {
        await _waitHandle.WaitOneAsync().ConfigureAwait(false);
    }

    public override async Task WaitAsync(
        CancellationToken cancellationToken)
    {
        await _waitHandle.WaitOneAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
    }

    public override async Task<bool> WaitAsync(
        TimeSpan timeout)
    {
        return await _waitHandle.WaitOneAsync(CancellationToken.None, timeout).ConfigureAwait(false);
    }

    public override async Task<bool> WaitAsync(
        TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        return await _waitHandle.WaitOneAsync(cancellationToken, timeout).ConfigureAwait(false);
    }

    public override async Task<bool> WaitAsync(
        int timeoutInMilliseconds)
    {
        // The milliseconds are turned into a TimeSpan for the helper, so 250 becomes a 250 ms
        // timeout.
        return await _waitHandle.WaitOneAsync(CancellationToken.None, TimeSpan.FromMilliseconds(timeoutInMilliseconds)).ConfigureAwait(false);
    }

    public override async Task<bool> WaitAsync(
        int timeoutInMilliseconds,
        CancellationToken cancellationToken)
    {
        return await _waitHandle.WaitOneAsync(cancellationToken, TimeSpan.FromMilliseconds(timeoutInMilliseconds)).ConfigureAwait(false);
    }
}
