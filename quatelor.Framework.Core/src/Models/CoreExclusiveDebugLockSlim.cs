/*
 * Implements an exclusive, non-reentrant spin lock whose single int field holds either -1 for free
 * or the managed thread id of its owner. Every acquire path swaps that field from -1 to the
 * caller's id with Interlocked.CompareExchange. The waiting variants spin with SpinWait and throw
 * LockRecursionException when the caller already owns the lock, and ExitLock swaps the field back
 * to -1.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

internal sealed class CoreExclusiveDebugLockSlim : CoreExclusiveLockSlim
{
    /// <summary>
    /// Marks the free state; managed thread ids are positive, so -1 never collides with an owner
    /// id.
    /// </summary>
    private const int NotSetFlag = -1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile int _lockFlag;
    #region Constructors

    internal CoreExclusiveDebugLockSlim(bool isLocked)
    {
        // A lock created locked is owned by the constructing thread, so only that thread will hit
        // recursion detection later.
        _lockFlag = isLocked ? CurrentManagedThreadId : NotSetFlag;
    }

    #endregion

    #region Properties / Indexers

    public override bool IsLocked => _lockFlag != NotSetFlag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int CurrentManagedThreadId => Thread.CurrentThread.ManagedThreadId;

    #endregion

    #region Methods

    [DebuggerStepThrough]
    public override bool TryEnterLock()
    {
        var currentManagedThreadId = CurrentManagedThreadId;
        // Makes a single attempt and returns false both when another thread holds the lock and
        // when the calling thread already does, without throwing.
        return Interlocked.CompareExchange(ref _lockFlag, currentManagedThreadId, NotSetFlag) == NotSetFlag;
    }

    [ExcludeFromCodeCoverage]
    [DebuggerStepThrough]
    public override bool TryEnterLock(TimeSpan timeOut)
    {
        var currentManagedThreadId = CurrentManagedThreadId;
        var lockFlag = Interlocked.CompareExchange(ref _lockFlag, currentManagedThreadId, NotSetFlag);
        if (lockFlag == NotSetFlag) return true;
        if (lockFlag == currentManagedThreadId) throw new LockRecursionException();
        // The deadline is in Stopwatch ticks: with a Frequency of 10,000,000 and a 0.25 s timeout
        // it is now + 2,500,000. A zero or negative timeout still allows one spin and retry.
        var endTimestamp = Stopwatch.GetTimestamp() + (long)(Stopwatch.Frequency * timeOut.TotalSeconds);
        var spinWait = new SpinWait();
        do
        {
            spinWait.SpinOnce();
            if (Interlocked.CompareExchange(ref _lockFlag, currentManagedThreadId, NotSetFlag) == NotSetFlag) return true;
        } while (Stopwatch.GetTimestamp() < endTimestamp);

        return false;
    }

    [ExcludeFromCodeCoverage]
    [DebuggerStepThrough]
    public override void EnterLock()
    {
        var currentManagedThreadId = CurrentManagedThreadId;
        var lockFlag = Interlocked.CompareExchange(ref _lockFlag, currentManagedThreadId, NotSetFlag);
        if (lockFlag == NotSetFlag) return;
        if (lockFlag == currentManagedThreadId) throw new LockRecursionException();
        var spinWait = new SpinWait();
        do
        {
            // This wait has no timeout and keeps spinning until the holder releases the lock.
            spinWait.SpinOnce();
        } while (Interlocked.CompareExchange(ref _lockFlag, currentManagedThreadId, NotSetFlag) != NotSetFlag);
    }

    [ExcludeFromCodeCoverage]
    [DebuggerStepThrough]
    public override void ExitLock()
    {
        var lockFlag = _lockFlag;
        int whatLockFlag;
        do
        {
            if (lockFlag == NotSetFlag) throw new CoreInvalidOperationException(this, nameof(ExitLock));
            whatLockFlag = lockFlag;
            // CompareExchange returns the value it found; if that differs from the value just
            // read, the flag changed in between, so the loop retries with the newer value.
            lockFlag = Interlocked.CompareExchange(ref _lockFlag, NotSetFlag, whatLockFlag);
        } while (lockFlag != whatLockFlag);
    }

    #endregion
}
