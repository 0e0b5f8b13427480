using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components
{
	/// <summary>
	///   Implements dispatcher signal factory.
	/// </summary>
	public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
	{
		/// <summary>
		/// Fluent comparer selector for signals with eleven parameters. The shared base does the
		/// work, keyed on a CoreEditableTuple of all eleven arguments. This class adds typed
		/// per-parameter entry points and turns the base's untyped comparer array into one tuple
		/// comparer.
		/// </summary>
		private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4,
				TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<
				TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
				TParameter9, TParameter10, TParameter11>, ComparerSelector<TDispatcherSignal, TParameter1,
				TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
				TParameter10, TParameter11>>,
				ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
				TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
				TParameter11>, ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
		{
			/// <summary>
			/// The owner is kept by the base so CreateItemEqualityComparer can reach its tuple
			/// comparer factory. The delegate builds the final signal from a cache and the coalesce
			/// mode chosen here.
			/// </summary>
			internal ComparerSelector(CoreDispatcherSignalFactory owner,
					Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
						TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>,
						eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
					eCoreDispatcherCoalesceMode coalesceMode)
				: base(owner, createDispatcherSignal, coalesceMode)
			{ }

			/// <summary>
			/// The base calls this with one object per parameter, in parameter order. The result
			/// decides when two queued argument tuples count as equal and may be coalesced.
			/// </summary>
			protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
					TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
				CreateItemEqualityComparer(object[] parameterComparers)
			{
				// Slot i of parameterComparers feeds parameter i+1, the same zero-based index that
				// the ParameterNRequiresCustomEqualityComparer methods pass in. An explicit cast
				// on a wrong-typed entry throws InvalidCastException when the comparer is built,
				// not when it is stored. A null entry passes the cast unchanged and reaches the
				// tuple comparer factory as null.
				return Owner._tupleComparerFactory
					.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
							TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
							TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
							TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(
						item1EqualityComparer: (IEqualityComparer<TParameter1>)parameterComparers[0],
						item2EqualityComparer: (IEqualityComparer<TParameter2>)parameterComparers[1],
						item3EqualityComparer: (IEqualityComparer<TParameter3>)parameterComparers[2],
						item4EqualityComparer: (IEqualityComparer<TParameter4>)parameterComparers[3],
						item5EqualityComparer: (IEqualityComparer<TParameter5>)parameterComparers[4],
						item6EqualityComparer: (IEqualityComparer<TParameter6>)parameterComparers[5],
						item7EqualityComparer: (IEqualityComparer<TParameter7>)parameterComparers[6],
						item8EqualityComparer: (IEqualityComparer<TParameter8>)parameterComparers[7],
						item9EqualityComparer: (IEqualityComparer<TParameter9>)parameterComparers[8],
						item10EqualityComparer: (IEqualityComparer<TParameter10>)parameterComparers[9],
						item11EqualityComparer: (IEqualityComparer<TParameter11>)parameterComparers[10]);
			}

			/// <summary>
			///   Provides a custom equality comparer for parameters.
			/// </summary>
			/// <param name="getCustomEqualityComparer">Callback method to return parameter specific custom equality comparers.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
					TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
					TParameter10, TParameter11>
				UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer)
				=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			///   Provides a custom equality comparer for parameters.
			/// </summary>
			/// <param name="getCustomEqualityComparer">Callback method to return parameter specific custom equality comparers.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
					TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
					TParameter10, TParameter11>
				UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer)
				=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 1.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 2.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 3.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 4.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 5.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 6.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 7.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 8.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 9.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 10.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 11.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11>
					Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer) =>
				ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);
		}

		/// <summary>
		/// Fluent comparer selector for signals with twelve parameters, keyed on a
		/// CoreEditableTuple of all twelve arguments. It adds typed per-parameter entry points and
		/// builds the tuple comparer from the base's comparer array.
		/// </summary>
		private sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4,
				TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>
			: ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2,
				TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
				TParameter11, TParameter12>, ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4,
				TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>,
				ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4,
				TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
				ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
		{
			/// <summary>
			/// Computed once per closed generic type in the static constructor and shared by every
			/// instance with the same type arguments.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly int _parameterCount;
			/// <summary>
			/// Holds the parameter types in declaration order, so index 0 is TParameter1. This
			/// matches the indexes used by the comparer array and the per-parameter setters.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly IReadOnlyList<Type> _parameterTypes;

			/// <summary>
			/// The runtime runs this once per distinct set of type arguments before first use. The
			/// reflection work in GetTypeInformation is therefore not repeated for each selector
			/// instance.
			/// </summary>
			static ComparerSelector()
			{
				// The array order must stay TParameter1 through TParameter12. The resulting type
				// list is indexed by the same zero-based position that CreateItemEqualityComparer
				// reads from parameterComparers.
				var	typeInformation =
					CoreDispatcherSignalBase.GetTypeInformation(new Type[]
					{
						typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4),
						typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8),
						typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12)
					});

				// The count is taken from GetTypeInformation instead of being fixed at twelve.
				// ParameterCount reports whatever that call returns for these type arguments.
				_parameterCount = typeInformation.Item1;
				// Stored as an IReadOnlyList so the shared static list is exposed to the base
				// without giving it a mutable handle.
				_parameterTypes = typeInformation.Item2;
			}

			/// <summary>
			/// Returns the value cached by the static constructor, so reading it never repeats the
			/// reflection.
			/// </summary>
			protected override int ParameterCount => _parameterCount;

			/// <summary>
			/// Returns the type list cached by the static constructor. The base can use it to map a
			/// Type-based comparer callback onto parameter positions.
			/// </summary>
			protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

			/// <summary>
			/// Same contract as the eleven-parameter constructor. The owner, the signal factory
			/// delegate and the coalesce mode are handed unchanged to the base.
			/// </summary>
			internal ComparerSelector(CoreDispatcherSignalFactory owner,
					Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>>, eCoreDispatcherCoalesceMode,
						TDispatcherSignal> createDispatcherSignal,
					eCoreDispatcherCoalesceMode coalesceMode)
				: base(owner, createDispatcherSignal, coalesceMode)
			{ }

			/// <summary>
			/// The base calls this with twelve comparer objects in parameter order. The returned
			/// comparer decides which queued twelve-argument tuples merge into one delivery.
			/// </summary>
			protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
					TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
					TParameter12>>
				CreateItemEqualityComparer(object[] parameterComparers)
			{
				// Slot i feeds parameter i+1, for example parameterComparers[11] becomes the
				// comparer for TParameter12. A wrong-typed entry throws InvalidCastException here,
				// and a null entry is passed through to the tuple comparer factory as null.
				return
					Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2,
							TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
							TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4,
							TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
							TParameter12>(
						item1EqualityComparer: (IEqualityComparer<TParameter1>)parameterComparers[0],
						item2EqualityComparer: (IEqualityComparer<TParameter2>)parameterComparers[1],
						item3EqualityComparer: (IEqualityComparer<TParameter3>)parameterComparers[2],
						item4EqualityComparer: (IEqualityComparer<TParameter4>)parameterComparers[3],
						item5EqualityComparer: (IEqualityComparer<TParameter5>)parameterComparers[4],
						item6EqualityComparer: (IEqualityComparer<TParameter6>)parameterComparers[5],
						item7EqualityComparer: (IEqualityComparer<TParameter7>)parameterComparers[6],
						item8EqualityComparer: (IEqualityComparer<TParameter8>)parameterComparers[7],
						item9EqualityComparer: (IEqualityComparer<TParameter9>)parameterComparers[8],
						item10EqualityComparer: (IEqualityComparer<TParameter10>)parameterComparers[9],
						item11EqualityComparer: (IEqualityComparer<TParameter11>)parameterComparers[10],
						item12EqualityComparer: (IEqualityComparer<TParameter12>)parameterComparers[11]);
			}

			/// <summary>
			///   Provides a custom equality comparer for parameters.
			/// </summary>
			/// <param name="getCustomEqualityComparer">Callback method to return parameter specific custom equality comparers.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
					TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
					TParameter10, TParameter11, TParameter12>
				UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer)
				=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			///   Provides a custom equality comparer for parameters.
			/// </summary>
			/// <param name="getCustomEqualityComparer">Callback method to return parameter specific custom equality comparers.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public new ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
					TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
					TParameter10, TParameter11, TParameter12>
				UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer)
				=> base.UseCustomEqualityComparer(getCustomEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 1.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 2.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 3.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 4.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 5.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

			/// <summary>
			///   Set a custom equality comparer for parameter 6.
			/// </summary>
			/// <param name="customEqualityComparer">The custom equality comparer if this parameter.</param>
			/// <returns>Interface reference for fluent implementation.</returns>
			public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2,
						TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
						TParameter10, TParameter11, TParameter12>
					Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
				=> ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

		}
	}
}
