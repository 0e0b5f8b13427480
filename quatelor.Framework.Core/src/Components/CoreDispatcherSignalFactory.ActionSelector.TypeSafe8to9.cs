/*
 * Turns a user handler taking eight or nine values, either synchronous or Task-returning, into the
 * first step of a fluent builder for dispatcher signals. Each overload rejects a null handler,
 * asks the owning factory for a tuple instance pool matching the handler's parameter types, and
 * wraps the handler together with that pool in an invocator. It then builds two delegates: one
 * constructs a CoreDispatcherSignal from a signal cache and a coalesce mode, and one constructs
 * the ComparerSelector step from such a delegate and a mode. These two delegates, plus a deferred
 * call for the signal cache, go into the CoalesceSelector that the overload returns. All four
 * overloads share the nested selector's _owner and _dispatcher, and through the owner its
 * _lockFactory.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Components;

/// <summary>
/// Implements the creation and configuration of what are essentially value-only single use events dispatched on a Dispatcher.
/// Offers a developer friendly way to raise the same Signal from many threads and accumulate over time the data payload passed
/// into each raising. All Signals in these values are then passed to the Signal Receiver at the next dispatcher tick or reted
/// to the pool (if they were not handled for a time out period)
/// </summary>
public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
	#region Nested Classes 
	private sealed partial class ActionSelector : ICoreDispatcherSignalFactoryActionSelector
	{
		/// <summary>
		/// Builds only a builder: no signal exists until the caller goes on through the coalesce
		/// and comparer steps. The generic arguments fix a single closed type, CoreEditableTuple of
		/// these eight types, so the pool, cache, invocator and signal created from this call all
		/// agree on it.
		/// </summary>
		public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> action)
		{
			// Checked before anything is requested from the owner, so a null handler builds no
			// invocator and no delegates.
			if (action is null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			// Fetched once per TypeSafe call. The same reference goes to the invocator and,
			// through the closure two lines down, to every signal the returned builder later
			// creates.
			var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>();
			// In this method the handler is handed only to this invocator, and the invocator is
			// created once, so every signal built from this call shares it.
			var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(action, tupleInstancePool);

			// The mode is nullable here, unlike in the delegate that ComparerSelector receives, so
			// this form can also build a signal with no mode. CoalesceSelector decides when null
			// is passed. _dispatcher and _owner._lockFactory are reached through this when the
			// lambda runs, not copied now, so a signal sees whatever values those fields hold at
			// creation time.
			Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> createDispatcherSignal = (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode);

			// Inside this lambda, createDispatcherSignal is the lambda's own parameter, whose mode
			// is non-nullable, not the local above. CoalesceSelector supplies both that delegate
			// and the chosen mode when it moves to the comparer step, and the ComparerSelector
			// also gets _owner.
			Func<Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> createCoalesceSelector = (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode);

			// The cache lambda does not run here. CoalesceSelector decides when to call
			// GetSignalCache, so no cache for this tuple type is requested merely by calling
			// TypeSafe. The signal delegate is passed as well, presumably so that a signal can be
			// built without choosing a coalesce mode.
			return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>>(() => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(), createDispatcherSignal, createCoalesceSelector);
		}

		/// <summary>
		/// Task-returning counterpart of the overload above. Its wiring is identical except for the
		/// invocator type, so a change to one overload's flow has to be mirrored in the other to
		/// keep the two paths behaving alike.
		/// </summary>
		public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, Task> action)
		{
			// Same guard as in the synchronous overload: it fails before the owner is touched.
			if (action is null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			// Same closed tuple type as in the synchronous eight-value overload, so both overloads
			// draw on the pool that GetTupleInstancePool gives for that type.
			var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>();
			// This is the only line that differs from the synchronous overload. The handler
			// returns a Task, and the invocator built from it is shared by every signal from this
			// builder, exactly as in the synchronous case.
			var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(action, tupleInstancePool);

			// Constructs the same CoreDispatcherSignal type as the synchronous overload. Only the
			// invocator captured here tells the two apart.
			Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> createDispatcherSignal = (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode);
			// Its parameter again shadows the local delegate by name. The ComparerSelector it
			// builds does not differ from the one built in the synchronous overload.
			Func<Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> createCoalesceSelector = (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode);

			// Returns a builder of the same shape as in the synchronous overload. Callers
			// therefore take the same coalesce and comparer steps whichever handler kind they
			// pass.
			return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>>(() => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>(), createDispatcherSignal, createCoalesceSelector);
		}

		/// <summary>
		/// Nine-value version of the synchronous path. Every type argument, including the tuple
		/// type, grows to nine, and the control flow is unchanged.
		/// </summary>
		public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(Action<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> action)
		{
			// Rejects a null handler before any pool or cache is requested.
			if (action is null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			// The pool is for the nine-value tuple, a different closed type from the eight-value
			// one, so it does not mix with the eight-value pool.
			var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>();
			// One invocator per call, held by every signal the returned builder creates.
			var invocator = new CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(action, tupleInstancePool);

			// Nullable mode, and dispatcher and lock factory read through this when a signal is
			// made, as in the eight-value overloads.
			Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> createDispatcherSignal = (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode);

			// Receives a signal delegate with a non-nullable mode from CoalesceSelector, not the
			// local above.
			Func<Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> createCoalesceSelector = (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner, createDispatcherSignal, coalesceMode);

			// Deferred cache request, and the same three arguments in the same order as the other
			// overloads.
			return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>>(() => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(), createDispatcherSignal, createCoalesceSelector);
		}

		/// <summary>
		/// Task-returning nine-value overload. It pairs with the one above in the same way that the
		/// two eight-value overloads pair.
		/// </summary>
		public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> TypeSafe<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, Task> action)
		{
			// Same early null check, leaving the owner untouched for a null handler.
			if (action is null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			var tupleInstancePool = _owner.GetTupleInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>();
			// The async invocator is again the only difference from the synchronous nine-value
			// path.
			var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(action, tupleInstancePool);

			// Same signal construction as the synchronous nine-value overload, apart from the
			// captured invocator.
			Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode?, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> createDispatcherSignal = (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode);
			// Builds the comparer step from the mode and signal delegate that CoalesceSelector
			// passes in.
			Func<Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> createCoalesceSelector = (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner, createDispatcherSignal, coalesceMode);

			// The builder handed back is of the same type as in the synchronous nine-value
			// overload.
			return new CoalesceSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>>(() => _owner.GetSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>(), createDispatcherSignal, createCoalesceSelector);
		}
	}
	#endregion 
}
