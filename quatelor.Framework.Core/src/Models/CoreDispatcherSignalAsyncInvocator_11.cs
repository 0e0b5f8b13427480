/*
 * Runs an eleven-argument asynchronous callback synchronously for a signal item. Invoke passes the
 * tuple's fields as arguments and recycles the tuple into the pool given at construction. It then
 * waits on the returned task, so a handler's asynchronous work finishes before the next item is
 * processed.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, Task> action, ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> item)
    {
        Task result;
        try
        {
            result = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11);
        }
        finally
        {
            // The tuple goes back to the pool whether or not the callback threw. Its fields were
            // already evaluated as arguments, so the pool may reuse it while the task is still
            // running.
            _tupleInstancePool.Recycle(item);
        }
        // A faulted or cancelled task makes Wait throw an AggregateException out of Invoke.
        result.Wait();
    }
}
