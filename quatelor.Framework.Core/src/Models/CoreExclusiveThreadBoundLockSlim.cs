/*
 * A spin lock whose state is the managed thread id of its holder, with -1 meaning free. An
 * interlocked compare-exchange sets it on entry, and clears it on exit only for the owning thread.
 */
using System;
using System.Diagnostics;
using System.Threading;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>
/// Exclusive lock bound to the thread that holds it: only that thread may exit it, and re-entry by
/// it throws instead of deadlocking.
/// </summary>
internal sealed class CoreExclusiveThreadBoundLockSlim : CoreExclusiveLockSlim
{
    private const int NotSetFlag = -1;
    private volatile int _ownerThreadId;

    internal CoreExclusiveThreadBoundLockSlim(bool isLocked)
    {
        _ownerThreadId = isLocked ? Environment.CurrentManagedThreadId : NotSetFlag;
    }

    public override bool IsLocked => _ownerThreadId != NotSetFlag;

    [DebuggerStepThrough]
    public override bool TryEnterLock() =>
        Interlocked.CompareExchange(ref _ownerThreadId, Environment.CurrentManagedThreadId, NotSetFlag) == NotSetFlag;

    [DebuggerStepThrough]
    public override bool TryEnterLock(TimeSpan timeOut)
    {
        // Checks the deadline before each spin, so a zero timeout makes one attempt and returns
        // false if the lock is taken.
        var endTimestamp = Stopwatch.GetTimestamp() + (long)(Stopwatch.Frequency * timeOut.TotalSeconds);
        var spinWait = new SpinWait();
        while (!TryEnter())
        {
            if (Stopwatch.GetTimestamp() >= endTimestamp) return false;
            spinWait.SpinOnce();
        }

        return true;
    }

    [DebuggerStepThrough]
    public override void EnterLock()
    {
        var spinWait = new SpinWait();
        while (!TryEnter())
            spinWait.SpinOnce();
    }

    [DebuggerStepThrough]
    public override void ExitLock()
    {
        // Succeeds only when the stored owner equals the calling thread. A free lock, or one held
        // by another thread, throws.
        if (Interlocked.CompareExchange(ref _ownerThreadId, NotSetFlag, Environment.CurrentManagedThreadId) != Environment.CurrentManagedThreadId)
            throw new CoreInvalidOperationException(this, nameof(ExitLock));
    }

    private bool TryEnter()
    {
        var threadId = Environment.CurrentManagedThreadId;
        var owner = Interlocked.CompareExchange(ref _ownerThreadId, threadId, NotSetFlag);
        // The compare-exchange returns the previous owner, so seeing this thread's own id means it
        // already holds the lock.
        if (owner == threadId) throw new LockRecursionException();
        return owner == NotSetFlag;
    }
}
