/*
 * Holds items and errors in an ICoreQueue of item–error pairs and hands them to async consumers in
 * order, as a thread-safe producer/consumer queue. Producers call Enqueue, OnNext or OnError, and
 * completion comes from OnCompleted. Each of these takes the write lock, changes the storage or
 * the completion flag and then sets the manual-reset signal. Consumers run GetAsyncEnumerator,
 * which takes one item at a time under the same lock. When the storage is empty and not completed,
 * it resets the signal and waits asynchronously for a producer. After completion, enqueuing
 * throws, while items already queued are still delivered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Serves as a thread-safe queue that supports asynchronous enumeration, enqueuing, and observation of items.
/// </summary>
/// <typeparam name="TItem">The type of items held in the queue.</typeparam>
/// <remarks>
/// This class provides a synchronous and asynchronous interface with locking mechanisms to ensure thread safety.
/// It supports enqueuing items, capacity management, and observing items with error handling.
/// </remarks>
public sealed class CoreAsyncQueue<TItem>
    : CoreDisposable,
      ICoreAsyncQueue<TItem>, IObserver<TItem>, ICoreAsyncObserver<TItem>
{
    /// <summary>
    /// Tracks whether the queue has been completed and no more items will be enqueued.
    /// </summary>
    private bool _isCompleted;

    /// <summary>
    /// Used for synchronizing access to the queue operations.
    /// </summary>
    private readonly ReaderWriterLockSlim _lock;

    /// <summary>
    /// A synchronization signal for coordinating asynchronous operations.
    /// </summary>
    private readonly ManualResetEventSlim _waitHandle;

    /// <summary>
    /// Internal storage for the queue, holding items and error information.
    /// </summary>
    private readonly ICoreQueue<(
        TItem item,
        Exception? error
    )> _baseQueue;

    #region Implementation of ICoreCapacity

    /// <inheritdoc />
    public int Capacity
    {
        // The read lock lets this read run alongside other readers, but it waits for any enqueue,
        // dequeue, trim or clear that holds the write lock.
        get
        {
            _lock.EnterReadLock();
            try
            {
                return
                    _baseQueue.Capacity;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    #endregion

    #region Implementation of ICoreCount

    /// <inheritdoc />
    public int Count
    {
        get
        {
            _lock.EnterReadLock();
            try
            {
                return
                    _baseQueue.Count;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    #endregion

    #region Implementation of ICoreIsFull

    /// <inheritdoc />
    public bool IsFull
    {
        get
        {
            _lock.EnterReadLock();
            try
            {
                return
                    _baseQueue.IsFull;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    #endregion

    #region Implementation of ICoreIsEmpty

    /// <inheritdoc />
    public bool IsEmpty
    {
        get
        {
            _lock.EnterReadLock();
            try
            {
                return
                    _baseQueue.IsEmpty;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    #endregion

    #region Implementation of ICoreAsyncQueueBase

    /// <inheritdoc />
    public bool IsCompleted
    {
        get
        {
            // The lock uses NoRecursion, so a thread that already holds it would get a
            // LockRecursionException from EnterReadLock. Enqueue, OnError and the enumerator read
            // IsCompleted while holding the write lock, so the read lock is taken only when the
            // current thread holds none.
            var lockTaken = false;
            if ( _lock is
                {
                    IsWriteLockHeld: false,
                    IsReadLockHeld: false
                } )
            {
                _lock.EnterReadLock();
                lockTaken = true;
            }

            try
            {
                return _isCompleted;
            }
            finally
            {
                if ( lockTaken )
                {
                    _lock.ExitReadLock();
                }
            }
        }
        // The setter takes no lock itself, so its only caller, OnCompleted, sets it under the
        // write lock.
        private set
        {
            _isCompleted = value;
        }
    }

    #endregion

    #region Implementation of ICoreQueueInput<in TItem>

    /// <inheritdoc />
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    public IObserver<TItem> Observer
    {
        get { return this; }
    }

    /// <inheritdoc />
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    public ICoreAsyncObserver<TItem> AsyncObserver
    {
        get { return this; }
    }

    #endregion

    /// <summary>
    /// Represents a thread-safe asynchronous queue.
    /// </summary>
    /// <remarks>
    /// This class provides capabilities to enqueue, dequeue, and observe items in an asynchronous manner.
    /// It supports queue completion, capacity management, and enumeration of queued items.
    /// All operations on the queue are synchronized to ensure thread safety.
    /// </remarks>
    public CoreAsyncQueue
    (
        ICoreQueue<( TItem item, Exception? error )>
            baseQueue
    )
    {
        // A null storage is rejected here, so every later member can use _baseQueue without
        // checking it.
        if ( baseQueue is null )
        {
            throw new ArgumentNullException( nameof( baseQueue ) );
        }

        // Without recursion, no code path may re-enter the lock while holding it. IsCompleted's
        // getter works around this instead of entering again.
        _lock = new
            ReaderWriterLockSlim
            (
                LockRecursionPolicy.NoRecursion
            );

        // The signal starts unset, so a consumer that finds the storage empty waits until the
        // first enqueue, error or completion.
        _waitHandle = new
            ManualResetEventSlim
            ( false );

        _baseQueue = baseQueue;
    }

    /// <summary>
    /// Finalizes the instance of the <see cref="CoreAsyncQueue{TItem}"/> class and releases unmanaged resources in the event of a GC cycle.
    /// </summary>
    ~CoreAsyncQueue()
    {
        // Exceptions are swallowed because an exception escaping a finalizer would end the
        // process.
        try
        {
            TryDispose();
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Performs cleanup operations for the asynchronous queue, releasing the internal lock and wait handle.
    /// </summary>
    protected override void SecureDispose()
    {
        // After this, any Enter call on the lock or any wait on the handle fails with
        // ObjectDisposedException.
        _lock.Dispose();
        _waitHandle.Dispose();
    }

    #region Implementation of ICoreTrim

    /// <inheritdoc />
    public void Trim()
    {
        // Trimming reshapes the storage, so it needs the write lock to keep concurrent dequeues
        // out.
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

    #endregion

    #region Implementation of ICoreTrimSpecificCapacity

    /// <inheritdoc />
    public void Trim
        ( int minimumCapacity )
    {
        _lock.EnterWriteLock();
        try
        {
            _baseQueue.
                Trim
                    ( minimumCapacity );
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    #endregion

    #region Implementation of ICoreClear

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

    #endregion

    #region Implementation of ICoreEnqueue<in TItem>

    /// <inheritdoc />
    public void Enqueue
        ( IEnumerable<TItem> items )
    {
        if ( items is null )
        {
            throw new ArgumentNullException( nameof( items ) );
        }

        _lock.EnterWriteLock();

        try
        {
            // The completion check and the enqueue share one write-lock hold, so OnCompleted
            // cannot slip in between them.
            if ( IsCompleted )
            {
                throw new CoreMemberAccessNotSupportedException
                    ( this,
                      nameof( Enqueue ) );
            }

            ((
                ICoreEnqueue<(TItem, Exception?)>
            )_baseQueue).Enqueue
                ( items.Select( x => ( x,
                                       (Exception?)null ) ) );
            // The handle is manual-reset and stays set until a consumer finds the storage empty.
            // An empty sequence still sets it, and the consumer then wakes, finds nothing, resets
            // it and waits again.
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public async ValueTask EnqueueAsync
    (
        IAsyncEnumerable<TItem> items,
        CancellationToken cancellationToken )
    {
        if ( items is null )
        {
            throw new ArgumentNullException( nameof( items ) );
        }

        // Each item takes and releases the lock on its own, so consumers can take items before the
        // source finishes. If the queue completes partway through, Enqueue throws and the loop
        // stops, but the items already added stay queued.
        await foreach ( var item in
                        items.WithCancellation( cancellationToken )
                             .ConfigureAwait( false ) )
        {
            Enqueue( item );
        }
    }

    /// <inheritdoc />
    public void Enqueue
        ( TItem item )
    {
        // The item is stored as given, with a null error, so a null TItem is accepted.
        _lock.EnterWriteLock();

        try
        {
            if ( IsCompleted )
            {
                throw new CoreMemberAccessNotSupportedException
                    ( this,
                      nameof( Enqueue ) );
            }

            ((
                ICoreEnqueueOne<(TItem, Exception?)>
            )_baseQueue).Enqueue( ( item,
                                    null ) );
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    #endregion

    #region Implementation of IObserver<in TInput>

    /// <inheritdoc />
    public void OnError
        ( Exception error )
    {
        // The error is stored as an entry with a default item, behind any items already queued. It
        // does not complete the queue, so consumers get the earlier items first and then the
        // exception. Later enqueues are still allowed.
        if ( error is null )
        {
            throw new ArgumentNullException( nameof( error ) );
        }

        _lock.EnterWriteLock();
        try
        {
            if ( IsCompleted )
            {
                throw new CoreMemberAccessNotSupportedException
                    ( this,
                      nameof( OnError ) );
            }

            ((
                ICoreEnqueueOne<(TItem, Exception?)>
            )_baseQueue).Enqueue( ( default,
                                    error ) );
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    #endregion

    #region Implementation of ICoreAsyncObserver

    /// <inheritdoc />
    public ValueTask OnErrorAsync
    (
        Exception error,
        CancellationToken cancellationToken = default )
    {
        // The work is synchronous, so the only async behaviour is this check. Otherwise the method
        // returns an already-completed ValueTask.
        if ( cancellationToken.IsCancellationRequested )
        {
            return ValueTask.FromCanceled( cancellationToken );
        }

        OnError( error );
        return default;
    }

    /// <inheritdoc />
    public void OnCompleted()
    {
        // Completion is not checked first, so calling this again is harmless. Setting the handle
        // wakes a waiting consumer, which then sees completion once the storage is drained.
        _lock.EnterWriteLock();
        try
        {
            IsCompleted = true;
            _waitHandle.Set();
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public ValueTask OnCompletedAsync
    (
        CancellationToken cancellationToken = default )
    {
        if ( cancellationToken.IsCancellationRequested )
        {
            return ValueTask.FromCanceled( cancellationToken );
        }

        OnCompleted();
        return default;
    }

    /// <inheritdoc />
    public void OnNext
        ( TItem value )
    {
        // After completion this throws through Enqueue rather than dropping the value.
        Enqueue( value );
    }

    /// <inheritdoc />
    public ValueTask OnNextAsync
    (
        TItem value,
        CancellationToken cancellationToken = default )
    {
        if ( cancellationToken.IsCancellationRequested )
        {
            return ValueTask.FromCanceled( cancellationToken );
        }

        Enqueue( value );
        return default;
    }

    #endregion

    #region Implementation of IAsyncEnumerable<out TItem>

    /// <inheritdoc />
    public IAsyncEnumerator<TItem> GetAsyncEnumerator
    (
        CancellationToken cancellationToken = default )
    {
        // This local iterator captures cancellationToken. None of its code runs until the first
        // MoveNextAsync.
        async IAsyncEnumerator<TItem> Q()
        {
            while ( true )
            {
                // The token is checked before every dequeue attempt, including after a wait.
                cancellationToken.ThrowIfCancellationRequested();
                // The write lock is needed because Dequeue removes the item. The emptiness check,
                // the completion check and Reset happen under one hold. If Reset ran after the
                // lock was released, a producer's Set could land in between and be erased, leaving
                // the consumer waiting while an item sits in the queue.
                _lock.EnterWriteLock();
                bool available;
                (
                    TItem item,
                    Exception? error
                ) i;
                try
                {
                    if ( _baseQueue.Dequeue( out i ) )
                    {
                        available = true;
                    }
                    else
                    {
                        if ( IsCompleted )
                        {
                            // Leaving through yield break still runs the finally, so the lock is
                            // released.
                            yield break;
                        }

                        _waitHandle.Reset();
                        available = false;
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }

                // Yielding and awaiting happen only after the lock is released, because
                // ReaderWriterLockSlim is bound to a thread and cannot be held across an await.
                // Holding it there would also block producers while the consumer handles an item.
                if ( available )
                {
                    var (
                        item,
                        error
                    ) = i;

                    if ( error is not null )
                    {
                        // A stored error ends this enumeration when it is reached. Entries queued
                        // after it stay in the storage for another enumerator.
                        throw error;
                    }

                    yield return item;
                }
                else
                {
                    // The loop resumes once a producer or OnCompleted sets the handle, and then
                    // retries the dequeue.
                    await _waitHandle.WaitAsync( cancellationToken )
                                     .ConfigureAwait( false );
                }
            }
        }

        // Each enumerator removes the items it takes, so several concurrent enumerators split the
        // items between them rather than each seeing all of them.
        return Q();
    }

    #endregion
}
