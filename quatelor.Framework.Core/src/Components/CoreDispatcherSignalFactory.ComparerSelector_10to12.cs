/*
 * Lets callers pick equality comparers, by parameter, for dispatcher signals that carry nine, ten
 * or eleven values packed into a CoreEditableTuple. Each selector is a nested class of
 * CoreDispatcherSignalFactory and derives from ComparerSelectorBase, passing the tuple type and
 * its own closed type as type arguments. Its public fluent methods forward to base helpers,
 * turning 1-based parameter names into 0-based positions. The ten-parameter selector computes its
 * parameter count and types once per closed generic type in a static constructor. It builds the
 * tuple comparer through the owning factory's _tupleComparerFactory from a per-position array of
 * comparers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed partial class CoreDispatcherSignalFactory
{
    private sealed partial class ComparerSelector<
            TDispatcherSignal,
            TParameter1,
            TParameter2,
            TParameter3,
            TParameter4,
            TParameter5,
            TParameter6,
            TParameter7,
            TParameter8,
            TParameter9>
        : ComparerSelectorBase
            <
                TDispatcherSignal,
                CoreEditableTuple<
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9>,
                ComparerSelector<
                    TDispatcherSignal,
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9>>,
            Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9>
    {
        /// <summary>
        /// Binds a comparer to the sixth parameter of the nine-parameter selector. The name is
        /// 1-based and the base helper takes a 0-based position, so Parameter6 becomes index 5.
        /// </summary>
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9>
            Parameter6RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter6>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

        /// <summary>
        /// Seventh parameter, forwarded as 0-based position 6. The comparer is typed to
        /// TParameter7, so a comparer for another parameter's type is rejected at compile time.
        /// </summary>
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9>
            Parameter7RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter7>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

        /// <summary>
        /// Eighth parameter, forwarded as 0-based position 7, following the same off-by-one mapping
        /// as its siblings.
        /// </summary>
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9>
            Parameter8RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter8>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

        /// <summary>
        /// Ninth and last parameter of this selector, forwarded as position 8. That is the highest
        /// valid index for a nine-slot tuple.
        /// </summary>
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9>
            Parameter9RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter9>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);
    }

    /// <summary>
    /// Selector for signals with ten parameters, whose items are ten-field CoreEditableTuples. It
    /// names its own closed type as the base class's third type argument. It adds only type
    /// metadata, the tuple comparer construction and strongly typed fluent overloads; all other
    /// state lives in the base.
    /// </summary>
    private sealed class ComparerSelector<
            TDispatcherSignal,
            TParameter1,
            TParameter2,
            TParameter3,
            TParameter4,
            TParameter5,
            TParameter6,
            TParameter7,
            TParameter8,
            TParameter9,
            TParameter10>
        : ComparerSelectorBase
            <
                TDispatcherSignal,
                CoreEditableTuple<
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9,
                    TParameter10>,
                ComparerSelector<
                    TDispatcherSignal,
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9,
                    TParameter10>>,
            Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
    {
        // Cached once per closed generic type, because static fields are separate for every
        // distinct set of type arguments. Hidden from debugger views.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        // Per-closed-type list of parameter types produced by GetTypeInformation. It is read-only
        // after the static constructor has run.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        // Runs once per closed generic type, before first use, and fills both static fields from
        // the ten type arguments in declaration order. For example, ComparerSelector<S, int,
        // string, …> and ComparerSelector<S, long, string, …> each run it separately. The third
        // element of the returned tuple is discarded because this class has no use for it.
        static ComparerSelector()
        {
            (_parameterCount,
                    _parameterTypes,
                    _) =
                CoreDispatcherSignalBase.GetTypeInformation(
                    [
                        typeof(TParameter1),
                        typeof(TParameter2),
                        typeof(TParameter3),
                        typeof(TParameter4),
                        typeof(TParameter5),
                        typeof(TParameter6),
                        typeof(TParameter7),
                        typeof(TParameter8),
                        typeof(TParameter9),
                        typeof(TParameter10)
                    ]
                );
        }

        // Exposes the cached count to the base class through an override, so the base never
        // recomputes it per instance.
        protected override int ParameterCount => _parameterCount;
        // Exposes the cached type list to the base in the same order as TParameter1 to
        // TParameter10.
        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        // Holds no state of its own: the owning factory, the delegate that builds a signal from a
        // tuple cache and a coalesce mode, and the coalesce mode itself all go to the base
        // constructor.
        internal ComparerSelector(
            CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache
                    <
                        CoreEditableTuple<
                            TParameter1,
                            TParameter2,
                            TParameter3,
                            TParameter4,
                            TParameter5,
                            TParameter6,
                            TParameter7,
                            TParameter8,
                            TParameter9,
                            TParameter10>>,
                    eCoreDispatcherCoalesceMode,
                    TDispatcherSignal>
                createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode)
            : base(owner, createDispatcherSignal, coalesceMode)
        {
        }

        // Builds the comparer for whole ten-field tuples by asking the owner's
        // _tupleComparerFactory for one, passing default, null, null and then one comparer per
        // field. Slot i of parameterComparers is cast to IEqualityComparer of parameter i+1. A
        // null slot stays null. A slot holding a comparer for another type throws
        // InvalidCastException here; for example, an IEqualityComparer<int> in slot 2 when
        // TParameter3 is string. The array must hold at least ten entries, or indexing throws
        // IndexOutOfRangeException.
        protected override IEqualityComparer<CoreEditableTuple
            <
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>>
            CreateItemEqualityComparer(
                object?[] parameterComparers)
            =>
                Owner._tupleComparerFactory.CreateEqualityComparer
                    <
                        CoreEditableTuple<
                            TParameter1,
                            TParameter2,
                            TParameter3,
                            TParameter4,
                            TParameter5,
                            TParameter6,
                            TParameter7,
                            TParameter8,
                            TParameter9,
                            TParameter10>,
                        TParameter1,
                        TParameter2,
                        TParameter3,
                        TParameter4,
                        TParameter5,
                        TParameter6,
                        TParameter7,
                        TParameter8,
                        TParameter9,
                        TParameter10>
                    (
                        default,
                        null,
                        null,
                        (IEqualityComparer<TParameter1>?)parameterComparers[0],
                        (IEqualityComparer<TParameter2>?)parameterComparers[1],
                        (IEqualityComparer<TParameter3>?)parameterComparers[2],
                        (IEqualityComparer<TParameter4>?)parameterComparers[3],
                        (IEqualityComparer<TParameter5>?)parameterComparers[4],
                        (IEqualityComparer<TParameter6>?)parameterComparers[5],
                        (IEqualityComparer<TParameter7>?)parameterComparers[6],
                        (IEqualityComparer<TParameter8>?)parameterComparers[7],
                        (IEqualityComparer<TParameter9>?)parameterComparers[8],
                        (IEqualityComparer<TParameter10>?)parameterComparers[9]
                    );

        // Type-keyed overload. The base. qualifier is required: an unqualified call would bind to
        // this same-named method and recurse forever. The result is returned as the ten-parameter
        // fluent interface so chained calls keep their parameter types.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            UseCustomEqualityComparer(
                Func<Type, object?>
                    getCustomEqualityComparer
            )
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        // Position-keyed counterpart of the overload above. It relies on base. in the same way to
        // avoid calling itself.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            UseCustomEqualityComparer(
                Func<int, object?> // zero based MethodParameter position
                    getCustomEqualityComparer
            )
            => base.UseCustomEqualityComparer(getCustomEqualityComparer);

        // First parameter maps to 0-based position 0. Each ParameterN method below follows the
        // rule position = N − 1, up to Parameter10 at 9.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter1RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter1>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);
        
        // Second parameter, position 1. The comparer's element type is fixed to TParameter2 at
        // compile time.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter2RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter2>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

        // Third parameter, position 2.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter3RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter3>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

        // Fourth parameter, position 3.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter4RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter4>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

        // Fifth parameter, position 4.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter5RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter5>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

        // Sixth parameter, position 5. It has the same shape as the nine-parameter version but
        // returns the ten-parameter fluent interface.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter6RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter6>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

        // Seventh parameter, position 6.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter7RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter7>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

        // Eighth parameter, position 7.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter8RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter8>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

        // Ninth parameter, position 8.
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter9RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter9>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

        // Tenth parameter, position 9. This is the last valid slot and the one
        // CreateItemEqualityComparer reads as parameterComparers[9].
        public Fluent.ICoreDispatcherSignalFactoryComparerSelector
            <
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10>
            Parameter10RequiresCustomEqualityComparer(
                IEqualityComparer<TParameter10>
                    customEqualityComparer)
            => ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);
    }

    private sealed partial class ComparerSelector<
            TDispatcherSignal,
            TParameter1,
            TParameter2,
            TParameter3,
            TParameter4,
            TParameter5,
            TParameter6,
            TParameter7,
            TParameter8,
            TParameter9,
            TParameter10,
            TParameter11>
        : ComparerSelectorBase
            <
                TDispatcherSignal,
                CoreEditableTuple<
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9,
                    TParameter10,
                    TParameter11>,
                ComparerSelector<
                    TDispatcherSignal,
                    TParameter1,
                    TParameter2,
                    TParameter3,
                    TParameter4,
                    TParameter5,
                    TParameter6,
                    TParameter7,
                    TParameter8,
                    TParameter9,
                    TParameter10,
                    TParameter11>>,
            Fluent.ICoreDispatcherSignalFactoryComparerSelector<
                TDispatcherSignal,
                TParameter1,
                TParameter2,
                TParameter3,
                TParameter4,
                TParameter5,
                TParameter6,
                TParameter7,
                TParameter8,
                TParameter9,
                TParameter10,
                TParameter11>
    {
        // Per-closed-type parameter count for the eleven-parameter selector, set once by its
        // static constructor and hidden from the debugger.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        // Per-closed-type parameter type list for the eleven-parameter selector, in the order
        // TParameter1 to TParameter11.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        // Same one-time initialization as the ten-parameter selector, fed eleven type arguments.
        // The third returned element is again discarded.
        static ComparerSelector()
        {
            (_parameterCount,
                    _parameterTypes,
                    _) =
                CoreDispatcherSignalBase.GetTypeInformation(
                    [
                        typeof(TParameter1),
                        typeof(TParameter2),
                        typeof(TParameter3),
                        typeof(TParameter4),
                        typeof(TParameter5),
                        typeof(TParameter6),
                        typeof(TParameter7),
                        typeof(TParameter8),
                        typeof(TParameter9),
                        typeof(TParameter10),
                        typeof(TParameter11)
                    ]
                );
        }

        // Supplies the cached count to ComparerSelectorBase.
        protected override int ParameterCount => _parameterCount;
        // Supplies the cached type list to ComparerSelectorBase, kept in declaration order.
        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;
    }
}
