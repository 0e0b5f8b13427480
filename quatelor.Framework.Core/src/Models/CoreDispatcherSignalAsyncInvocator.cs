/*
 * Adapts Task-returning delegates to the synchronous Invoke of the invocator base classes by
 * blocking the calling thread with Wait until the returned task finishes. The one-parameter
 * variant passes its item straight through. The two-, three- and four-item variants unpack a
 * pooled CoreEditableTuple into separate arguments and give the tuple back to its pool before
 * waiting.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <inheritdoc />
internal sealed class CoreDispatcherSignalAsyncInvocator : CoreDispatcherSignalInvocatorBase
{
    private readonly Func<Task> _action;

    internal CoreDispatcherSignalAsyncInvocator([NotNull] Func<Task> action) => _action = action;

    /// <inheritdoc />
    internal override void Invoke() => _action.Invoke()
        .Wait();
}

/// <inheritdoc />
internal sealed class CoreDispatcherSignalAsyncInvocator<TParameter>
    : CoreDispatcherSignalInvocatorBase<TParameter>
{
    private readonly Func<TParameter, Task> _action;

    internal CoreDispatcherSignalAsyncInvocator([NotNull] Func<TParameter, Task> action) => _action = action;

    /// <inheritdoc />
    internal override void Invoke(TParameter item) => _action.Invoke(item)
        .Wait();
}

/// <inheritdoc />
internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2>>
{
    private readonly Func<TItem1, TItem2, Task> _action;
    /// <summary>
    /// Pool the incoming tuple is returned to on every call, so a caller must not read or reuse the
    /// tuple once Invoke has been entered.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(
        [NotNull] Func<TItem1, TItem2, Task> action,
        [NotNull] ICoreInstancePool<CoreEditableTuple<TItem1, TItem2>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    /// <inheritdoc />
    internal override void Invoke(CoreEditableTuple<TItem1, TItem2> item)
    {
        Task task;
        // The items are read as arguments before the action runs, so recycling the tuple in the
        // finally cannot change what the action received, and the recycle happens even if the
        // action throws before returning a task.
        try
        {
            task = _action.Invoke(item.Item1, item.Item2);
        }
        finally
        {
            // The tuple goes back as soon as the task exists, before it completes, so the tuple
            // can be reused while the action is still running.
            _tupleInstancePool.Recycle(item);
        }

        // Blocks until the task finishes; a faulted task surfaces from Wait as an
        // AggregateException, after the tuple is already back in the pool.
        task.Wait();
    }
}

/// <inheritdoc />
internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3>>
{
    private readonly Func<TItem1, TItem2, TItem3, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(
        [NotNull] Func<TItem1, TItem2, TItem3, Task> action,
        [NotNull] ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    /// <inheritdoc />
    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3> item)
    {
        Task task;
        try
        {
            // Same order as the two-item variant: unpack, recycle, then block on the task.
            task = _action.Invoke(item.Item1, item.Item2, item.Item3);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }

        task.Wait();
    }
}

/// <inheritdoc />
internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(
        [NotNull] Func<TItem1, TItem2, TItem3, TItem4, Task> action,
        [NotNull] ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    /// <inheritdoc />
    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4> item)
    {
        Task task;
        try
        {
            // All four items are unpacked before the finally recycles the tuple.
            task = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }

        task.Wait();
    }
}
