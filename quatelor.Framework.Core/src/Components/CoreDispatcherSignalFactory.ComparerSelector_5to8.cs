/*
 * Lets callers pick per-parameter equality comparers when building dispatcher signals whose items
 * are CoreEditableTuple values of four to seven parameters. Each nested selector derives from
 * ComparerSelectorBase and passes itself as the last type argument. A static constructor computes
 * the parameter count and types once per closed generic type and exposes them through the
 * ParameterCount and ParameterTypes overrides. Each ParameterNRequiresCustomEqualityComparer
 * method records a comparer at zero-based position N−1. CreateItemEqualityComparer reads each
 * position back, casts it to that parameter's comparer type and passes the set to the owner's
 * tuple comparer factory, which builds one comparer for the whole tuple.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using quatelor.Framework.Models;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;


namespace quatelor.Framework.Components;


/// <summary>
/// The <see cref="CoreDispatcherSignalFactory"/> class creates common interlocked dispatcher signals.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator {
	private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> {
		/// <summary>
		/// Passes zero-based index 1 for the second parameter, because every ParameterN method uses
		/// position N−1. That index must match the tuple slot read for TParameter2 when the item
		/// comparer is built; otherwise the comparer would be applied to the wrong element.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer); }

		/// <summary>
		/// The third parameter maps to index 2, following the same N−1 rule.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer); }

		/// <summary>
		/// The fourth parameter maps to index 3, the last slot of a four-value tuple.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer); }
	}


	/// <summary>
	/// Five-parameter selector whose items are five-value CoreEditableTuple instances. Passing its
	/// own type to the base lets the base's fluent methods work with this exact class.
	/// </summary>
	private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> {
		/// <summary>
		/// This field is static, so each closed form of the class has its own copy. For example,
		/// one form with int and string parameters and another with long and string parameters do
		/// not share it. The static constructor sets it once, and the attribute hides it from
		/// debugger variable windows.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int _parameterCount;

		/// <summary>
		/// Holds the five parameter types in the order GetTypeInformation returns them. It is read
		/// through ParameterTypes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly IReadOnlyList<Type> _parameterTypes;

		/// <summary>
		/// The runtime runs a static constructor once per closed type before first use, so
		/// GetTypeInformation is called once per combination of parameter types, not once per
		/// instance. The third element of its result is discarded. If the call throws, the type
		/// fails with TypeInitializationException on every later use.
		/// </summary>
		static ComparerSelector() {
			( _parameterCount,
			  _parameterTypes,
			 _ ) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1),
															   typeof(TParameter2),
															   typeof(TParameter3),
															   typeof(TParameter4),
															   typeof(TParameter5)); }

		/// <summary>
		/// Only forwards the owner, the signal-creation delegate and the coalesce mode to the base.
		/// The delegate receives a cache keyed by the five-value tuple, together with the coalesce
		/// mode.
		/// </summary>
		internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) : base(owner, createDispatcherSignal, coalesceMode) { }

		/// <summary>
		/// Returns the static value, so every instance of the same closed type reports the same
		/// count and types without storing them per instance.
		/// </summary>
		protected override int ParameterCount => _parameterCount;
		protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

		/// <summary>
		/// Turns the untyped, positional comparer array into a single comparer for the five-value
		/// tuple. A null entry stays null through its cast. An entry of a different comparer type
		/// throws InvalidCastException, and an array with fewer than five entries throws
		/// IndexOutOfRangeException. The three leading arguments are always passed as null.
		/// </summary>
		protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>> CreateItemEqualityComparer(object[] parameterComparers) {
			return Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(null,
																																																												  null,
																																																												  null,
																																																												 (IEqualityComparer<TParameter1>?)parameterComparers[0],
																																																												 (IEqualityComparer<TParameter2>?)parameterComparers[1],
																																																												 (IEqualityComparer<TParameter3>?)parameterComparers[2],
																																																												 (IEqualityComparer<TParameter4>?)parameterComparers[3],
																																																												 (IEqualityComparer<TParameter5>?)parameterComparers[4]); }

		/// <summary>
		/// Hides the base method of the same signature so that the result is typed as the
		/// five-parameter interface. This keeps the ParameterN methods available when calls are
		/// chained. This overload takes a delegate keyed by Type.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Same forwarding for the overload whose delegate takes an int. It returns the base result
		/// under the five-parameter interface.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Index 0 is the slot that CreateItemEqualityComparer casts to
		/// IEqualityComparer&lt;TParameter1&gt;.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter1>(0, customEqualityComparer); }

		/// <summary>
		/// Index 1 matches the cast of parameterComparers[1] to
		/// IEqualityComparer&lt;TParameter2&gt;.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer); }

		/// <summary>
		/// Index 2 matches the cast to IEqualityComparer&lt;TParameter3&gt;.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer); }

		/// <summary>
		/// Index 3 matches the cast to IEqualityComparer&lt;TParameter4&gt;.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer); }

		/// <summary>
		/// Index 4 is the highest position CreateItemEqualityComparer reads for five parameters.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter5>(4, customEqualityComparer); }
	}


	/// <summary>
	/// Six-parameter selector built like the five-parameter one, with a six-value tuple as the item
	/// type and valid comparer positions 0 through 5.
	/// </summary>
	private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> {
		/// <summary>
		/// Set once per closed six-parameter type by the static constructor and hidden from the
		/// debugger.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int _parameterCount;

		/// <summary>
		/// Holds the six parameter types in order, shared by all instances of the same closed type.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly IReadOnlyList<Type> _parameterTypes;

		/// <summary>
		/// Runs once per closed type and passes the six parameter types in declaration order. The
		/// third element of the result is dropped.
		/// </summary>
		static ComparerSelector() {
			( _parameterCount,
			  _parameterTypes,
			 _ ) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1),
															   typeof(TParameter2),
															   typeof(TParameter3),
															   typeof(TParameter4),
															   typeof(TParameter5),
															   typeof(TParameter6)); }

		/// <summary>
		/// Forwards to the base. The creation delegate's cache is keyed by the six-value tuple.
		/// </summary>
		internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) : base(owner, createDispatcherSignal, coalesceMode) { }

		/// <summary>
		/// Returns the static values, so instances of the same closed type always agree on the
		/// count and types.
		/// </summary>
		protected override int ParameterCount => _parameterCount;
		protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

		/// <summary>
		/// Reads positions 0 through 5 and casts each to its parameter's comparer type. A null
		/// entry stays null, a mismatched comparer type throws InvalidCastException, and fewer than
		/// six entries throw IndexOutOfRangeException. The three leading factory arguments are
		/// passed as null.
		/// </summary>
		protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>> CreateItemEqualityComparer(object[] parameterComparers) {
			return Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(null,
																																																														  null,
																																																														  null,
																																																														 (IEqualityComparer<TParameter1>?)parameterComparers[0],
																																																														 (IEqualityComparer<TParameter2>?)parameterComparers[1],
																																																														 (IEqualityComparer<TParameter3>?)parameterComparers[2],
																																																														 (IEqualityComparer<TParameter4>?)parameterComparers[3],
																																																														 (IEqualityComparer<TParameter5>?)parameterComparers[4],
																																																														 (IEqualityComparer<TParameter6>?)parameterComparers[5]); }

		/// <summary>
		/// Re-types the base result as the six-parameter interface for the Type-keyed overload, so
		/// chained calls can still reach Parameter6RequiresCustomEqualityComparer.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Same re-typing for the int-keyed overload.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Parameter 1 maps to index 0.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter1>(0, customEqualityComparer); }

		/// <summary>
		/// Parameter 2 maps to index 1.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer); }

		/// <summary>
		/// Parameter 3 maps to index 2.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer); }

		/// <summary>
		/// Parameter 4 maps to index 3.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer); }

		/// <summary>
		/// Parameter 5 maps to index 4.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter5>(4, customEqualityComparer); }

		/// <summary>
		/// Index 5 is the last position CreateItemEqualityComparer reads for six parameters.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter6>(5, customEqualityComparer); }
	}


	private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> {
		/// <summary>
		/// Set once per closed seven-parameter type by the static constructor and hidden from the
		/// debugger.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly int _parameterCount;

		/// <summary>
		/// Holds the seven parameter types in declaration order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly IReadOnlyList<Type> _parameterTypes;

		/// <summary>
		/// Runs once per closed type, before first use, with all seven parameter types. The third
		/// element of the result is discarded.
		/// </summary>
		static ComparerSelector() {
			( _parameterCount,
			  _parameterTypes,
			 _ ) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1),
															   typeof(TParameter2),
															   typeof(TParameter3),
															   typeof(TParameter4),
															   typeof(TParameter5),
															   typeof(TParameter6),
															   typeof(TParameter7)); }

		/// <summary>
		/// Forwards to the base. The cache handed to the creation delegate is keyed by the
		/// seven-value tuple.
		/// </summary>
		internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode) : base(owner, createDispatcherSignal, coalesceMode) { }

		/// <summary>
		/// Returns the static values computed by the static constructor.
		/// </summary>
		protected override int ParameterCount => _parameterCount;
		protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

		/// <summary>
		/// Reads positions 0 through 6 and casts each to its parameter's comparer type. A null
		/// entry stays null, a mismatched entry throws InvalidCastException, and an array shorter
		/// than seven throws IndexOutOfRangeException.
		/// </summary>
		protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> CreateItemEqualityComparer(object[] parameterComparers) {
			return Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(null,
																																																																		       null,
																																																																		       null,
																																																																		      (IEqualityComparer<TParameter1>?)parameterComparers[0],
																																																																		      (IEqualityComparer<TParameter2>?)parameterComparers[1],
																																																																		      (IEqualityComparer<TParameter3>?)parameterComparers[2],
																																																																		      (IEqualityComparer<TParameter4>?)parameterComparers[3],
																																																																		      (IEqualityComparer<TParameter5>?)parameterComparers[4],
																																																																		      (IEqualityComparer<TParameter6>?)parameterComparers[5],
																																																																		      (IEqualityComparer<TParameter7>?)parameterComparers[6]); }

		/// <summary>
		/// Re-types the base result of the Type-keyed overload as the seven-parameter interface so
		/// that chained calls keep their ParameterN methods.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Same re-typing for the overload whose delegate takes an int.
		/// </summary>
		public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer) {
			return base.UseCustomEqualityComparer(getCustomEqualityComparer); }

		/// <summary>
		/// Index 0 is the slot cast to IEqualityComparer&lt;TParameter1&gt; when the seven-value
		/// item comparer is built.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter1>(0, customEqualityComparer); }

		/// <summary>
		/// Index 1 is the slot cast to IEqualityComparer&lt;TParameter2&gt;. As with the other
		/// methods, changing it would attach the comparer to a different tuple element.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer) {
			return ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer); }
	}
}
