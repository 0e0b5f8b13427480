/*
 * Decouples producers from a slow sink: Append only queues an entry under a lock, and a single
 * background drain loop passes the queued entries to the subclass's AppendAsync overloads. Entries
 * are double-buffered. Producers add to the pending list while the drain loop swaps it with the
 * processing list and works through that list outside the lock. The _isRunning flag ensures only
 * one drain loop exists at a time. The wait handle is reset whenever work is queued and set when
 * the loop exits, which lets Flush and FlushAsync wait for the queue to drain. PrepareAsync and
 * CleanupAsync bracket each run of batches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public abstract class CoreLoggingAsyncTarget : CoreLoggingTarget
{
    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile int _numberOfAttachedContexts;
    /// <summary>
    /// Set means no drain loop is running. It starts set because the queue starts empty.
    /// </summary>
    private readonly CoreWaitHandle _flushWaitHandle;
    private readonly CoreExclusiveLockSlim _lock;
    /// <summary>
    /// Only touched under _lock, by producers and by the swap in FlushInternal.
    /// </summary>
    private List<ICoreLoggingEntry> _pendingEntries;
    /// <summary>
    /// Owned by the single drain loop, which reads and clears it outside the lock.
    /// </summary>
    private List<ICoreLoggingEntry> _processingEntries;
    /// <summary>
    /// Guarded by _lock. True from the moment a drain is claimed until the loop finds the queue
    /// empty and exits.
    /// </summary>
    private bool _isRunning;

    #endregion



    #region Constructors

    protected CoreLoggingAsyncTarget(ICoreLockFactory lockFactory, params string[] roles)
        : base(roles)
    {
        if (lockFactory is null)
        {
            throw new ArgumentNullException(nameof(lockFactory));
        }

        _flushWaitHandle = lockFactory.CreateWaitHandle(isSet: true);
        _lock = lockFactory.CreateExclusiveLock();
        _pendingEntries = new List<ICoreLoggingEntry>();
        _processingEntries = new List<ICoreLoggingEntry>();
        _isRunning = false;
    }

    protected CoreLoggingAsyncTarget(ICoreLockFactory lockFactory, IEnumerable<string> roles)
        : base(roles)
    {
        if (lockFactory is null)
        {
            throw new ArgumentNullException(nameof(lockFactory));
        }

        _flushWaitHandle = lockFactory.CreateWaitHandle(isSet: true);
        _lock = lockFactory.CreateExclusiveLock();
        _pendingEntries = new List<ICoreLoggingEntry>();
        _processingEntries = new List<ICoreLoggingEntry>();
        _isRunning = false;
    }

    protected override void SecureDispose()
    {
        _flushWaitHandle.Dispose();
    }

    #endregion



    #region Properties

    /// <summary>
    /// Counts contexts currently attached. It is changed only through the interlocked calls in
    /// Attached and Detached.
    /// </summary>
    public sealed override int NumberOfAttachedContexts => _numberOfAttachedContexts;

    #endregion



    #region Methods

    protected abstract Task AppendAsync(ICoreLoggingMessageEntry entry);

    protected abstract Task AppendAsync(ICoreLoggingExceptionEntry entry);

    protected abstract Task AppendAsync(ICoreLoggingExceptionMessageEntry entry);

    public sealed override void Attached()
    {
        Interlocked.Increment(ref _numberOfAttachedContexts);
    }

    public sealed override void Detached()
    {
        Interlocked.Decrement(ref _numberOfAttachedContexts);
    }

    public sealed override void Append(ICoreLoggingMessageEntry entry)
    {
        if (entry is null)
        {
            throw new ArgumentNullException(nameof(entry));
        }

        AppendInternal(entry);
    }

    public sealed override void Append(ICoreLoggingExceptionEntry entry)
    {
        if (entry is null)
        {
            throw new ArgumentNullException(nameof(entry));
        }

        AppendInternal(entry);
    }

    public sealed override void Append(ICoreLoggingExceptionMessageEntry entry)
    {
        if (entry is null)
        {
            throw new ArgumentNullException(nameof(entry));
        }

        AppendInternal(entry);
    }

    /// <summary>
    /// The skip filter runs before the lock, so a rejected entry never resets the wait handle or
    /// starts a drain.
    /// </summary>
    private void AppendInternal(ICoreLoggingEntry entry)
    {
        if (CanSkip(entry))
        {
            return;
        }

        _lock.EnterLock();
        try
        {
            _pendingEntries.Add(entry);

            // Resetting on every add makes a concurrent Flush wait until this entry has been
            // written.
            _flushWaitHandle.Reset();

            // A running loop checks the pending list under this same lock before exiting, so it is
            // sure to pick up this entry.
            if (_isRunning)
            {
                return;
            }

            _isRunning = true;
        }
        finally
        {
            _lock.ExitLock();
        }

        // Started outside the lock so that Task.Run is not called while holding it.
        BeginFlush();
    }

    protected virtual bool CanSkip(ICoreLoggingEntry entry)
    {
        return false;
    }

    /// <summary>
    /// If the task cannot be started, the running flag is cleared and waiters are released before
    /// rethrowing. The entries stay pending, and a later Flush can drain them.
    /// </summary>
    private void BeginFlush()
    {
        try
        {
            _ = Task.Run(FlushInternal).ConfigureAwait(false);
        }
        catch
        {
            _lock.EnterLock();
            try
            {
                _isRunning = false;
                _flushWaitHandle.Set();
            }
            finally
            {
                _lock.ExitLock();
            }

            throw;
        }
    }

    /// <summary>
    /// If nothing is running and nothing is pending, it returns at once. If entries are pending but
    /// no loop is running, the caller claims the drain and runs it on its own thread. Otherwise it
    /// blocks until the running loop has emptied the queue, including entries added while waiting.
    /// </summary>
    public sealed override void Flush()
    {
        var initializeFlushing = false;

        _lock.EnterLock();
        try
        {
            if (!_isRunning)
            {
                if (_pendingEntries.Count == 0)
                {
                    return;
                }

                _isRunning = true;
                initializeFlushing = true;
            }
        }
        finally
        {
            _lock.ExitLock();
        }

        if (initializeFlushing)
        {
            FlushInternal().Wait();
        }
        else
        {
            _flushWaitHandle.Wait();
        }
    }

    /// <summary>
    /// Same decisions as Flush, but awaiting instead of blocking.
    /// </summary>
    public sealed override async Task FlushAsync()
    {
        var initializeFlushing = false;

        _lock.EnterLock();
        try
        {
            if (!_isRunning)
            {
                if (_pendingEntries.Count == 0)
                {
                    return;
                }

                _isRunning = true;
                initializeFlushing = true;
            }
        }
        finally
        {
            _lock.ExitLock();
        }

        if (initializeFlushing)
        {
            await FlushInternal().ConfigureAwait(false);
        }
        else
        {
            await _flushWaitHandle.WaitAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Trace of one run: pending non-empty, so swap, prepare once and write the batch. Next pass:
    /// pending empty after preparing, so clean up and reset didPrepare. Next pass: still empty, so
    /// clear _isRunning, set the handle and exit. Entries arriving during cleanup start a new
    /// prepare on the following pass. Failures in PrepareAsync, CleanupAsync and each AppendAsync
    /// are swallowed, so one bad entry does not stop the loop.
    /// </summary>
    private async Task FlushInternal()
    {
        var didPrepare = false;
        var doCleanup = false;
        while (true)
        {
            _lock.EnterLock();
            try
            {
                if (_pendingEntries.Count == 0)
                {
                    if (didPrepare)
                    {
                        doCleanup = true;
                    }
                    else
                    {
                        _isRunning = false;
                        _flushWaitHandle.Set();
                        break;
                    }
                }
                else
                {
                    // Swapping the lists lets producers keep adding to the emptied list while this
                    // batch is written without the lock. The cleared list's capacity is reused
                    // next time.
                    var pendingEntries = _processingEntries;
                    var processingEntries = _pendingEntries;

                    _pendingEntries = pendingEntries;
                    _processingEntries = processingEntries;
                }
            }
            finally
            {
                _lock.ExitLock();
            }

            if (doCleanup)
            {
                try
                {
                    await CleanupAsync().ConfigureAwait(false);
                }
                catch
                {
                }

                doCleanup = false;
                didPrepare = false;
            }
            else
            {
                if (!didPrepare)
                {
                    didPrepare = true;
                    
                    try
                    {
                        await PrepareAsync().ConfigureAwait(false);
                    }
                    catch
                    {
                    }
                }

                for (int numberOfEntries = _processingEntries.Count, i = 0; i < numberOfEntries; ++i)
                {
                    var entry = _processingEntries[i];
                    try
                    {
                        switch (entry)
                        {
                            case ICoreLoggingMessageEntry messageEntry:
                                # region Handle Simple Message

                                await AppendAsync(messageEntry).ConfigureAwait(false);

                                # endregion
                                break;

                            case ICoreLoggingExceptionEntry exceptionEntry:
                                # region Handle Exception

                                await AppendAsync(exceptionEntry).ConfigureAwait(false);
                                
                                # endregion
                                break;

                            case ICoreLoggingExceptionMessageEntry exceptionMessageEntry:
                                # region Handle ExceptionMessage

                                await AppendAsync(exceptionMessageEntry).ConfigureAwait(false);
                                
                                # endregion
                                break;

                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                }

                // The list is cleared before the next swap, so it becomes the next empty pending
                // buffer.
                _processingEntries.Clear();
            }
        }
    }

    /// <summary>
    /// Called before the first batch of each run.
    /// </summary>
    protected virtual Task PrepareAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called once the queue is found empty after writing, before the loop can exit.
    /// </summary>
    protected virtual Task CleanupAsync()
    {
        return Task.CompletedTask;
    }

    #endregion
}
