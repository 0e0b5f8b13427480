/*
 * Runs an eight-argument asynchronous callback synchronously for a signal item. Invoke reads the
 * eight tuple fields into the callback and recycles the tuple into its pool. It then waits on the
 * returned task, so the handler's work, including any failure, completes within Invoke.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, Task> action, ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> item)
    {
        Task result;
        try
        {
            result = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8);
        }
        finally
        {
            // The tuple is recycled in all cases. The call already received the field values, so
            // reuse by the pool cannot disturb it.
            _tupleInstancePool.Recycle(item);
        }
        // A faulted task makes Wait throw an AggregateException.
        result.Wait();
    }
}
