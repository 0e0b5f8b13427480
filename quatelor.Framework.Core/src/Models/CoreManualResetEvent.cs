/*
 * Adapts a kernel ManualResetEvent to the CoreWaitHandle surface. Blocking waits call WaitOne
 * directly, or call WaitHandle.WaitAny over the event and the token's wait handle when a token is
 * given. Async waits go through the WaitOneAsync helper extensions, with millisecond timeouts
 * turned into a TimeSpan.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <summary>
/// Wraps a ManualResetEvent: once set, every waiter passes until Reset.
/// </summary>
internal sealed class CoreManualResetEvent : CoreWaitHandle
{
    private readonly ManualResetEvent _waitHandle;

    public override WaitHandle WaitHandle => _waitHandle;

    internal CoreManualResetEvent(ManualResetEvent waitHandle)
    {
        _waitHandle = waitHandle ?? throw new ArgumentNullException(nameof(waitHandle));
    }

    protected override void SecureDispose() => _waitHandle.Dispose();

    public override void Set() => _waitHandle.Set();
    public override void Reset() => _waitHandle.Reset();

    public override void Wait() => _waitHandle.WaitOne();

    public override void Wait(CancellationToken cancellationToken)
    {
        // WaitAny returns 0 when the event is signalled; any other index means the token, so the
        // call then throws OperationCanceledException. If both are signalled, WaitAny reports the
        // lowest index, so the event wins.
        if (WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle]) != 0)
            cancellationToken.ThrowIfCancellationRequested();
    }

    public override bool Wait(TimeSpan timeout) => _waitHandle.WaitOne(timeout);
    /// <summary>
    /// Unlike the untimed form, cancellation does not throw here: a token signal (index 1) and a
    /// timeout (WaitHandle.WaitTimeout) both give false.
    /// </summary>
    public override bool Wait(TimeSpan timeout, CancellationToken cancellationToken) =>
        WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle], timeout) == 0;
    public override bool Wait(int timeoutInMilliseconds) => _waitHandle.WaitOne(timeoutInMilliseconds);
    public override bool Wait(int timeoutInMilliseconds, CancellationToken cancellationToken) =>
        WaitHandle.WaitAny([_waitHandle, cancellationToken.WaitHandle], timeoutInMilliseconds) == 0;

    public override Task WaitAsync() => _waitHandle.WaitOneAsync();
    public override Task WaitAsync(CancellationToken cancellationToken) => _waitHandle.WaitOneAsync(cancellationToken);
    public override Task<bool> WaitAsync(TimeSpan timeout) => _waitHandle.WaitOneAsync(timeout);
    /// <summary>
    /// The helper takes the token before the timeout.
    /// </summary>
    public override Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken) =>
        _waitHandle.WaitOneAsync(cancellationToken, timeout);
    public override Task<bool> WaitAsync(int timeoutInMilliseconds) =>
        _waitHandle.WaitOneAsync(TimeSpan.FromMilliseconds(timeoutInMilliseconds));
    public override Task<bool> WaitAsync(int timeoutInMilliseconds, CancellationToken cancellationToken) =>
        _waitHandle.WaitOneAsync(cancellationToken, TimeSpan.FromMilliseconds(timeoutInMilliseconds));
}
