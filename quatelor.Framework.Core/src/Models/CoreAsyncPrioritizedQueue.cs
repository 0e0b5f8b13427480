/*
 * Wraps a prioritized queue so several threads can produce into it and consume from it
 * asynchronously. Every member guards the base queue with a ReaderWriterLockSlim, taking the read
 * lock for queries and the write lock for changes. Producers push items or errors through Enqueue,
 * OnError or the two observer interfaces, and each push signals a shared manual-reset event.
 * Consumers use one of the two async enumerators, which dequeue under the lock, yield outside it,
 * and await the event while the queue is empty. OnCompleted sets a flag that blocks further input
 * and lets the enumerators finish once the queue has drained.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreAsyncPrioritizedQueue{TPriority, TItem}" />
public sealed class CoreAsyncPrioritizedQueue<TPriority, TItem> : ICoreAsyncPrioritizedQueue<TPriority, TItem>, IObserver<(TPriority Priority, TItem Item)>, IObserver<TItem>, IAsyncEnumerable<(TPriority Priority, TItem Item)>
{
    /// <summary>
    /// Set by OnCompleted and never cleared; it is read through IsCompleted, so the lock handling
    /// in that getter applies.
    /// </summary>
    private bool _isCompleted;

    /// <summary>
    /// Created without recursion, so a thread that holds the write lock must not try to enter the
    /// read lock; IsCompleted guards against that.
    /// </summary>
    private readonly ReaderWriterLockSlim _lock;
    /// <summary>
    /// Manual-reset signal shared by all producers and consumers: it is set after each enqueue,
    /// error or completion, and reset only by a consumer that found the queue empty.
    /// </summary>
    private readonly ManualResetEventSlim _waitHandle;

    /// <summary>
    /// Each entry is a pair: a normal item carries a null exception, and an error carries a default
    /// item plus the exception to rethrow on the consumer side.
    /// </summary>
    private readonly ICorePrioritizedQueue<
        TPriority, (TItem? Item, Exception? Exception)> _baseQueue;

    /// <inheritdoc />
    public TPriority DefaultPriority =>
        _baseQueue.DefaultPriority;

    /// <summary>
    /// Non-generic view of the same default priority, boxed as object.
    /// </summary>
    object? ICoreDefaultPriority.DefaultPriority =>
        DefaultPriority;

    /// <inheritdoc />
    public TPriority CurrentPriority
    {
        get
        {
            _lock.EnterReadLock();

            try
            {
                return _baseQueue.CurrentPriority;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <inheritdoc />
    public int Capacity
    {
        get
        {
            _lock.EnterReadLock();

            try
            {
                return _baseQueue.Capacity;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <inheritdoc />
    public int Count
    {
        get
        {
            _lock.EnterReadLock();

            try
            {
                return _baseQueue.Count;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <inheritdoc />
    public bool IsFull
    {
        get
        {
            _lock.EnterReadLock();

            try
            {
                return _baseQueue.IsFull;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <inheritdoc />
    public bool IsEmpty
    {
        get
        {
            _lock.EnterReadLock();

            try
            {
                return _baseQueue.IsEmpty;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <inheritdoc />
    public bool IsCompleted
    {
        get
        {
            // IsWriteLockHeld and IsReadLockHeld describe the calling thread. Enqueue, OnError and
            // the enumerators call this getter while holding the write lock, and with NoRecursion
            // entering the read lock there would throw, so the lock is taken only when this thread
            // holds none.
            var isReadLockNeeded = _lock is { IsWriteLockHeld: false, IsReadLockHeld: false };

            if (isReadLockNeeded)
                _lock.EnterReadLock();

            try
            {
                return _isCompleted;
            }
            finally
            {
                if (isReadLockNeeded)
                    _lock.ExitReadLock();
            }
        }

        private set => _isCompleted = value;
    }

    /// <inheritdoc />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IAsyncEnumerable<(TPriority Priority, TItem Item)> AsPrioritizedEnumerable =>
        this;

    /// <inheritdoc />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IObserver<(TPriority Priority, TItem Item)> Observer =>
        this;

    /// <inheritdoc />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IObserver<TItem> DefaultPriorityObserver =>
        this;

    /// <inheritdoc />
    public CoreAsyncPrioritizedQueue(
        ICorePrioritizedQueue<TPriority, (TItem? Item, Exception? Exception)> baseQueue)
    {
        // A null base queue is rejected before the lock and event are allocated.
        if (baseQueue == null)
        {
            throw new ArgumentNullException(nameof(baseQueue));
        }

        _lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        _waitHandle = new ManualResetEventSlim();

        _baseQueue = baseQueue;
    }

    /// <summary>
    /// Destructor.
    /// </summary>
    ~CoreAsyncPrioritizedQueue()
    {
        // Any exception from disposing during finalization is swallowed, since an exception
        // escaping a finalizer would end the process.
        try
        {
            Dispose();
        }
        catch
        {
            // ignored
        }
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _lock.Dispose();
        _waitHandle.Dispose();

        GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public void Trim()
    {
        // Trim and the generation calls change the base queue, so they take the write lock even
        // though they add no entries and do not signal the event.
        _lock.EnterWriteLock();

        try
        {
            _baseQueue.Trim();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public int IncrementGeneration()
    {
        _lock.EnterWriteLock();

        try
        {
            return _baseQueue.IncrementGeneration();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public int IncrementGeneration(long bubbleUpAge)
    {
        _lock.EnterWriteLock();

        try
        {
            return _baseQueue.IncrementGeneration(bubbleUpAge);
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void Clear()
    {
        _lock.EnterWriteLock();

        try
        {
            _baseQueue.Clear();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void Enqueue(IEnumerable<TItem> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _lock.EnterWriteLock();

        try
        {
            // Checked after taking the write lock, so a concurrent OnCompleted cannot slip in
            // between the check and the insert.
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(Enqueue));
            }

            // Each item is paired with a null exception, so consumers treat it as data.
            _baseQueue.Enqueue(items.Select(x => (x, Exception: default(Exception)!)));
            // Setting the event under the lock wakes any consumer awaiting it; that consumer
            // loops, takes the lock and dequeues.
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public async ValueTask EnqueueAsync(
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        // Each item goes through the single-item Enqueue, which takes and releases the lock once
        // per item, so other callers can interleave. If the queue completes midway, that Enqueue
        // throws and the remaining source items are not read.
        await foreach (var item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            Enqueue(item);
        }
    }

    /// <inheritdoc />
    public void Enqueue(TItem item)
    {
        _lock.EnterWriteLock();

        try
        {
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(Enqueue));
            }

            _baseQueue.Enqueue((item, default(Exception)!));
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void Enqueue(TPriority key, IEnumerable<TItem> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        _lock.EnterWriteLock();

        try
        {
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(Enqueue));
            }

            // Same as the default-priority overload, but every item goes in under the given key.
            _baseQueue.Enqueue(key, items.Select(x => (x, Exception: default(Exception)!)));
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public async ValueTask EnqueueAsync(
        TPriority key,
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken)
    {
        if (items == null)
        {
            throw new ArgumentNullException(nameof(items));
        }

        await foreach (var item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            Enqueue(key, item);
        }
    }

    /// <inheritdoc />
    public void Enqueue(TPriority key, TItem item)
    {
        _lock.EnterWriteLock();

        try
        {
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(Enqueue));
            }

            _baseQueue.Enqueue(key, (item, default(Exception)!));
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void OnError(Exception error)
    {
        // The error is queued like an item instead of being thrown here, so it reaches a consumer
        // only when its entry is dequeued.
        if (error is null)
        {
            throw new ArgumentNullException(nameof(error));
        }

        _lock.EnterWriteLock();

        try
        {
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(OnError));
            }

            // A default item goes in with the error; the enumerators check the exception first and
            // never yield this item.
            _baseQueue.Enqueue((default(TItem)!, error));
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void OnError(TPriority priority, Exception error)
    {
        if (error is null)
        {
            throw new ArgumentNullException(nameof(error));
        }

        _lock.EnterWriteLock();

        try
        {
            if (IsCompleted)
            {
                throw new CoreMemberAccessNotSupportedException(
                    this,
                    nameof(OnError));
            }

            // Same as the OnError above, but the entry is placed under the given priority.
            _baseQueue.Enqueue(priority, (default(TItem)!, error));
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public void OnCompleted()
    {
        // There is no completed check here, so a second call just sets the flag again.
        _lock.EnterWriteLock();

        try
        {
            IsCompleted = true;
            // Wakes waiting consumers; any that then find the queue empty see the flag and end.
            // Entries still queued are drained first, since the enumerators try Dequeue before
            // looking at IsCompleted.
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Observer input is routed to Enqueue, so OnNext after OnCompleted throws just like a direct
    /// Enqueue.
    /// </summary>
    void IObserver<(TPriority Priority, TItem Item)>.OnNext((TPriority Priority, TItem Item) value) =>
        Enqueue(value.Priority, value.Item);

    void IObserver<TItem>.OnNext(TItem value) =>
        Enqueue(value);

    /// <inheritdoc />
    public async IAsyncEnumerator<TItem> GetAsyncEnumerator(CancellationToken cancellationToken = default)
    {
        // Each pass holds the lock only for the dequeue attempt. ReaderWriterLockSlim is tied to a
        // thread, and the iterator may resume on another thread after a yield or await, so the
        // lock is never held across either.
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();

            bool hasItem;
            bool mustWait;
            (TItem? Item, Exception? Exception) entry;

            // The write lock is needed because Dequeue removes the entry.
            _lock.EnterWriteLock();

            try
            {
                if (_baseQueue.Dequeue(out entry))
                {
                    hasItem = true;
                    mustWait = false;
                }
                else
                {
                    if (IsCompleted)
                    {
                        // Leaving through yield break still runs the finally, so the lock is
                        // released.
                        yield break;
                    }

                    // Reset happens while the lock is still held, so any producer that enqueues
                    // afterwards must take the same lock and will Set after this; its signal
                    // cannot be lost. Example: the queue is empty, so the consumer resets and
                    // releases; a producer enqueues and sets; the await below returns at once and
                    // the next pass dequeues the item.
                    _waitHandle.Reset();
                    hasItem = false;
                    mustWait = true;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            if (hasItem)
            {
                var (item, exception) = entry;

                if (exception != null)
                {
                    // An entry queued by OnError ends this enumeration by throwing its exception
                    // to the consumer. The entry is already removed, so other consumers do not see
                    // it.
                    throw exception;
                }

                yield return item!;
            }

            if (mustWait)
            {
                // Because the event is manual-reset and shared, several waiting consumers may wake
                // for one item; those that lose the race find the queue empty, reset and wait
                // again.
                await _waitHandle
                    .WaitAsync(cancellationToken)
                    .ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Same loop as the item enumerator, except that Dequeue also reports the entry's priority,
    /// which is yielded with the item.
    /// </summary>
    async IAsyncEnumerator<(TPriority Priority, TItem Item)>
            IAsyncEnumerable<(TPriority Priority, TItem Item)>.GetAsyncEnumerator(
                CancellationToken cancellationToken)
    {
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();

            bool hasItem;
            bool mustWait;
            (TItem? Item, Exception? Exception) entry;
            TPriority priority;

            _lock.EnterWriteLock();

            try
            {
                if (_baseQueue.Dequeue(out entry, out priority))
                {
                    hasItem = true;
                    mustWait = false;
                }
                else
                {
                    if (IsCompleted)
                    {
                        yield break;
                    }

                    _waitHandle.Reset();
                    hasItem = false;
                    mustWait = true;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            if (hasItem)
            {
                var (item, exception) = entry;

                if (exception != null)
                {
                    throw exception;
                }

                yield return (priority, item!);
            }

            if (mustWait)
            {
                await _waitHandle
                    .WaitAsync(cancellationToken)
                    .ConfigureAwait(false);
            }
        }
    }
}
