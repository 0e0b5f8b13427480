/*
 * Runs a five-argument asynchronous callback synchronously for a signal item. Invoke unpacks the
 * pooled tuple into the callback's arguments, returns the tuple to its pool, and blocks until the
 * returned task completes.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4, TItem5>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, TItem5, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TItem1, TItem2, TItem3, TItem4, TItem5, Task> action, ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5> item)
    {
        Task result;
        try
        {
            result = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5);
        }
        finally
        {
            // This recycles the tuple even on a synchronous throw. The arguments were already
            // read, so the pool may reuse it right away.
            _tupleInstancePool.Recycle(item);
        }
        result.Wait();
    }
}
