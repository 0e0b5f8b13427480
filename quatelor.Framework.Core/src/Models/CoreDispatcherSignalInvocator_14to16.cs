/*
 * Delivers a signal's arguments to its target delegate for 14, 15 and 16 parameters by unpacking a
 * pooled CoreEditableTuple into positional arguments. The synchronous invocators call an Action.
 * The async ones call a Task-returning Func and then block on its task. Each class holds only a
 * delegate and a tuple pool, both set once in the constructor. Invoke takes ownership of the tuple
 * it receives and hands it back to that pool in a finally block, so after Invoke returns or throws
 * the caller must not rely on the tuple's contents.
 */
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Invocators for signals with 14 to 16 parameters, built like the smaller ones.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>>
{
    /// <summary>
    /// The target, called with Item1 through Item14 in order.
    /// </summary>
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> _action;
    /// <summary>
    /// Receives every tuple passed to Invoke once the target has run. If this is the pool the
    /// signal draws its tuples from, the same tuple instances are reused call after call.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> _tupleInstancePool;

    /// <summary>
    /// Stores both references as given. The shared type parameters make the delegate's parameters
    /// and the tuple's items match one to one at compile time.
    /// </summary>
    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    /// <summary>
    /// Whatever the target does, the tuple goes back to the pool before Invoke returns or rethrows.
    /// </summary>
    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> item)
    {
        try
        {
            // All fourteen fields are read into arguments before the target starts, so the target
            // keeps these values even though the tuple is recycled straight afterwards.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13, item.Item14);
        }
        finally
        {
            // Runs even when the target throws, so a failing handler does not keep the tuple out
            // of the pool; the handler's exception still reaches the caller afterwards. The
            // Boolean that Recycle returns is ignored, so a tuple the pool turns away is simply
            // not reused.
            _tupleInstancePool.Recycle(item);
        }
    }
}

/// <summary>
/// The fifteen-parameter synchronous form follows the same flow as the fourteen-parameter class,
/// with Item15 added.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> _tupleInstancePool;

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> item)
    {
        try
        {
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13, item.Item14, item.Item15);
        }
        finally
        {
            // If Recycle itself throws, for example from a pool's cleanup callback, that exception
            // replaces any exception the target threw.
            _tupleInstancePool.Recycle(item);
        }
    }
}

/// <summary>
/// In the async fifteen-parameter form, the target returns a Task, and Invoke still finishes
/// synchronously by waiting on it. The thread running Invoke is therefore held until the task
/// completes.
/// </summary>
internal sealed class CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>
{
    private readonly Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> _tupleInstancePool;

    /// <summary>
    /// The only difference from the synchronous fifteen-parameter constructor is the Func returning
    /// Task in place of an Action.
    /// </summary>
    internal CoreDispatcherSignalAsyncInvocator(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, Task> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> item)
    {
        // Declared outside the try so the task can be waited on after the finally. If the call
        // throws, the method leaves before result is read.
        Task result;
        try
        {
            // Only the part of the target that runs before it first yields happens inside the try.
            // Any later work runs after the tuple has been recycled, but it uses the arguments it
            // was given, not the tuple.
            result = _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13, item.Item14, item.Item15);
        }
        finally
        {
            // The tuple is recycled before the wait, so it is back in the pool while the task may
            // still be running. Refilling it for another call does not change the arguments this
            // call already holds.
            _tupleInstancePool.Recycle(item);
        }
        // Blocks until the task completes. A faulted or cancelled task surfaces from Wait as an
        // AggregateException, after the tuple has already been recycled. If the target threw
        // before returning a task, this line is never reached.
        result.Wait();
    }
}

/// <summary>
/// The sixteen-parameter synchronous form is the widest in this file; Item16 is the last field
/// passed.
/// </summary>
internal sealed class CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>>
{
    private readonly Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> _tupleInstancePool;

    internal CoreDispatcherSignalInvocator(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> item)
    {
        try
        {
            // Sixteen fields are read in order, so Item16 goes to the target's last parameter.
            _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13, item.Item14, item.Item15, item.Item16);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }
    }
}

/// <summary>
/// The sixteen-parameter async form recycles before waiting, like the fifteen-parameter one.
/// </summary>
internal sealed class CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> : CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>>
{
    private readonly Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16, Task> _action;
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> _tupleInstancePool;

    internal CoreDispatcherSignalAsyncInvocator(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16, Task> action, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> tupleInstancePool)
    {
        _action = action;
        _tupleInstancePool = tupleInstancePool;
    }

    internal override void Invoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> item)
    {
        Task result;
        try
        {
            result = _action(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5, item.Item6, item.Item7, item.Item8, item.Item9, item.Item10, item.Item11, item.Item12, item.Item13, item.Item14, item.Item15, item.Item16);
        }
        finally
        {
            _tupleInstancePool.Recycle(item);
        }
        // The caller of Invoke resumes only when the task has completed, not when the target first
        // yields.
        result.Wait();
    }
}
