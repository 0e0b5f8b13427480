/*
 * Holds the common part of a dispatcher signal: it describes the signal's parameter types and
 * routes flushing through a dispatcher queue. BeginFlush enqueues a single FlushTask, which is
 * created in the constructor and reused for every flush. When the dispatcher runs that task, it
 * calls the derived class's Flush. GetTypeInformation and the static empty lists give derived
 * classes ready-made parameter descriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

internal abstract class CoreDispatcherSignalBase
    : ICoreDispatcherSignalBase
{

    private readonly ICoreEnqueueOne<ICoreTask> _dispatcher;
    private readonly FlushTask _flushTask;

    public abstract int ParameterCount { get; }

    /// <summary>
    /// A shared empty list for signals without parameters, created once in the static constructor.
    /// </summary>
    protected static ICoreReadOnlyList<Type> EmptyParameterTypes { get; }

    public abstract IReadOnlyList<Type> ParameterTypes { get; }

    protected static ICoreReadOnlyList<TypeInfo> EmptyParameterTypeInfos { get; }

    public abstract IReadOnlyList<TypeInfo> ParameterTypeInfos { get; }

    public abstract bool IsCoalescingSignals { get; }

    public abstract eCoreDispatcherCoalesceMode CoalesceMode { get; }

    public abstract void DynamicInvoke(params object[] parameter);

    /// <summary>
    /// Returns the count, the given types, and their TypeInfo values. The type list wraps the
    /// passed array itself rather than a copy. An empty array yields zero and two empty lists.
    /// </summary>
    protected internal static (int ParameterCount, IReadOnlyList<Type> ParameterTypes, IReadOnlyList<TypeInfo> ParameterTypeInfos) GetTypeInformation(params Type[] parameterTypes)
    {
        if (parameterTypes is null) { throw new ArgumentNullException("parameterTypes"); }

        int numParameterTypes = parameterTypes.Length;
        TypeInfo[] parameterTypeInfos = new TypeInfo[numParameterTypes];
        for (int index = 0; index < numParameterTypes; index++)
        {
            // A null entry fails the whole call, so a partially filled result is never returned.
            parameterTypeInfos[index] = (parameterTypes[index] ?? throw new CoreArgumentIsNullOrEmptyException("parameterTypes")).GetTypeInfo();
        }

        return (numParameterTypes, new ReadOnlyCollection<Type>(parameterTypes), new ReadOnlyCollection<TypeInfo>(parameterTypeInfos));
    }

    protected abstract void Flush();

    static CoreDispatcherSignalBase()
    {
        EmptyParameterTypes = new CoreReadOnlyList<Type>(Type.EmptyTypes);
        EmptyParameterTypeInfos = new CoreReadOnlyList<TypeInfo>(Array.Empty<TypeInfo>());
    }

    protected CoreDispatcherSignalBase(ICoreEnqueueOne<ICoreTask> dispatcher)
    {
        _dispatcher = dispatcher;
        _flushTask = new FlushTask(this);
    }

    /// <summary>
    /// Each call enqueues the same task instance. The derived class controls how often it calls
    /// this.
    /// </summary>
    protected void BeginFlush()
    {
        _dispatcher.Enqueue(_flushTask);
    }


    /// <summary>
    /// A dispatcher task that only forwards to its owner's Flush, so one object per signal serves
    /// every flush.
    /// </summary>
    private sealed class FlushTask
        : ICoreTask
    {

        private readonly CoreDispatcherSignalBase _owner;

        internal FlushTask(CoreDispatcherSignalBase owner)
        {
            _owner = owner;
        }

        public void Run()
        {
            _owner.Flush();
        }

    }

}
