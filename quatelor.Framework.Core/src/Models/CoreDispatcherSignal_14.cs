/*
 * Implements the fourteen-parameter dispatcher signal by packing its arguments into one pooled
 * CoreEditableTuple and handing that tuple to CoreDispatcherSignalBase. Typed calls come through
 * Invoke, which rents and fills a tuple before calling BeginInvoke. Untyped calls come through
 * CreateDynamicItem, which fills a tuple from an object array. EndInvoke passes a tuple to the
 * configured invocator. Parameter type information is computed once per closed generic type in the
 * static constructor and shared by all its instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreDispatcherSignal{T,T,T}"/>
internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>
    : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
        TParameter14>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
        TParameter14>
{
    /// <summary>
    /// Static, so one copy exists per closed generic type; CreateDynamicItem compares incoming
    /// array lengths against it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly int _parameterCount;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<Type> _parameterTypes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

    /// <summary>
    /// Supplies the tuples for both Invoke and CreateDynamicItem; this class rents from it but
    /// never recycles into it.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
        TParameter14>> _tupleInstancePool;

    /// <summary>
    /// Receives each tuple in EndInvoke; no code in this class returns the tuple to the pool after
    /// that call.
    /// </summary>
    private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
        TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
        TParameter12, TParameter13, TParameter14>> _invocator;

    /// <summary>
    /// The runtime runs this once per closed generic type before its statics are first used, so the
    /// reflection work in GetTypeInformation is not repeated for each instance.
    /// </summary>
    static CoreDispatcherSignal()
    {
        (_parameterCount, _parameterTypes, _parameterTypeInfos) = CoreDispatcherSignalBase.GetTypeInformation([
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
            typeof(TParameter11),
            typeof(TParameter12),
            typeof(TParameter13),
            typeof(TParameter14)]);
    }

    /// <inheritdoc />
    public override int ParameterCount => _parameterCount;

    /// <inheritdoc />
    public override IReadOnlyList<Type> ParameterTypes => _parameterTypes;

    /// <inheritdoc />
    public override IReadOnlyList<TypeInfo> ParameterTypeInfos => _parameterTypeInfos;

    /// <summary>
    /// Only the pool and the invocator are kept here; the dispatcher, lock factory, signal cache
    /// and the possibly null coalesceMode go to the base constructor.
    /// </summary>
    internal CoreDispatcherSignal(
        [NotNull] ICoreEnqueueOne<ICoreTask> dispatcher,
        [NotNull] ICoreLockFactory lockFactory,
        [NotNull] CoreDispatcherSignalCache<
            CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7,
                TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
                TParameter14>> signalCache,
        [NotNull] ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
            TParameter14>> tupleInstancePool,
        [NotNull] CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11,
            TParameter12, TParameter13, TParameter14>> invocator,
        eCoreDispatcherCoalesceMode? coalesceMode)
        : base(dispatcher, lockFactory, signalCache, coalesceMode)
    {
        _tupleInstancePool = tupleInstancePool;
        _invocator = invocator;
    }

    /// <inheritdoc />
    public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4,
        TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8,
        TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12,
        TParameter13 parameter13, TParameter14 parameter14)
    {
        // All fourteen items are assigned below, so no item keeps a value from before this call.
        var weakInstance = _tupleInstancePool.GetInstance();
        weakInstance.Item1 = parameter1;
        weakInstance.Item2 = parameter2;
        weakInstance.Item3 = parameter3;
        weakInstance.Item4 = parameter4;
        weakInstance.Item5 = parameter5;
        weakInstance.Item6 = parameter6;
        weakInstance.Item7 = parameter7;
        weakInstance.Item8 = parameter8;
        weakInstance.Item9 = parameter9;
        weakInstance.Item10 = parameter10;
        weakInstance.Item11 = parameter11;
        weakInstance.Item12 = parameter12;
        weakInstance.Item13 = parameter13;
        weakInstance.Item14 = parameter14;

        // Invoke keeps no reference to the tuple after this, so from here on the tuple belongs to
        // the base class.
        BeginInvoke(weakInstance);
    }

    protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
        TParameter14> CreateDynamicItem(
            object[] parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
        // Any length other than fourteen is rejected, shorter as well as longer: a 13-element
        // array gives 13 != 14 and throws before a tuple is rented, so a bad call takes nothing
        // from the pool.
        if (parameter.Length != _parameterCount)
            throw new CoreCollectionTooLargeException(nameof(parameter));

        var item = _tupleInstancePool.GetInstance();
        // Only the array length is checked here; matching each entry to its item type is left to
        // SetAll.
        item.SetAll(parameter);
        return item;
    }

    protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13,
        TParameter14> item)
    {
        // Forwards the tuple unchanged, so any exception from the invocator propagates out of
        // EndInvoke.
        _invocator.Invoke(item);
    }
}
