/*
 * Queues signal items and passes them to EndInvoke in batches on the dispatcher, optionally
 * dropping repeats. BeginInvoke adds an item under an exclusive lock. Only the first item since
 * the last flush schedules a flush through the base class. Flush detaches the pending queue, the
 * known-item set and the last item under the same lock, recycles the pooled containers, and
 * invokes the items outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

internal abstract class CoreDispatcherSignalBase<TItem>
    : CoreDispatcherSignalBase
{

    private readonly CoreDispatcherSignalCache<TItem> _signalCache;
    private readonly CoreExclusiveLockSlim _lock;

    /// <summary>
    /// Pending items, borrowed from the signal cache's pool on first use and given back in Flush.
    /// The field is null while nothing is pending.
    /// </summary>
    private CoreQueue<TItem>? _items;
    private HashSet<TItem>? _knownItems;
    private bool _hasNullItem;
    private bool _hasLastItem;
    private TItem _lastItem;
    /// <summary>
    /// True from the first BeginInvoke after a flush until that Flush starts, so each batch
    /// schedules only one flush.
    /// </summary>
    private bool _isSignalled;

    public sealed override bool IsCoalescingSignals { get; }

    public sealed override eCoreDispatcherCoalesceMode CoalesceMode { get; }

    protected abstract TItem CreateDynamicItem(object[] parameter);

    protected abstract void EndInvoke(TItem item);

    protected CoreDispatcherSignalBase(
        ICoreEnqueueOne<ICoreTask> dispatcher,
        ICoreLockFactory lockFactory,
        CoreDispatcherSignalCache<TItem> signalCache,
        eCoreDispatcherCoalesceMode? coalesceMode)
        : base(dispatcher)
    {
        IsCoalescingSignals = coalesceMode.HasValue;
        CoalesceMode = coalesceMode.GetValueOrDefault();
        _signalCache = signalCache;
        _lock = lockFactory.CreateExclusiveLock(); ;
        _items = null;
        _knownItems = null;
        _hasNullItem = false;
        _hasLastItem = false;
        _lastItem = default!;
        _isSignalled = false;
    }

    public sealed override void DynamicInvoke(params object[] parameter)
    {
        BeginInvoke(CreateDynamicItem(parameter));
    }

    protected void BeginInvoke(TItem item)
    {
        _lock.EnterLock();
        try
        {
            if (IsCoalescingSignals)
            {
                switch (CoalesceMode)
                {
                    // Unique drops any item already accepted since the last flush; for example, A,
                    // B, A gives A, B.
                    case eCoreDispatcherCoalesceMode.Unique:
                        if (AddKnown(item) is false) { return; }
                        break;

                    // Sequence drops only an immediate repeat of the last accepted item; for
                    // example, A, A, B, A gives A, B, A.
                    case eCoreDispatcherCoalesceMode.Sequence:
                        if (TryGetLastItem(out var lastItem) && _signalCache.EqualityComparer.Equals(item, lastItem)) { return; }
                        SetLastItem(item);
                        break;

                    // UniqueAndLast updates the last item even when the item is then dropped as
                    // known, so Flush can replay it. For example, A, B, A queues A, B with A as
                    // last, and Flush invokes A, B, A.
                    case eCoreDispatcherCoalesceMode.UniqueAndLast:
                        if (TryGetLastItem(out var lastItem2) && _signalCache.EqualityComparer.Equals(item, lastItem2)) { return; }
                        SetLastItem(item);
                        if (AddKnown(item) is false) { return; }
                        break;

                    default: throw new CoreInvalidOperationException(this, new CoreKeyNotFoundException(CoalesceMode), nameof(BeginInvoke));
                }
            }

            (_items ??= _signalCache.ItemsQueuePool.GetInstance()).Enqueue(item);

            if (_isSignalled) { return; }
            _isSignalled = true;
        }
        finally
        {
            _lock.ExitLock();
        }

        // Scheduling happens outside the lock. If enqueueing fails, the flag is cleared so the
        // next BeginInvoke schedules again, and the item stays queued.
        try { BeginFlush(); }
        catch { _isSignalled = false; throw; }
    }

    protected sealed override void Flush()
    {
        _lock.EnterLock();

        CoreQueue<TItem>? items;
        HashSet<TItem>? knownItems;
        bool lastItemIsKnown;
        TItem lastItem;

        try
        {
            // Because the state is detached under the lock, a BeginInvoke made while items run
            // starts a new batch and a new flush.
            _isSignalled = false;
            items = _items;
            _items = null;
            knownItems = _knownItems;
            _knownItems = null;
            _hasNullItem = false;
            (lastItemIsKnown, lastItem) = PopLastItem();
        }
        finally
        {
            _lock.ExitLock();
        }

        if (knownItems is not null) { _signalCache.ItemsSetPool.Recycle(knownItems); }
        if (items is null) { return; }

        List<Exception>? exceptions = null;

        try
        {
            if (items.Dequeue(out var item))
            {
                var lastInvokedItem = item;

                do
                {
                    // A failure is recorded and the loop continues, so one failing item does not
                    // stop the rest.
                    try { EndInvoke(item!); } catch (Exception ex) { (exceptions ??= new List<Exception>(items.Count + 1)).Add(ex); }
                    lastInvokedItem = item;
                } while (items.Dequeue(out item));

                // Replays the most recent signal when duplicate dropping left a different item at
                // the end of the batch.
                if (IsCoalescingSignals && CoalesceMode == eCoreDispatcherCoalesceMode.UniqueAndLast & lastItemIsKnown
                    && _signalCache.EqualityComparer.Equals(lastItem, lastInvokedItem) is false)
                {
                    try { EndInvoke(lastItem); } catch (Exception ex) { (exceptions ??= new List<Exception>(items.Count + 1)).Add(ex); }
                }
            }
        }
        finally { _signalCache.ItemsQueuePool.Recycle(items); }

        if (exceptions is null) { return; }
        if (exceptions.Count == 1) { throw exceptions[0]; };
        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// Returns false when the item was already seen in this batch. A null item is tracked by a flag
    /// instead of the set.
    /// </summary>
    private bool AddKnown(TItem item)
    {
        if (item is null)
        {
            if (_hasNullItem) { return false; }
            _hasNullItem = true;
        }
        else if ((_knownItems ??= _signalCache.ItemsSetPool.GetInstance()).Add(item) is false) { return false; }

        return true;
    }

    /// <summary>
    /// Reads and clears the last item, so Sequence comparisons start fresh after each flush.
    /// </summary>
    private (bool IsKnown, TItem Item) PopLastItem()
    {
        var result = (_hasLastItem, _lastItem);
        _hasLastItem = false;
        _lastItem = default!;
        return result;
    }

    private void SetLastItem(TItem item)
    {
        _hasLastItem = true;
        _lastItem = item;
    }

    private bool TryGetLastItem([MaybeNullWhen(false)] out TItem item)
    {
        if (_hasLastItem is false) { item = default!; return false; }
        item = _lastItem;
        return true;
    }

}
