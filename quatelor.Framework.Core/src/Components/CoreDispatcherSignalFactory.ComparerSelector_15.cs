/*
 * Builds the equality-comparer configuration for dispatcher signals whose payload is a
 * fourteen-value CoreEditableTuple. A static constructor computes the parameter count and types
 * once for each closed generic type, and the base class reads them through the two overridden
 * properties. Each instance is a fluent builder: each Parameter*N*RequiresCustomEqualityComparer
 * call stores a typed comparer at a fixed zero-based slot through the base class and returns the
 * selector so calls can be chained. CreateItemEqualityComparer later turns the untyped comparer
 * array back into typed comparers and hands them to the owning factory's tuple comparer factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;
using JetBrains.Annotations;

namespace quatelor.Framework.Components;

// ReSharper disable MethodOverloadWithOptionalParameter
public sealed partial class CoreDispatcherSignalFactory
    : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
    /// <summary>
    /// Passes itself as the last type argument of ComparerSelectorBase, so the base's fluent
    /// helpers can return this concrete selector, which then satisfies the comparer-selector
    /// interface without a cast.
    /// </summary>
    private sealed class
        ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12,
            TParameter13, TParameter14>
        : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3,
                TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
                TParameter12, TParameter13, TParameter14>,
            ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12,
                TParameter13, TParameter14>>, ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal,
            TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
            TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>,
        ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
        /// <summary>
        /// Returns the static value computed once per closed generic type, so every instance with
        /// the same type arguments reports the same count.
        /// </summary>
        protected override int ParameterCount => _parameterCount;

        /// <summary>
        /// Like the count, this list is shared by all instances built with the same fourteen type
        /// arguments.
        /// </summary>
        protected override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

        #region Static member variable declarations

        /// <summary>
        /// Static fields in a generic class are separate for each combination of type arguments, so
        /// each closed selector type gets its own value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int _parameterCount;

        /// <summary>
        /// Filled only by the static constructor and never reassigned, because it is readonly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IReadOnlyList<Type> _parameterTypes;

        #endregion

        #region Static constructor

#pragma warning disable CA1810
        static ComparerSelector()
        {
            // The type array is built in parameter order, TParameter1 first, and the third element
            // of the returned tuple is discarded. Count and types are whatever GetTypeInformation
            // derives from this array rather than a hard-coded 14.
            var (parameterCount, parameterTypes, _) = CoreDispatcherSignalBase.GetTypeInformation(
                new[] { typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4),
                    typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8),
                    typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12),
                    typeof(TParameter13), typeof(TParameter14)
                });

            // Both assignments must stay inside the static constructor, because the fields are
            // static readonly.
            _parameterCount = parameterCount;
            _parameterTypes = parameterTypes;
        }
#pragma warning restore CA1810

        #endregion

        #region NOT Overridden methods

        /// <summary>
        /// Adds no state of its own: the owner, the signal-creation delegate and the coalesce mode
        /// all go straight to the base constructor.
        /// </summary>
        internal ComparerSelector(CoreDispatcherSignalFactory owner,
            Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12,
                TParameter13, TParameter14>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal,
            eCoreDispatcherCoalesceMode coalesceMode) : base(owner, createDispatcherSignal, coalesceMode)
        {
        }

        /// <summary>
        /// Element i of parameterComparers must be an IEqualityComparer of TParameter(i+1), because
        /// each element is cast to that type. An element of the wrong type throws
        /// InvalidCastException, and an array shorter than fourteen throws
        /// IndexOutOfRangeException. The ItemNotNull annotation states that no element is expected
        /// to be null.
        /// </summary>
        protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12,
            TParameter13, TParameter14>> CreateItemEqualityComparer([ItemNotNull] object[] parameterComparers)
        {
            // Reaches the owner's private comparer factory, which a nested class is allowed to do.
            // The three leading null arguments are passed unchanged, and the fourteen casts follow
            // in parameter order, so slot 0 feeds TParameter1 and slot 13 feeds TParameter14.
            return Owner._tupleComparerFactory
                .CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
                        TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
                        TParameter12, TParameter13, TParameter14>(null, null, null,
                    (IEqualityComparer<TParameter1>)parameterComparers[0],
                    (IEqualityComparer<TParameter2>)parameterComparers[1],
                    (IEqualityComparer<TParameter3>)parameterComparers[2],
                    (IEqualityComparer<TParameter4>)parameterComparers[3],
                    (IEqualityComparer<TParameter5>)parameterComparers[4],
                    (IEqualityComparer<TParameter6>)parameterComparers[5],
                    (IEqualityComparer<TParameter7>)parameterComparers[6],
                    (IEqualityComparer<TParameter8>)parameterComparers[7],
                    (IEqualityComparer<TParameter9>)parameterComparers[8],
                    (IEqualityComparer<TParameter10>)parameterComparers[9],
                    (IEqualityComparer<TParameter11>)parameterComparers[10],
                    (IEqualityComparer<TParameter12>)parameterComparers[11],
                    (IEqualityComparer<TParameter13>)parameterComparers[12],
                    (IEqualityComparer<TParameter14>)parameterComparers[13]);
        }

        /// <summary>
        /// Overload that takes a callback keyed by parameter Type. The callback is handed to the
        /// base unchanged, and the base's result is returned so calls can keep chaining on the
        /// interface.
        /// </summary>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> UseCustomEqualityComparer([NotNull] Func<Type, object>
            getCustomEqualityComparer)
        {
            return base.UseCustomEqualityComparer(getCustomEqualityComparer);
        }

        /// <summary>
        /// Same as the Type-keyed overload, but the callback is keyed by an int. The base class
        /// decides how the int is mapped to a parameter.
        /// </summary>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> UseCustomEqualityComparer([NotNull] Func<int, object>
            getCustomEqualityComparer)
        {
            return base.UseCustomEqualityComparer(getCustomEqualityComparer);
        }

        /// <summary>
        /// The public method number is one higher than the slot index it writes. For example,
        /// Parameter1 writes slot 0, which CreateItemEqualityComparer later casts to
        /// IEqualityComparer of TParameter1.
        /// </summary>
        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
        {
            // Slot 0 has to match parameterComparers[0] in CreateItemEqualityComparer. Changing
            // either one alone would make that cast fail.
            return ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
        {
            // Writes slot 1, which CreateItemEqualityComparer later reads back as the comparer for
            // TParameter2.
            return ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
        {
            // Writes slot 3, read back as parameterComparers[3] for TParameter4.
            return ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
        {
            // Writes slot 5, which pairs with the IEqualityComparer of TParameter6 cast in
            // CreateItemEqualityComparer.
            return ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
        {
            // Writes slot 7, which pairs with parameterComparers[7] and TParameter8.
            return ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter10RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter10> customEqualityComparer)
        {
            // Writes slot 9. Parameter10 is the first two-digit method, so the index is still the
            // method number minus one.
            return ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter11RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter11> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter12RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter12> customEqualityComparer)
        {
            // Writes slot 11, read back for TParameter12.
            return ParameterRequiresCustomEqualityComparer(11, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter13RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter13> customEqualityComparer)
        {
            return ParameterRequiresCustomEqualityComparer(12, customEqualityComparer);
        }

        public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14> Parameter14RequiresCustomEqualityComparer(
            IEqualityComparer<TParameter14> customEqualityComparer)
        {
            // Writes slot 13, the last one, which matches the highest index
            // CreateItemEqualityComparer reads. Adding a fifteenth parameter would require a new
            // slot here and a new cast there.
            return ParameterRequiresCustomEqualityComparer(13, customEqualityComparer);
        }

        #endregion
    }
}
