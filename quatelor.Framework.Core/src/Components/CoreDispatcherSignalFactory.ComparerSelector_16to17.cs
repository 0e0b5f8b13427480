/*
 * Sets up dispatcher signals whose payload is a CoreEditableTuple of 15 or 16 parameters by
 * choosing how each parameter is compared; the selectors are nested classes of the factory. Each
 * selector passes the owning factory, the delegate that builds the signal and the coalesce mode to
 * its base class. It then takes custom comparers either from a whole-signature callback or from
 * the typed ParameterN methods, which pass them to the base by zero-based slot. When the base asks
 * for an item comparer, CreateItemEqualityComparer joins the per-slot comparers into one tuple
 * comparer through the owner's tuple comparer factory. Parameter count and types are worked out
 * once per closed generic type and handed to the base through overrides.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Comparer selectors for signals with 15 and 16 parameters, built like the smaller ones.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory
{
	/// <summary>
	/// Selector for the 15-parameter form. The last type argument to ComparerSelectorBase is this
	/// class itself, so the base can type its fluent results as this selector. The item type is the
	/// 15-slot CoreEditableTuple, the same tuple type that the createDispatcherSignal delegate's
	/// cache is built over and that the item comparer compares.
	/// </summary>
	private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>
		: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>,
		  ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>
	{
		/// <summary>
		/// Parameter count as reported by GetTypeInformation for the fifteen type arguments. It is
		/// static, so each closed generic form of this class holds its own value, assigned once in
		/// the static constructor and never changed afterwards.
		/// </summary>
		private static readonly int _parameterCount;
		/// <summary>
		/// Parameter types in the order GetTypeInformation returns them. Every instance of the same
		/// closed generic type shares this list, and it is not reassigned after the static
		/// constructor.
		/// </summary>
		private static readonly IReadOnlyList<Type> _parameterTypes;

		/// <summary>
		/// Runs once per closed generic type before first use, so the type inspection is not
		/// repeated for each selector instance. The third element of the returned tuple is
		/// discarded; only the count and the types are kept. If GetTypeInformation throws here, the
		/// runtime reports a TypeInitializationException, and this closed type stays unusable for
		/// the rest of the process.
		/// </summary>
		static ComparerSelector()
		{
			(_parameterCount, _parameterTypes, _) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13), typeof(TParameter14), typeof(TParameter15));
		}

		/// <summary>
		/// Hands the cached static count to the base, so the base gets it without inspecting the
		/// type arguments again.
		/// </summary>
		protected override int ParameterCount => _parameterCount;
		/// <summary>
		/// Hands the cached static type list to the base; the same list object is returned on every
		/// call.
		/// </summary>
		protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

		/// <summary>
		/// Holds no state of its own. The owner, the delegate that builds a signal from a tuple
		/// cache and a coalesce mode, and the coalesce mode itself all go straight to the base
		/// constructor.
		/// </summary>
		internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode)
			: base(owner, createDispatcherSignal, coalesceMode)
		{ }

		/// <summary>
		/// Builds the equality comparer for whole 15-slot tuples from per-slot comparers. Slot i of
		/// parameterComparers is cast to the comparer type of parameter i+1; for example, slot 4
		/// becomes IEqualityComparer&lt;TParameter5&gt;. A null slot stays null and is passed
		/// through as null. A non-null entry of another comparer type throws InvalidCastException,
		/// and an array shorter than 15 throws IndexOutOfRangeException. The three leading
		/// arguments are null on every call from this class.
		/// </summary>
		protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> CreateItemEqualityComparer(object?[] parameterComparers)
			=> Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>(null, null, null,
					(IEqualityComparer<TParameter1>?)parameterComparers[0],
					(IEqualityComparer<TParameter2>?)parameterComparers[1],
					(IEqualityComparer<TParameter3>?)parameterComparers[2],
					(IEqualityComparer<TParameter4>?)parameterComparers[3],
					(IEqualityComparer<TParameter5>?)parameterComparers[4],
					(IEqualityComparer<TParameter6>?)parameterComparers[5],
					(IEqualityComparer<TParameter7>?)parameterComparers[6],
					(IEqualityComparer<TParameter8>?)parameterComparers[7],
					(IEqualityComparer<TParameter9>?)parameterComparers[8],
					(IEqualityComparer<TParameter10>?)parameterComparers[9],
					(IEqualityComparer<TParameter11>?)parameterComparers[10],
					(IEqualityComparer<TParameter12>?)parameterComparers[11],
					(IEqualityComparer<TParameter13>?)parameterComparers[12],
					(IEqualityComparer<TParameter14>?)parameterComparers[13],
					(IEqualityComparer<TParameter15>?)parameterComparers[14]);

		/// <summary>
		/// Hides the base overload only to narrow the return type to this selector's interface, so
		/// chained calls can still reach the typed ParameterN methods. The base does all the work
		/// with the Type-keyed callback.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> UseCustomEqualityComparer(Func<Type, object?> getCustomEqualityComparer)
			=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

		/// <summary>
		/// Narrows the return type for the index-keyed callback in the same way. The base
		/// interprets the int passed to the callback. The typed ParameterN methods below use
		/// zero-based slots.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
			=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

		/// <summary>
		/// Passes the comparer for slot 0, which is the slot CreateItemEqualityComparer reads back
		/// as IEqualityComparer&lt;TParameter1&gt;. Typing the argument here as
		/// IEqualityComparer&lt;TParameter1&gt; matches that cast.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

		/// <summary>
		/// Each ParameterN method maps to slot N-1, so Parameter2 goes to slot 1. If one of these
		/// indices is changed without the matching cast in CreateItemEqualityComparer, a comparer
		/// gets paired with the wrong parameter.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

		/// <summary>
		/// Parameter4 maps to slot 3, which the item comparer reads as
		/// IEqualityComparer&lt;TParameter4&gt;.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

		/// <summary>
		/// Parameter8 maps to slot 7. Like every ParameterN method here, it returns the interface,
		/// so further calls can be chained.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);

		/// <summary>
		/// Parameter12 maps to slot 11, the twelfth entry that CreateItemEqualityComparer casts.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter12RequiresCustomEqualityComparer(IEqualityComparer<TParameter12> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(11, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter13RequiresCustomEqualityComparer(IEqualityComparer<TParameter13> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(12, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter14RequiresCustomEqualityComparer(IEqualityComparer<TParameter14> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(13, customEqualityComparer);

		/// <summary>
		/// Last slot for this arity. Index 14 is also the highest index that
		/// CreateItemEqualityComparer reads from the array in the 15-parameter form.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> Parameter15RequiresCustomEqualityComparer(IEqualityComparer<TParameter15> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(14, customEqualityComparer);
	}
	/// <summary>
	/// Selector for the 16-parameter form, laid out the same way as the 15-parameter selector with
	/// one extra slot. The tuple, the interface and the self type all take sixteen type arguments,
	/// so both classes share one name and are told apart by arity.
	/// </summary>
	private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>
		: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>>,
		  ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>
	{
		/// <summary>
		/// Parameter count for the sixteen type arguments, held separately for each closed generic
		/// form and set only in the static constructor below.
		/// </summary>
		private static readonly int _parameterCount;
		/// <summary>
		/// Parameter type list shared by all instances of this closed generic type; it is read
		/// through the ParameterTypes override.
		/// </summary>
		private static readonly IReadOnlyList<Type> _parameterTypes;

		/// <summary>
		/// Runs once per closed generic type and passes all sixteen types to GetTypeInformation,
		/// discarding the third element of its result. If it throws, this closed type fails to
		/// initialize with a TypeInitializationException.
		/// </summary>
		static ComparerSelector()
		{
			(_parameterCount, _parameterTypes, _) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13), typeof(TParameter14), typeof(TParameter15), typeof(TParameter16));
		}

		/// <summary>
		/// Returns the count cached by the static constructor, so the base never inspects the type
		/// arguments itself.
		/// </summary>
		protected override int ParameterCount => _parameterCount;
		/// <summary>
		/// Returns the cached type list; callers receive the same list object each time.
		/// </summary>
		protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

		/// <summary>
		/// Forwards the owner, the signal-building delegate for a 16-slot tuple cache and the
		/// coalesce mode to the base unchanged.
		/// </summary>
		internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode)
			: base(owner, createDispatcherSignal, coalesceMode)
		{ }

		/// <summary>
		/// Same joining step as in the 15-parameter form, over sixteen slots: slot i is cast to the
		/// comparer of parameter i+1, so slot 15 becomes IEqualityComparer&lt;TParameter16&gt;.
		/// Null slots pass through as null. A wrong-typed entry throws InvalidCastException, and an
		/// array with fewer than 16 entries throws IndexOutOfRangeException.
		/// </summary>
		protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> CreateItemEqualityComparer(object?[] parameterComparers)
			=> Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>(null, null, null,
					(IEqualityComparer<TParameter1>?)parameterComparers[0],
					(IEqualityComparer<TParameter2>?)parameterComparers[1],
					(IEqualityComparer<TParameter3>?)parameterComparers[2],
					(IEqualityComparer<TParameter4>?)parameterComparers[3],
					(IEqualityComparer<TParameter5>?)parameterComparers[4],
					(IEqualityComparer<TParameter6>?)parameterComparers[5],
					(IEqualityComparer<TParameter7>?)parameterComparers[6],
					(IEqualityComparer<TParameter8>?)parameterComparers[7],
					(IEqualityComparer<TParameter9>?)parameterComparers[8],
					(IEqualityComparer<TParameter10>?)parameterComparers[9],
					(IEqualityComparer<TParameter11>?)parameterComparers[10],
					(IEqualityComparer<TParameter12>?)parameterComparers[11],
					(IEqualityComparer<TParameter13>?)parameterComparers[12],
					(IEqualityComparer<TParameter14>?)parameterComparers[13],
					(IEqualityComparer<TParameter15>?)parameterComparers[14],
					(IEqualityComparer<TParameter16>?)parameterComparers[15]);

		/// <summary>
		/// Re-exposes the Type-keyed callback overload with the 16-parameter interface as its
		/// return type, so chaining can continue to the typed methods.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> UseCustomEqualityComparer(Func<Type, object?> getCustomEqualityComparer)
			=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

		/// <summary>
		/// Re-exposes the index-keyed callback overload with the narrower return type; the base
		/// handles the callback itself.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> UseCustomEqualityComparer(Func<int, object?> getCustomEqualityComparer)
			=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

		/// <summary>
		/// Slot 0 again belongs to TParameter1, matching the first cast in this class's
		/// CreateItemEqualityComparer.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

		/// <summary>
		/// Parameter2 maps to slot 1, following the same N-1 rule as the 15-parameter form.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

		/// <summary>
		/// Parameter6 maps to slot 5; the argument type fixes which cast in the item comparer
		/// receives it.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

		/// <summary>
		/// Parameter10 maps to slot 9; like the other typed methods, it accepts only a comparer for
		/// its own parameter type.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter12RequiresCustomEqualityComparer(IEqualityComparer<TParameter12> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(11, customEqualityComparer);

		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter13RequiresCustomEqualityComparer(IEqualityComparer<TParameter13> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(12, customEqualityComparer);

		/// <summary>
		/// Parameter14 maps to slot 13, the fourteenth entry of the array that the item comparer
		/// reads.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter14RequiresCustomEqualityComparer(IEqualityComparer<TParameter14> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(13, customEqualityComparer);

		/// <summary>
		/// Parameter15 maps to slot 14, which in this form is no longer the last slot, unlike in
		/// the 15-parameter selector.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter15RequiresCustomEqualityComparer(IEqualityComparer<TParameter15> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(14, customEqualityComparer);

		/// <summary>
		/// Parameter16 maps to slot 15, the highest index read by this class's
		/// CreateItemEqualityComparer.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> Parameter16RequiresCustomEqualityComparer(IEqualityComparer<TParameter16> customEqualityComparer)
			=> ParameterRequiresCustomEqualityComparer(15, customEqualityComparer);
	}
}
