/*
 * Builds the fluent selectors that let a caller attach equality comparers to single parameters of
 * a dispatcher signal whose arguments travel together as one CoreEditableTuple of seven, eight or
 * nine values. Each nested ComparerSelector passes itself as the last type argument of
 * ComparerSelectorBase. Its fluent methods forward to base helpers, naming a parameter by its
 * zero-based position, and return the selector typed as the matching interface so calls can be
 * chained. The eight- and nine-parameter selectors compute their parameter count and type list
 * once in a static constructor and expose them through the ParameterCount and ParameterTypes
 * overrides. CreateItemEqualityComparer casts an array of per-parameter comparers, element 0 to
 * TParameter1 and onward, and hands them with three default leading arguments to the owning
 * factory's tuple comparer factory, producing one comparer for the whole tuple.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Facility for creating dispatcher signals.
	/// </summary>
	public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
	{
		#region Tuples

		#region Dual tuple

		/// <summary>
		/// Fluent comparer selector for dual parameters.
		/// </summary>
		private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> :
			ComparerSelectorBase<TDispatcherSignal, Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>
		{
			#region ICoreDispatcherSignalFactoryComparerSelectorBase

			/// <summary>
			/// Positions given to ParameterRequiresCustomEqualityComparer are zero-based, so
			/// ParameterN always passes N - 1; here the third parameter uses index 2. The
			/// IEqualityComparer&lt;TParameter3&gt; argument type makes the compiler reject a
			/// comparer meant for any other slot.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer);

			/// <summary>
			/// Fourth parameter, so index 3; the comparer is bound to TParameter4 at compile time,
			/// and the result is this selector returned as the interface for further chaining.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer);

			/// <summary>
			/// Fifth parameter, index 4, following the same N - 1 rule as the other ParameterN
			/// methods.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter5>(4, customEqualityComparer);

			/// <summary>
			/// Sixth parameter, index 5; a mismatch between this number and the type argument would
			/// store the comparer in the wrong slot without any compile error.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter6>(5, customEqualityComparer);

			/// <summary>
			/// Seventh and last parameter of this tuple, so index 6, the highest position used by
			/// this seven-parameter selector.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter7>(6, customEqualityComparer);

			#endregion
		}

		#endregion

		#region Triple tuple

		/// <summary>
		/// Fluent comparer selector for triple parameters.
		/// </summary>
		private sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> :
			ComparerSelectorBase<TDispatcherSignal, Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>
		{
			#region Static parameter handling

			/// <summary>
			/// Count of ordinary parameters.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly int _parameterCount;

			/// <summary>
			/// Types of ordinary parameters.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly IReadOnlyList<Type> _parameterTypes;

			/// <summary>
			/// Static constructor.
			/// </summary>
			static ComparerSelector()
			{
				// The eight type arguments are passed in declaration order, so each position in
				// the helper's input matches the zero-based index used by the ParameterN methods.
				// A generic class has one static constructor run per closed type, so this
				// inspection happens once for each distinct combination of type arguments, and
				// every selector of that combination shares the result.
				var typeInformation = Models.CoreDispatcherSignalBase.GetTypeInformation(new[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8) });
				// Item1 of the helper's pair becomes the count; it is taken from the helper rather
				// than fixed at eight, so it holds whatever the helper counts for these types.
				ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>._parameterCount = typeInformation.Item1;
				// Item2 is the list of parameter types; static readonly fields can only be
				// assigned here, so neither value changes after the type is initialised.
				ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>._parameterTypes = typeInformation.Item2;
			}

			#endregion

			#region ComparerSelectorBase

			/// <summary>
			/// Returns the per-closed-type value from the static constructor, so no instance
			/// repeats the type inspection.
			/// </summary>
			protected override int ParameterCount
				=> ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>._parameterCount;

			/// <summary>
			/// Every instance of this closed type shares the same list, so the base sees identical
			/// parameter types no matter which selector asks.
			/// </summary>
			protected override IReadOnlyList<Type> ParameterTypes
				=> ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>._parameterTypes;

			#endregion

			#region Constructor

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="owner">The <see cref="CoreDispatcherSignalFactory"/>.</param>
			/// <param name="createDispatcherSignal">Function to create the signal.</param>
			/// <param name="coalesceMode">Mode of coalescing.</param>
			internal ComparerSelector(
				CoreDispatcherSignalFactory owner,
				Func<Models.CoreDispatcherSignalCache<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>>, quatelor.Framework.Enums.eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
				quatelor.Framework.Enums.eCoreDispatcherCoalesceMode coalesceMode)
				: base(owner, createDispatcherSignal, coalesceMode)
			{ }

			#endregion

			/// <summary>
			/// Method to create the item equality comparer.
			/// </summary>
			/// <param name="parameterComparers">Array of parameter comparers.</param>
			/// <returns>The item equality comparer.</returns>
			protected override IEqualityComparer<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>> CreateItemEqualityComparer(object[] parameterComparers)
				=> this.Owner._tupleComparerFactory.CreateEqualityComparer<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(
					default(NCObject),
					default(Func<int, object>),
					default(Func<Type, object>),
					(IEqualityComparer<TParameter1>) parameterComparers[0],
					(IEqualityComparer<TParameter2>) parameterComparers[1],
					(IEqualityComparer<TParameter3>) parameterComparers[2],
					(IEqualityComparer<TParameter4>) parameterComparers[3],
					(IEqualityComparer<TParameter5>) parameterComparers[4],
					(IEqualityComparer<TParameter6>) parameterComparers[5],
					(IEqualityComparer<TParameter7>) parameterComparers[6],
					(IEqualityComparer<TParameter8>) parameterComparers[7]);

			#region Fluent declarations

			/// <summary>
			/// Overload whose callback takes a Type; it only forwards to the base implementation
			/// and returns this selector through the eight-parameter interface so the chain keeps
			/// its full type.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer) => base.UseCustomEqualityComparer(getCustomEqualityComparer);
			/// <summary>
			/// Overload whose callback takes an int rather than a Type; like the other overload, it
			/// adds nothing beyond forwarding and re-typing the result.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer) => base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			/// First parameter maps to index 0, which is also the array element
			/// CreateItemEqualityComparer casts to IEqualityComparer&lt;TParameter1&gt;.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter1>(0, customEqualityComparer);

			/// <summary>
			/// Index 1 for the second parameter, matching element 1 of the comparer array cast to
			/// TParameter2.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer);

			/// <summary>
			/// Index 2; the zero-based index must stay aligned with the array element that
			/// CreateItemEqualityComparer casts to the same TParameter type.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer);

			/// <summary>
			/// Fourth parameter, index 3, read back as element 3 when the tuple comparer is
			/// created.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer);

			/// <summary>
			/// Fifth parameter, index 4; the generic argument TParameter5 keeps the comparer's type
			/// tied to this slot.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter5>(4, customEqualityComparer);

			/// <summary>
			/// Sixth parameter, index 5, matching the sixth cast in CreateItemEqualityComparer.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter6>(5, customEqualityComparer);

			/// <summary>
			/// Seventh parameter, index 6.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter7>(6, customEqualityComparer);

			/// <summary>
			/// Eighth parameter, index 7, the last element CreateItemEqualityComparer reads, so the
			/// comparer array needs at least eight elements.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter8>(7, customEqualityComparer);

			#endregion
		}

		#endregion

		#region Quad tuple

		/// <summary>
		/// Fluent comparer selector for quad parameters.
		/// </summary>
		private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> :
			ComparerSelectorBase<TDispatcherSignal, Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>,
			ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>
		{
			#region Static parameter handling

			/// <summary>
			/// Count of ordinary parameters.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly int _parameterCount;

			/// <summary>
			/// Types of ordinary parameters.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static readonly IReadOnlyList<Type> _parameterTypes;

			/// <summary>
			/// Static constructor.
			/// </summary>
			static ComparerSelector()
			{
				// The same once-per-closed-type inspection as in the eight-parameter selector, now
				// over nine type arguments in declaration order, so position 8 corresponds to
				// TParameter9.
				var typeInformation = Models.CoreDispatcherSignalBase.GetTypeInformation(new[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9) });
				// The count is stored exactly as the helper reports it in Item1.
				ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>._parameterCount = typeInformation.Item1;
				// The type list from Item2 is stored once and shared by all selectors with these
				// type arguments.
				ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>._parameterTypes = typeInformation.Item2;
			}

			#endregion

			#region ComparerSelectorBase

			/// <summary>
			/// Reads the static value, so ParameterCount costs nothing per call after type
			/// initialisation.
			/// </summary>
			protected override int ParameterCount
				=> ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>._parameterCount;

			/// <summary>
			/// Returns the shared list computed in the static constructor, in the same order as the
			/// type arguments.
			/// </summary>
			protected override IReadOnlyList<Type> ParameterTypes
				=> ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>._parameterTypes;

			#endregion

			#region Constructor

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="owner">The <see cref="CoreDispatcherSignalFactory"/>.</param>
			/// <param name="createDispatcherSignal">Function to create the signal.</param>
			/// <param name="coalesceMode">Mode of coalescing.</param>
			internal ComparerSelector(
				CoreDispatcherSignalFactory owner,
				Func<Models.CoreDispatcherSignalCache<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, quatelor.Framework.Enums.eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
				quatelor.Framework.Enums.eCoreDispatcherCoalesceMode coalesceMode)
				: base(owner, createDispatcherSignal, coalesceMode)
			{ }

			#endregion

			/// <summary>
			/// Method to create the item equality comparer.
			/// </summary>
			/// <param name="parameterComparers">Array of parameter comparers.</param>
			/// <returns>The item equality comparer.</returns>
			protected override IEqualityComparer<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>> CreateItemEqualityComparer(object[] parameterComparers)
				=> this.Owner._tupleComparerFactory.CreateEqualityComparer<Models.CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(
					default(NCObject),
					default(Func<int, object>),
					default(Func<Type, object>),
					(IEqualityComparer<TParameter1>) parameterComparers[0],
					(IEqualityComparer<TParameter2>) parameterComparers[1],
					(IEqualityComparer<TParameter3>) parameterComparers[2],
					(IEqualityComparer<TParameter4>) parameterComparers[3],
					(IEqualityComparer<TParameter5>) parameterComparers[4],
					(IEqualityComparer<TParameter6>) parameterComparers[5],
					(IEqualityComparer<TParameter7>) parameterComparers[6],
					(IEqualityComparer<TParameter8>) parameterComparers[7],
					(IEqualityComparer<TParameter9>) parameterComparers[8]);

			#region Fluent declarations

			/// <summary>
			/// Callback keyed by Type; it forwards to the base and returns the nine-parameter
			/// interface, so later fluent calls still see all nine parameter types.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer) => base.UseCustomEqualityComparer(getCustomEqualityComparer);
			/// <summary>
			/// Callback keyed by int; this is the same forwarding pattern as the Type overload,
			/// with only the callback's argument type changed.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer) => base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			/// First of nine parameters, index 0; CreateItemEqualityComparer reads element 0 as
			/// IEqualityComparer&lt;TParameter1&gt;.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter1>(0, customEqualityComparer);

			/// <summary>
			/// Second parameter, index 1, paired with TParameter2 at compile time.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter2>(1, customEqualityComparer);

			/// <summary>
			/// Third parameter, index 2, following the N - 1 rule.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter3>(2, customEqualityComparer);

			/// <summary>
			/// Fourth parameter, index 3; the comparer lands in the slot that
			/// CreateItemEqualityComparer casts to TParameter4.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter4>(3, customEqualityComparer);

			/// <summary>
			/// Fifth parameter, index 4, passed with the TParameter5 comparer so that
			/// ParameterRequiresCustomEqualityComparer stores it at that position.
			/// </summary>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
				=> this.ParameterRequiresCustomEqualityComparer<TParameter5>(4, customEqualityComparer);

			#endregion
		}

		#endregion

		#endregion
	}
}
