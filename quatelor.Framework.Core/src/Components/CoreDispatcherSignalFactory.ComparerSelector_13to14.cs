/*
 * Lets a caller attach equality comparers to single positions of a twelve- or thirteen-item
 * CoreEditableTuple, and turns those choices into one comparer for the whole tuple. Each
 * ParameterNRequiresCustomEqualityComparer method passes its comparer to the inherited
 * ParameterRequiresCustomEqualityComparer under the zero-based position N minus one. It then
 * returns the selector interface, so calls can be chained. For thirteen items,
 * CreateItemEqualityComparer takes an object array in that same zero-based order, casts each slot
 * back to its typed comparer and hands them all to the owner's tuple comparer factory. Parameter
 * count and types are worked out once per closed generic type in a static constructor and read by
 * the base through overrides.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
#endregion

//################################################################################

#region quatelor.Framework.Components

namespace quatelor.Framework.Components
{
    partial class CoreDispatcherSignalFactory
    {
        //============================================================================
        sealed partial class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>
                : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
                                          ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>>,
                    ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>
        {
            /// <summary>
            /// Maps the one-based name to zero-based position 6, the seventh slot. Because the
            /// argument is typed IEqualityComparer&lt;TParameter7&gt;, a comparer for a different
            /// item type does not compile here. The base helper's result is returned as the 12-item
            /// selector interface, which keeps chained calls typed to this item count.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

            /// <summary>
            /// Parameter 8 becomes position 7. Every method in this group follows the rule of the
            /// number in the name minus one. Changing one index without the others would bind a
            /// comparer to the wrong tuple item, while the generic argument would still compile.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

            /// <summary>
            /// Position 8, for the ninth item. The comparer is passed through unchanged, and
            /// nothing here checks for null or for the same position being set twice; what happens
            /// then depends on the base helper.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

            /// <summary>
            /// Position 9, for the tenth item. A two-digit name does not change the rule: 10 minus
            /// 1 gives 9.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);

            /// <summary>
            /// Position 10, for the eleventh item, typed to TParameter11.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);

            /// <summary>
            /// Position 11 is the highest this 12-item selector offers, matching the last of its
            /// twelve type parameters. Only the 13-item class below adds a method for position 12.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> Parameter12RequiresCustomEqualityComparer(IEqualityComparer<TParameter12> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(11, customEqualityComparer);
        }
        //............................................................................

        sealed class ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>
                : ComparerSelectorBase<TDispatcherSignal, CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>,
                                          ComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>,
                    ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>
        {
            /// <summary>
            /// Static, so it is held once per closed generic type: every selector built with the
            /// same thirteen type arguments shares this one value, filled in by the static
            /// constructor. The value is whatever GetTypeInformation returns as its first element,
            /// not a written-in 13. The attribute hides it from debugger variable windows.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            static readonly Int32 _parameterCount;

            /// <summary>
            /// Filled by the same GetTypeInformation call as _parameterCount, so the count and the
            /// type list always come from one computation. Like the count, it is per closed generic
            /// type and hidden from debugger views.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            static readonly IReadOnlyList<Type> _parameterTypes;

            /// <summary>
            /// The runtime runs this once for each closed generic type, before its static fields
            /// are first read, so the type inspection is not repeated for each instance. The
            /// thirteen types are passed in parameter order, and the third element of the returned
            /// tuple is dropped with a discard. If GetTypeInformation throws, the runtime wraps the
            /// error in a TypeInitializationException, and this closed type then can't be used at
            /// all.
            /// </summary>
            static ComparerSelector()
            {
                (_parameterCount, _parameterTypes, _) = CoreDispatcherSignalBase.GetTypeInformation(typeof(TParameter1), typeof(TParameter2), typeof(TParameter3), typeof(TParameter4), typeof(TParameter5), typeof(TParameter6), typeof(TParameter7), typeof(TParameter8), typeof(TParameter9), typeof(TParameter10), typeof(TParameter11), typeof(TParameter12), typeof(TParameter13));
            }

            //========================================================================
            protected override Int32 ParameterCount
                => _parameterCount;

            /// <summary>
            /// Returns the cached list itself, so every call and every instance of this closed type
            /// sees the same object. It is exposed as IReadOnlyList, so code using this property
            /// can only read it.
            /// </summary>
            protected override IReadOnlyList<Type> ParameterTypes
                => _parameterTypes;

            //========================================================================
            internal ComparerSelector(CoreDispatcherSignalFactory owner, Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>>, eCoreDispatcherCoalesceMode, TDispatcherSignal> createDispatcherSignal, eCoreDispatcherCoalesceMode coalesceMode)
                : base(owner, createDispatcherSignal, coalesceMode)
            { }

            /// <summary>
            /// Builds the whole-tuple comparer from a per-position array using the same zero-based
            /// numbering that the ParameterNRequiresCustomEqualityComparer methods pass to the
            /// base: slot 0 becomes item1EqualityComparer and slot 12 becomes
            /// item13EqualityComparer. The array needs at least 13 entries, or indexing throws
            /// IndexOutOfRangeException. A null entry passes through as null, but a non-null entry
            /// that is not the matching IEqualityComparer type makes its cast throw
            /// InvalidCastException. The three leading arguments are always null. The factory is
            /// reached through Owner, so the comparer comes from the owning factory instance.
            /// </summary>
            protected override IEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>> CreateItemEqualityComparer(Object?[] parameterComparers)
                => Owner._tupleComparerFactory.CreateEqualityComparer<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>(null, null, null,
                                                                                                                                                                                                                                                                                                                                                                                                                          item1EqualityComparer: (IEqualityComparer<TParameter1>?)parameterComparers[0],
                                                                                                                                                                                                                                                                                                                                                                                                                          item2EqualityComparer: (IEqualityComparer<TParameter2>?)parameterComparers[1],
                                                                                                                                                                                                                                                                                                                                                                                                                          item3EqualityComparer: (IEqualityComparer<TParameter3>?)parameterComparers[2],
                                                                                                                                                                                                                                                                                                                                                                                                                          item4EqualityComparer: (IEqualityComparer<TParameter4>?)parameterComparers[3],
                                                                                                                                                                                                                                                                                                                                                                                                                          item5EqualityComparer: (IEqualityComparer<TParameter5>?)parameterComparers[4],
                                                                                                                                                                                                                                                                                                                                                                                                                          item6EqualityComparer: (IEqualityComparer<TParameter6>?)parameterComparers[5],
                                                                                                                                                                                                                                                                                                                                                                                                                          item7EqualityComparer: (IEqualityComparer<TParameter7>?)parameterComparers[6],
                                                                                                                                                                                                                                                                                                                                                                                                                          item8EqualityComparer: (IEqualityComparer<TParameter8>?)parameterComparers[7],
                                                                                                                                                                                                                                                                                                                                                                                                                          item9EqualityComparer: (IEqualityComparer<TParameter9>?)parameterComparers[8],
                                                                                                                                                                                                                                                                                                                                                                                                                          item10EqualityComparer: (IEqualityComparer<TParameter10>?)parameterComparers[9],
                                                                                                                                                                                                                                                                                                                                                                                                                          item11EqualityComparer: (IEqualityComparer<TParameter11>?)parameterComparers[10],
                                                                                                                                                                                                                                                                                                                                                                                                                          item12EqualityComparer: (IEqualityComparer<TParameter12>?)parameterComparers[11],
                                                                                                                                                                                                                                                                                                                                                                                                                          item13EqualityComparer: (IEqualityComparer<TParameter13>?)parameterComparers[12]);

            //........................................................................
            new public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> UseCustomEqualityComparer(Func<Type, Object?> getCustomEqualityComparer)
                => base.UseCustomEqualityComparer(getCustomEqualityComparer);

            /// <summary>
            /// Like the Type-keyed overload above, this one only forwards to the base; its callback
            /// takes an Int32 instead of a Type. The new modifier hides the base member, so the
            /// result is typed as the 13-item selector interface and a chained call can still reach
            /// all thirteen ParameterN methods.
            /// </summary>
            new public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> UseCustomEqualityComparer(Func<Int32, Object?> getCustomEqualityComparer)
                => base.UseCustomEqualityComparer(getCustomEqualityComparer);

            //........................................................................
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(0, customEqualityComparer);

            /// <summary>
            /// Position 1, for the second item. Parameter1RequiresCustomEqualityComparer above uses
            /// position 0, the slot that CreateItemEqualityComparer casts to item1EqualityComparer.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(1, customEqualityComparer);

            /// <summary>
            /// Position 2, the slot CreateItemEqualityComparer casts to
            /// IEqualityComparer&lt;TParameter3&gt; for item3EqualityComparer. Because the argument
            /// here has that same type, a comparer passed this way fits the cast.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(2, customEqualityComparer);

            /// <summary>
            /// Position 3, read back as item4EqualityComparer. It is typed to TParameter4 so it
            /// matches that cast.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(3, customEqualityComparer);

            /// <summary>
            /// Position 4, read back as item5EqualityComparer for the fifth tuple item.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(4, customEqualityComparer);

            /// <summary>
            /// Position 5, read back as item6EqualityComparer for the sixth tuple item.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(5, customEqualityComparer);

            /// <summary>
            /// Position 6, read back as item7EqualityComparer. The 12-item class uses the same
            /// index for its seventh parameter: both classes share the numbering, and only the item
            /// count differs.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(6, customEqualityComparer);

            /// <summary>
            /// Position 7, read back as item8EqualityComparer for the eighth tuple item.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(7, customEqualityComparer);

            /// <summary>
            /// Position 8, read back as item9EqualityComparer for the ninth tuple item.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(8, customEqualityComparer);

            /// <summary>
            /// Position 9, read back as item10EqualityComparer. From here on the names are
            /// two-digit, but the rule of subtracting one still holds.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(9, customEqualityComparer);

            /// <summary>
            /// Position 10, read back as item11EqualityComparer for the eleventh tuple item.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(10, customEqualityComparer);

            /// <summary>
            /// Position 11, read back as item12EqualityComparer. In the 12-item class this was the
            /// highest position; here one more follows.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter12RequiresCustomEqualityComparer(IEqualityComparer<TParameter12> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(11, customEqualityComparer);

            /// <summary>
            /// Position 12 is the highest here and the last slot that CreateItemEqualityComparer
            /// reads, as item13EqualityComparer. That is why the array given to it must hold at
            /// least thirteen entries.
            /// </summary>
            public ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> Parameter13RequiresCustomEqualityComparer(IEqualityComparer<TParameter13> customEqualityComparer)
                => ParameterRequiresCustomEqualityComparer(12, customEqualityComparer);
        }
    }
}
#endregion

//################################################################################
