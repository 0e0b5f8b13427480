/*
 * A spin lock over one integer flag, 0 when free and 1 when held, changed only by interlocked
 * operations. Entering spins with SpinWait until the flag moves from 0 to 1, and exiting resets it
 * to 0 from any thread.
 */
using System;
using System.Diagnostics;
using System.Threading;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Spinning exclusive lock without owner tracking: the cheapest variant, used when no debugger
/// asks for the checked one. Re-entry by the holder deadlocks.
/// </summary>
internal sealed class CoreExclusiveQuickLockSlim : CoreExclusiveLockSlim
{
    private volatile int _lockFlag;

    internal CoreExclusiveQuickLockSlim(bool isLocked)
    {
        _lockFlag = isLocked ? 1 : 0;
    }

    public override bool IsLocked => _lockFlag != 0;

    [DebuggerStepThrough]
    public override bool TryEnterLock() => Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0;

    [DebuggerStepThrough]
    public override bool TryEnterLock(TimeSpan timeOut)
    {
        if (TryEnterLock()) return true;
        // The deadline is in Stopwatch ticks. After the first failed attempt the loop still spins
        // and retries at least once, even with a zero timeout.
        var endTimestamp = Stopwatch.GetTimestamp() + (long)(Stopwatch.Frequency * timeOut.TotalSeconds);
        var spinWait = new SpinWait();
        do
        {
            spinWait.SpinOnce();
            if (TryEnterLock()) return true;
        } while (Stopwatch.GetTimestamp() < endTimestamp);

        return false;
    }

    [DebuggerStepThrough]
    public override void EnterLock()
    {
        var spinWait = new SpinWait();
        while (Interlocked.CompareExchange(ref _lockFlag, 1, 0) != 0)
            spinWait.SpinOnce();
    }

    [DebuggerStepThrough]
    public override void ExitLock()
    {
        // Exiting a lock that is not held throws, detected by the flag already being 0.
        if (Interlocked.Exchange(ref _lockFlag, 0) == 0)
            throw new CoreInvalidOperationException(this, nameof(ExitLock));
    }
}
