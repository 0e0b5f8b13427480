/*
 * Runs a thirteen-argument asynchronous callback synchronously for a signal item. Invoke reads the
 * thirteen tuple fields into the callback's arguments and hands the tuple back to its pool. It
 * then waits for the task the callback returned, so each item's asynchronous work completes inside
 * this call, and any failure is rethrown here.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalAsyncInvocator<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>
    : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>>
{
    private readonly Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, Task> _action;
    /// <summary>
    /// The pool the tuple is returned to after every invocation, shared with whatever code rents
    /// the tuples.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13, Task> action, ICoreInstancePool<CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11, TItem12, TItem13> item)
    {
        Task result;
        try
        {
            result = _action.Invoke(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13);
        }
        finally
        {
            // The tuple is recycled in every case, including a synchronous throw. The call already
            // holds copies of the field values, so the pool may hand the tuple out again at once.
            _tupleInstancePool.Recycle(item);
        }
        // Waiting here rather than earlier lets the tuple be returned before the possibly long
        // wait.
        result.Wait();
    }
}
