/*
 * Adds the ten- and eleven-parameter TypeSafe overloads to the nested ActionSelector of
 * CoreDispatcherSignalFactory, each taking either a synchronous Action or a Task-returning Func.
 * Each overload rejects a null delegate, asks the owning factory for a tuple pool keyed by a
 * CoreEditableTuple of the parameter types, and wraps the delegate in a synchronous or
 * asynchronous invocator that holds that pool. It then returns a CoalesceSelector, the first step
 * of a fluent chain, built from three parts: the owner's signal-cache getter, a lambda that builds
 * the final CoreDispatcherSignal, and a lambda that builds the ComparerSelector. No signal is
 * created and nothing is dispatched here; that waits until the selector calls those lambdas.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Provides a factory for creating instances of ICoreDispatcherSignal with customizable signal configurations and
///     dispatchers.
///     Manages instance pooling, signal caching, and coalescing for efficient signal processing.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory
    : ICoreDispatcherSignalFactory
      , ICoreDispatcherSignalFactoryInitiator
{
    #region Nested

    private sealed partial class ActionSelector
        : ICoreDispatcherSignalFactoryActionSelector
    {
        #region Interface

        /// <summary>
        /// Ten-parameter synchronous overload. The returned selector's type arguments fix the
        /// signal type it will produce, so callers get an ICoreDispatcherSignal whose Dispatch-side
        /// arguments match the action's ten parameters at compile time.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(
            Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> action)
        {
            // The check runs before anything is fetched from the owner, so a null delegate never
            // touches the pool or cache lookups. The parameter name is passed as a literal string,
            // so renaming the parameter will not update the exception's ParamName.
            if (action == null)
                throw new ArgumentNullException("action");

            // The pool is keyed by the full ten-type CoreEditableTuple, so it matches what the
            // invocator and the signal below expect. The same instance is passed to both, and they
            // must agree on it for tuples taken from the pool to go back to it.
            var tupleInstancePool = _owner
                .GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();

            // The invocator holds the user action together with the pool. It is created once per
            // TypeSafe call, and the signal-building lambda below captures it, so every signal
            // made from this selector reuses this one invocator.
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(action
                , tupleInstancePool);

            // GetSignalCache is passed as a method group, not called, so the cache is not fetched
            // here; CoalesceSelector decides when to call it. The first lambda builds the signal
            // from the cache and coalesce mode it is handed, plus the captured dispatcher, the
            // owner's lock factory, the pool and the invocator. The second lambda passes the
            // owner, a signal-creating delegate and the coalesce mode to a ComparerSelector, which
            // is the next fluent step.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>
                , (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode)
                , (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <summary>
        /// Ten-parameter asynchronous overload. It follows the same steps as the Action version and
        /// differs only in that it wraps the Task-returning Func in
        /// CoreDispatcherSignalAsyncInvocator; the selector and signal types it returns are the
        /// same.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(
            Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, Task> action)
        {
            // Same null check as the synchronous overload: the exception is thrown before any pool
            // or cache work on the owner.
            if (action == null)
                throw new ArgumentNullException("action");

            // The key is the same ten-type tuple as in the Action overload, so the sync and async
            // overloads with matching type arguments ask the owner for a pool under one key.
            var tupleInstancePool = _owner
                .GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();

            // This is the only line that differs from the synchronous path. The async invocator
            // takes the Func and the same pool, so the signal built below uses the same
            // constructor whether the action is synchronous or not.
            var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(action
                , tupleInstancePool);

            // The construction is identical to the synchronous ten-parameter overload. The lambdas
            // capture this call's pool and async invocator, so signals created from this selector
            // reuse them.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>
                , (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode)
                , (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <summary>
        /// Eleven-parameter synchronous overload. Every generic argument list carries TParameter11,
        /// and a change to the ten-parameter overloads needs the same change here to keep the
        /// arities in step.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(
            Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> action)
        {
            // Rejects a null action before the owner is asked for a pool.
            if (action == null)
                throw new ArgumentNullException("action");

            // The pool key is the eleven-type CoreEditableTuple. This is a different closed
            // generic type from the ten-type tuple, so it does not share a key with the
            // ten-parameter overloads.
            var tupleInstancePool = _owner
                .GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();

            // The synchronous invocator is built from the action and the pool fetched just above.
            // Both are captured by the lambda below and shared by every signal this selector
            // creates.
            var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(action
                , tupleInstancePool);

            // The signal cache getter is again passed as a delegate keyed by the eleven-type
            // tuple. The first lambda builds an eleven-parameter CoreDispatcherSignal with the
            // captured dispatcher, lock factory, pool and invocator. The second lambda produces
            // the matching eleven-parameter ComparerSelector.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
                , (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode)
                , (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_owner, createDispatcherSignal, coalesceMode));
        }

        /// <summary>
        /// Eleven-parameter asynchronous overload, taking a Func that returns a Task. It mirrors
        /// the synchronous eleven-parameter overload except for the invocator type.
        /// </summary>
        public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(
            Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, Task> action)
        {
            // Null delegates fail here, with the same literal parameter name as the other
            // overloads.
            if (action == null)
                throw new ArgumentNullException("action");

            // The pool key is the same eleven-type tuple as in the synchronous eleven-parameter
            // overload.
            var tupleInstancePool = _owner
                .GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();

            // The Task-returning Func and the pool go into the async invocator. The signal
            // constructor below accepts it in the same position as the synchronous one.
            var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(action
                , tupleInstancePool);

            // Builds the same CoalesceSelector shape as the other three overloads. Only this
            // call's pool and async invocator differ, and the lambdas capture them for every
            // signal this selector later creates.
            return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
                , (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode)
                , (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_owner, createDispatcherSignal, coalesceMode));
        }

        #endregion
    }
    
    #endregion
}
