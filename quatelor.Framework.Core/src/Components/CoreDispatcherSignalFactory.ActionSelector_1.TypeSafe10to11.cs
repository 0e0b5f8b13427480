/*
 * Adds the ten- and eleven-argument TypeSafe overloads to the nested ActionSelector, the fluent
 * step that turns a delegate picked from a TInstance into a source of dispatcher signals. Each
 * overload follows the same path. It checks the selector and takes a pool of argument tuples of
 * matching arity from the owning factory. It then wraps the selector in an InvocatorFactory that
 * builds a synchronous or Task-returning invocator bound to that pool. Finally it hands three
 * delegates to a CoalesceSelector: the owner's signal-cache getter, a builder of a
 * CoreDispatcherSignalFactory, and a builder of a ComparerSelector. Nothing is dispatched here,
 * and the pool and invocator factory are captured by the lambdas and shared by everything one call
 * produces.
 */
using System;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components
{
    /// <summary>
    /// Dispatcher signal factory.
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
    {
        private sealed partial class ActionSelector<TInstance> : ICoreDispatcherSignalFactoryActionSelector<TInstance> where TInstance : class
        {
            /// <summary>
            /// Ten-argument synchronous overload. actionSelector maps an instance to the Action a
            /// signal will call. The result is the coalesce step of the fluent chain, and its
            /// comparer step is typed on the same ten parameters, so the argument types chosen here
            /// flow unchanged through every later step.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> actionSelector)
            {
                // A null selector is rejected before anything is requested from _owner, so no pool
                // or cache lookup happens for an invalid call.
                if (actionSelector == null)
                {
                    throw new ArgumentNullException("actionSelector");
                }

                // The pool is typed on CoreEditableTuple with exactly the handler's ten type
                // arguments; a ten-argument handler gets ten-slot tuples, never a wider or
                // narrower one. It is fetched once here and captured by both the invocator
                // converter and the signal builder below, so the invocators and signals that come
                // from this call share one pool object.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();
                // InvocatorFactory is built from the caller's selector and a converter that turns
                // a selected Action into a CoreDispatcherSignalInvocator tied to
                // tupleInstancePool. Its CreateInvocator is only called from the per-instance
                // signal builder in the return statement, so each signal built gets whatever
                // CreateInvocator returns for its own instance.
                InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>(actionSelector, (Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> action) => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(action, tupleInstancePool));
                // GetSignalCache is passed as a method group, not called, so the cache is only
                // fetched when CoalesceSelector invokes it. The second lambda takes a cache and a
                // nullable coalesce mode and returns a CoreDispatcherSignalFactory. That factory's
                // per-instance builder combines a relay from _dispatcherRelayFactory for the
                // instance with the owner's lock factory, the cache, the pool, the instance's
                // invocator and the mode. The third lambda pairs that builder with a non-nullable
                // mode in a ComparerSelector, so the comparer path always carries a concrete mode.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, (CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> signalCache, eCoreDispatcherCoalesceMode? coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>((TInstance instance) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)), (Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Task-returning counterpart of the ten-argument overload, with the same wiring except
            /// the invocator type. Its return type is identical to the synchronous overload's, so
            /// only the delegate type of actionSelector, an Action or a Func returning Task,
            /// decides which overload the compiler picks.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(Func<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, Task>> actionSelector)
            {
                // Same guard as the synchronous overload, and it also runs before any lookup on
                // _owner.
                if (actionSelector == null)
                {
                    throw new ArgumentNullException("actionSelector");
                }

                // The pool is requested with the same type arguments as in the synchronous
                // ten-argument overload. Any per-type sharing that _owner does therefore covers
                // signals of both kinds that use these ten parameter types.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();
                // Only the invocator differs from the synchronous path. The converter wraps the
                // Task-returning Func in a CoreDispatcherSignalAsyncInvocator, which is still
                // bound to the captured pool.
                InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> invocatorFactory = new InvocatorFactory<TInstance, Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, Task>, CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>(actionSelector, (Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, Task> action) => new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(action, tupleInstancePool));
                // This is the same CoalesceSelector wiring as the synchronous overload, and the
                // constructed signal is the same CoreDispatcherSignal type with ten arguments. The
                // only difference is the invocator passed in, so code holding the resulting
                // ICoreDispatcherSignal cannot tell from its type whether the handler is
                // synchronous or asynchronous.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, (CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> signalCache, eCoreDispatcherCoalesceMode? coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>((TInstance instance) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)), (Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Eleven-argument synchronous overload. It follows the ten-argument one step for step,
            /// with TParameter11 added to every tuple, signal, invocator and selector type, so the
            /// comparer step it leads to is typed on eleven parameters.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(Func<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> actionSelector)
            {
                // The null check again comes before any pool or cache request, for the same reason
                // as in the ten-argument overloads.
                if (actionSelector == null)
                {
                    throw new ArgumentNullException("actionSelector");
                }

                // The tuple type here has eleven type arguments. It is therefore a different
                // generic instantiation from the ten-argument overloads' tuple, and the pool is
                // requested separately from theirs.
                ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();
                // The converter wraps the selected eleven-argument Action in a synchronous
                // CoreDispatcherSignalInvocator bound to the captured eleven-slot pool. Each
                // signal built later gets its invocator from CreateInvocator for its own instance.
                InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> invocatorFactory = new InvocatorFactory<TInstance, Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>(actionSelector, (Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> action) => new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(action, tupleInstancePool));
                // The wiring matches the ten-argument overloads at eleven arguments. The deferred
                // cache getter, the nullable-mode factory builder and the non-nullable-mode
                // ComparerSelector builder all close over this call's pool, invocator factory,
                // _dispatcherRelayFactory and the owner's lock factory.
                return new CoalesceSelector<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>>(_owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, (CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> signalCache, eCoreDispatcherCoalesceMode? coalesceMode) => new CoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>((TInstance instance) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_dispatcherRelayFactory.CreateRelay(instance), _owner._lockFactory, signalCache, tupleInstancePool, invocatorFactory.CreateInvocator(instance), coalesceMode)), (Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) => new ComparerSelector<ICoreDispatcherSignalFactory<TInstance, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_owner, createDispatcherSignal, coalesceMode));
            }
        }
    }
}
