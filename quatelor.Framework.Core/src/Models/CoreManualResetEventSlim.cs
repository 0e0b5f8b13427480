/*
 * Adapts a ManualResetEventSlim to the CoreWaitHandle surface. Blocking waits go to its own Wait
 * overloads, and async waits go to the WaitAsync helper extensions. The forms that take both a
 * token and a timeout turn a cancellation into false instead of an exception, so they behave like
 * those of the kernel event wrapper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <summary>
/// Wraps a ManualResetEventSlim: blocking waits spin before they block; async waits go through its
/// kernel handle.
/// </summary>
internal sealed class CoreManualResetEventSlim : CoreWaitHandle
{
    private readonly ManualResetEventSlim _waitHandle;

    /// <summary>
    /// Reading WaitHandle makes ManualResetEventSlim create its kernel handle on first access.
    /// </summary>
    public override WaitHandle WaitHandle => _waitHandle.WaitHandle;

    internal CoreManualResetEventSlim(ManualResetEventSlim waitHandle)
    {
        _waitHandle = waitHandle ?? throw new ArgumentNullException(nameof(waitHandle));
    }

    protected override void SecureDispose() => _waitHandle.Dispose();

    public override void Set() => _waitHandle.Set();
    public override void Reset() => _waitHandle.Reset();

    public override void Wait() => _waitHandle.Wait();
    /// <summary>
    /// Unlike the timed token forms below, this one lets OperationCanceledException escape.
    /// </summary>
    public override void Wait(CancellationToken cancellationToken) => _waitHandle.Wait(cancellationToken);
    public override bool Wait(TimeSpan timeout) => _waitHandle.Wait(timeout);

    /// <summary>
    /// Like the other wait handles, a cancelled token gives false here instead of throwing.
    /// </summary>
    public override bool Wait(TimeSpan timeout, CancellationToken cancellationToken) =>
        Wait((int)timeout.TotalMilliseconds, cancellationToken);

    public override bool Wait(int timeoutInMilliseconds) => _waitHandle.Wait(timeoutInMilliseconds);

    /// <summary>
    /// Also serves the TimeSpan overload above, whose cast truncates: 1500.7 ms becomes 1500, and
    /// Timeout.InfiniteTimeSpan becomes -1, the infinite wait.
    /// </summary>
    public override bool Wait(int timeoutInMilliseconds, CancellationToken cancellationToken)
    {
        try
        {
            return _waitHandle.Wait(timeoutInMilliseconds, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            // A timeout and a cancellation both give false, so the result does not tell them
            // apart.
            return false;
        }
    }

    public override Task WaitAsync() => _waitHandle.WaitAsync();
    public override Task WaitAsync(CancellationToken cancellationToken) => _waitHandle.WaitAsync(cancellationToken);
    public override Task<bool> WaitAsync(TimeSpan timeout) => _waitHandle.WaitAsync(timeout);
    public override Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken) =>
        _waitHandle.WaitAsync(cancellationToken, timeout);
    public override Task<bool> WaitAsync(int timeoutInMilliseconds) =>
        _waitHandle.WaitAsync(TimeSpan.FromMilliseconds(timeoutInMilliseconds));
    /// <summary>
    /// The millisecond timeout is turned into a TimeSpan, and the helper takes the token before the
    /// timeout.
    /// </summary>
    public override Task<bool> WaitAsync(int timeoutInMilliseconds, CancellationToken cancellationToken) =>
        _waitHandle.WaitAsync(cancellationToken, TimeSpan.FromMilliseconds(timeoutInMilliseconds));
}
