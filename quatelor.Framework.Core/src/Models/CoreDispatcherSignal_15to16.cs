/*
 * Typed signals with 15 and 16 parameters that pack each call's arguments into a CoreEditableTuple
 * taken from a pool and pass it to the base class through BeginInvoke. Arguments arrive either
 * through the strongly typed Invoke or as an object array through CreateDynamicItem. EndInvoke
 * forwards a tuple to the invocator, which runs the target and recycles the tuple. The static
 * constructor works out the parameter count and types once per closed generic type, and the
 * overriding properties serve them, so every instance with the same type arguments shares them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Signals with 15 and 16 parameters, built like the one with 14.
/// </summary>
internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>
    : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>
{
    /// <summary>
    /// Because these fields are static, they are computed once per closed generic type and shared
    /// by every signal with the same fifteen type arguments.
    /// </summary>
    private static readonly int _parameterCount;
    private static readonly IReadOnlyList<Type> _parameterTypes;
    private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

    /// <summary>
    /// Source of the tuples that Invoke and CreateDynamicItem fill. Each tuple taken here leaves
    /// this class either through BeginInvoke or as CreateDynamicItem's result.
    /// </summary>
    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> _tupleInstancePool;
    /// <summary>
    /// Decides whether EndInvoke runs an Action or a Task-returning Func; this class does not know
    /// which kind it holds.
    /// </summary>
    private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> _invocator;

    /// <summary>
    /// The types are listed in parameter order, TParameter1 first and TParameter15 last.
    /// GetTypeInformation's result fills all three static fields in one deconstruction.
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
            typeof(TParameter14),
            typeof(TParameter15)]);
    }

    /// <summary>
    /// These overrides return the static values, so no instance does its own reflection.
    /// </summary>
    public override int ParameterCount => _parameterCount;
    public override IReadOnlyList<Type> ParameterTypes => _parameterTypes;
    public override IReadOnlyList<TypeInfo> ParameterTypeInfos => _parameterTypeInfos;

    /// <summary>
    /// The dispatcher, lock factory, signal cache and coalesce mode go to the base; this class
    /// keeps only the tuple pool and the invocator. A null coalesceMode is allowed by the nullable
    /// type and passed on unchanged.
    /// </summary>
    internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher, ICoreLockFactory lockFactory,
        CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> signalCache, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> tupleInstancePool,
        CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>> invocator, eCoreDispatcherCoalesceMode? coalesceMode)
        : base(dispatcher, lockFactory, signalCache, coalesceMode)
    {
        _tupleInstancePool = tupleInstancePool;
        _invocator = invocator;
    }

    public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13, TParameter14 parameter14, TParameter15 parameter15)
    {
        // Every field is assigned below, so whatever a reused tuple held before never reaches the
        // target.
        var item = _tupleInstancePool.GetInstance();
        item.Item1 = parameter1;
        item.Item2 = parameter2;
        item.Item3 = parameter3;
        item.Item4 = parameter4;
        item.Item5 = parameter5;
        item.Item6 = parameter6;
        item.Item7 = parameter7;
        item.Item8 = parameter8;
        item.Item9 = parameter9;
        item.Item10 = parameter10;
        item.Item11 = parameter11;
        item.Item12 = parameter12;
        item.Item13 = parameter13;
        item.Item14 = parameter14;
        item.Item15 = parameter15;
        // Ownership of the tuple passes on here, and Invoke neither reads nor recycles it
        // afterwards.
        BeginInvoke(item);
    }

    protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> CreateDynamicItem(object[] parameter)
    {
        // Both checks run before a tuple is taken from the pool, so a rejected array never takes a
        // tuple that would then not be recycled.
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
        // Any length other than 15 fails, shorter as well as longer: an array of 14 or 16 elements
        // throws CoreCollectionTooLargeException.
        if (parameter.Length != _parameterCount)
            throw new CoreCollectionTooLargeException(nameof(parameter));
        var item = _tupleInstancePool.GetInstance();
        // SetAll fills the tuple from the array. The result comes from the same pool as a tuple
        // built by Invoke.
        item.SetAll(parameter);
        return item;
    }

    /// <summary>
    /// The invocator runs the target and recycles the tuple, so item must not be used after this
    /// call.
    /// </summary>
    protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> item) => _invocator.Invoke(item);
}

internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>
    : CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>>, ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>
{
    /// <summary>
    /// The sixteen-parameter class is a separate closed type, so it computes its own statics,
    /// independent of the fifteen-parameter class.
    /// </summary>
    private static readonly int _parameterCount;
    private static readonly IReadOnlyList<Type> _parameterTypes;
    private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> _tupleInstancePool;
    private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> _invocator;

    /// <summary>
    /// TParameter16 is the last entry, after the same fifteen as above.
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
            typeof(TParameter14),
            typeof(TParameter15),
            typeof(TParameter16)]);
    }

    public override int ParameterCount => _parameterCount;
    public override IReadOnlyList<Type> ParameterTypes => _parameterTypes;
    public override IReadOnlyList<TypeInfo> ParameterTypeInfos => _parameterTypeInfos;

    internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher, ICoreLockFactory lockFactory,
        CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> signalCache, ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> tupleInstancePool,
        CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>> invocator, eCoreDispatcherCoalesceMode? coalesceMode)
        : base(dispatcher, lockFactory, signalCache, coalesceMode)
    {
        _tupleInstancePool = tupleInstancePool;
        _invocator = invocator;
    }

    /// <summary>
    /// Same flow as the fifteen-parameter Invoke, with Item16 set last before the tuple leaves
    /// through BeginInvoke.
    /// </summary>
    public void Invoke(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4, TParameter5 parameter5, TParameter6 parameter6, TParameter7 parameter7, TParameter8 parameter8, TParameter9 parameter9, TParameter10 parameter10, TParameter11 parameter11, TParameter12 parameter12, TParameter13 parameter13, TParameter14 parameter14, TParameter15 parameter15, TParameter16 parameter16)
    {
        var item = _tupleInstancePool.GetInstance();
        item.Item1 = parameter1;
        item.Item2 = parameter2;
        item.Item3 = parameter3;
        item.Item4 = parameter4;
        item.Item5 = parameter5;
        item.Item6 = parameter6;
        item.Item7 = parameter7;
        item.Item8 = parameter8;
        item.Item9 = parameter9;
        item.Item10 = parameter10;
        item.Item11 = parameter11;
        item.Item12 = parameter12;
        item.Item13 = parameter13;
        item.Item14 = parameter14;
        item.Item15 = parameter15;
        item.Item16 = parameter16;
        BeginInvoke(item);
    }

    protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> CreateDynamicItem(object[] parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
        // Here the accepted length is _parameterCount for sixteen types, so an array of 15
        // elements is rejected just as one of 17 is.
        if (parameter.Length != _parameterCount)
            throw new CoreCollectionTooLargeException(nameof(parameter));
        var item = _tupleInstancePool.GetInstance();
        item.SetAll(parameter);
        return item;
    }

    /// <summary>
    /// The tuple ends its trip here, and the invocator returns it to its pool.
    /// </summary>
    protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16> item) => _invocator.Invoke(item);
}
