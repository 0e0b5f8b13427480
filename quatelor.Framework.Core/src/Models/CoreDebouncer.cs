/*
 * Coalesces bursts of Invoke calls into a single callback run once calls stop for the configured
 * delay, optionally capped at a maximum delay from the first call of the burst. Each Invoke takes
 * a write lock, computes a target time, replaces the one-shot System.Threading.Timer and raises a
 * generation counter that travels in the timer's state. The static tick handler passes that
 * generation to the instance, which ignores ticks from replaced timers, resets the burst state and
 * then runs the callback directly or enqueues it on the dispatcher. Disposal drops the current
 * timer and then the lock.
 */
using System;
using System.Diagnostics;
using System.Threading;

using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

public sealed class CoreDebouncer : CoreDisposable, ICoreDebouncer
{
    private static CoreTimeStamp GetCurrentTimeStamp()
    {
        return new CoreTimeStamp(Stopwatch.GetTimestamp(), CoreTimeStamp.StopwatchSourceId);
    }

    private static void OnTimerTick(
        object? state)
    {
        // The state is the (debouncer, generation) tuple created in Invoke.
        var stateValue = ((CoreDebouncer invokeHandler, int generationIndex))state!;
        var invokeHandler = stateValue.invokeHandler;
        var generationIndex = stateValue.generationIndex;
        if (invokeHandler.IsNotDisposedOrDisposing())
        {
            try
            {
                invokeHandler.OnTimerTick(generationIndex);
            }
            catch (ObjectDisposedException)
            {
                // the debouncer was disposed while this tick was running
            }
        }
    }

    /// <summary>
    /// Replaced and disposed only through the TimerToken setter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IDisposable? _timerToken;

    private readonly Action _callback;
    private readonly ICoreDispatcher? _dispatcher;
    private readonly TimeSpan _delay;
    private readonly TimeSpan? _maxDelay;
    private readonly ReaderWriterLockSlim _stateLock;

    /// <summary>
    /// True while a callback is scheduled; together with _tsStart (first Invoke of the burst),
    /// _tsInvoke (target time) and _generationIndex (latest timer), it is changed only under the
    /// write lock.
    /// </summary>
    private bool _isActive;
    private CoreTimeStamp _tsStart;
    private CoreTimeStamp _tsInvoke;
    private int _generationIndex;

    private IDisposable? TimerToken
    {
        set
        {
            // The atomic exchange means each former timer is taken, and therefore disposed, by a
            // single setter call.
            var formerToken = Interlocked.Exchange(ref _timerToken, value);
            if (formerToken == null)
            {
                return;
            }
            
            try
            {
                formerToken.Dispose();
            }
            catch
            {
                //do not throw an exception within a setter.
            }
        }
    }

    public CoreDebouncer(
        Action callback,
        TimeSpan delay,
        TimeSpan? maxDelay = null,
        ICoreDispatcher? dispatcher = null)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        _callback = callback;
        _dispatcher = dispatcher;
        _delay = delay;
        _maxDelay = maxDelay;
        _stateLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        _isActive = false;
        _tsStart = default;
        _tsInvoke = default;
    }

    ~CoreDebouncer()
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
        TimerToken = null;
        try
        {
            _stateLock.Dispose();
        }
        catch (SynchronizationLockException)
        {
            // a pending timer tick is still using the lock
        }
    }

    public void Invoke()
    {
        ThrowExIfIsDisposedOrDisposing();
        _stateLock.EnterWriteLock();
        try
        {
            var tsCurrent = GetCurrentTimeStamp();
            var delay = tsCurrent + _delay;

            if (!_isActive)
            {
                _tsStart = tsCurrent;
            }

            // Example with delay 100 ms and maxDelay 250 ms: Invoke at 0 targets 100; at 90 it
            // targets 190; at 180 the target 280 is capped to 250; at 240 the target 340 is capped
            // to 250, which is not later than the scheduled time, so it returns early.
            if (_maxDelay != null)
            {
                var tsMax = _tsStart + _maxDelay.Value;
                if (delay > tsMax)
                {
                    delay = tsMax;
                }
            }
            // A target that is not later than the one already scheduled leaves the current timer
            // in place.
            if (_isActive && delay <= _tsInvoke)
            {
                return;
            }
            // The timer's due time is clamped to at least 1 ms, and a period of -1 makes the timer
            // fire only once.
            var dueTime = (long)Math.Min(Math.Max((delay - tsCurrent).TotalMilliseconds, 1), long.MaxValue);

            // If creating the timer throws, these values are restored so the debouncer keeps its
            // previous schedule state.
            var formerValues = (_isActive, _tsInvoke, _generationIndex);
            try
            {
                _isActive = true;
                _tsInvoke = delay;
                var generationIndex = ++_generationIndex;
                // The old timer is disposed before the new one is created; a tick from it that is
                // already running carries the old generation and is ignored.
                TimerToken = null;
                TimerToken = new Timer(OnTimerTick, (this, generationIndex), dueTime, -1);
            }
            catch
            {
                (_isActive, _tsInvoke, _generationIndex) = formerValues;
                throw;
            }
        }
        finally
        {
            _stateLock.ExitWriteLock();
        }
    }

    private void OnTimerTick(
        int generationIndex)
    {
        _stateLock.EnterWriteLock();
        try
        {
            // A tick from a timer that has since been replaced does nothing.
            if (_generationIndex != generationIndex)
            {
                return;
            }

            _isActive = false;
            _tsStart = default;
            _tsInvoke = default;
            TimerToken = null;
        }
        finally
        {
            _stateLock.ExitWriteLock();
        }

        // The callback runs after the lock is released, so it may call Invoke again without
        // hitting the lock's NoRecursion policy.
        try
        {
            if (_dispatcher == null)
            {
                _callback();
            }
            else
            {
                _dispatcher.Enqueue(_callback);
            }
        }
        catch
        {
            // Do not throw an exception
        }
    }
}
