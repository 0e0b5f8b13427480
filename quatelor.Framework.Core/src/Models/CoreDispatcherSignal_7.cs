using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;


#if NET5_0
#nullable enable
#endif


namespace quatelor.Framework.Models;




// Sets the parameters using the Item properties
internal sealed class CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> :
    CoreDispatcherSignalBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>>,
    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly int _parameterCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<Type> _parameterTypes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IReadOnlyList<TypeInfo> _parameterTypeInfos;

    private readonly ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> _tupleInstancePool;
    private readonly CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> _invocator;
    
    static CoreDispatcherSignal()
    {
        (_parameterCount, _parameterTypes, _parameterTypeInfos) = GetTypeInformation(typeof(TParameter1),
            typeof(TParameter2),
            typeof(TParameter3),
            typeof(TParameter4),
            typeof(TParameter5),
            typeof(TParameter6),
            typeof(TParameter7));
    }
    
    
    public override int ParameterCount
    {
        get
        {
            return _parameterCount;
        }
    }

    public override IReadOnlyList<Type> ParameterTypes
    {
        get
        {
            return _parameterTypes;
        }
    }

    public override IReadOnlyList<TypeInfo> ParameterTypeInfos
    {
        get
        {
            return _parameterTypeInfos;
        }
    }
    
    internal CoreDispatcherSignal(ICoreEnqueueOne<ICoreTask> dispatcher,
        ICoreLockFactory lockFactory,
        CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> signalCache,
        ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> tupleInstancePool,
        CoreDispatcherSignalInvocatorBase<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>> invocator,
        eCoreDispatcherCoalesceMode? coalesceMode)
        : base(dispatcher, lockFactory, signalCache, coalesceMode)
    {
        _tupleInstancePool = tupleInstancePool;
        _invocator = invocator;
    }
    
        
            
    public void Invoke(TParameter1 parameter1,
        TParameter2 parameter2,
        TParameter3 parameter3,
        TParameter4 parameter4,
        TParameter5 parameter5,
        TParameter6 parameter6,
        TParameter7 parameter7)
    {
        var item = _tupleInstancePool.GetInstance();
        item.Item1 = parameter1;
        item.Item2 = parameter2;
        item.Item3 = parameter3;
        item.Item4 = parameter4;
        item.Item5 = parameter5;
        item.Item6 = parameter6;
        item.Item7 = parameter7;
        BeginInvoke(item);
    }



    protected override CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> CreateDynamicItem(object?[] parameter)
    {
        if (parameter is null) throw new ArgumentNullException(nameof(parameter));
        if (parameter.Length != _parameterCount) throw new CoreCollectionTooLargeException(nameof(parameter));
        var item = _tupleInstancePool.GetInstance();
        item.SetAll(parameter);
        return item;
    }

    protected override void EndInvoke(CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> item)
    {
        _invocator.Invoke(item);
    }
}
