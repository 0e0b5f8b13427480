/*
 * Runs a ten-argument asynchronous callback synchronously for a signal item. Invoke unpacks the
 * pooled tuple into the callback's arguments and returns the tuple to its pool. It then blocks
 * until the callback's task completes, so Invoke returns only when the work is done, and a failure
 * of the task is raised from Invoke.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, Task> action, ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10> item)
    {
        Task result;
        try
        {
            result = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10);
        }
        finally
        {
            // This runs even if the callback throws before returning a task. The arguments were
            // already read from the tuple, so reusing it cannot change this call.
            _tupleInstancePool.Recycle(item);
        }
        result.Wait();
    }
}
