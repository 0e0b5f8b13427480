/*
 * Starts a fluent signal definition for a class TInstance by choosing the dispatcher that tasks
 * are enqueued on. Every overload returns the same action selector, so this choice does not change
 * the next step of the chain.
 */
using System;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreDispatcherSignalFactoryDispatcherSelector<TInstance> where TInstance : class
{
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On(ICoreEnqueueOne<ICoreTask> dispatcher);
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On(Func<TInstance, ICoreEnqueueOne<ICoreTask>> dispatcherSelector);
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, TPriority priority);
    /// <summary>
    /// The dispatcher and the priority are chosen independently. Here each instance picks its own
    /// dispatcher, for example x =&gt; x.Queue, while every signal uses one fixed priority such as
    /// 5.
    /// </summary>
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector, TPriority priority);
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, Func<TInstance, TPriority> prioritySelector);
    ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector, Func<TInstance, TPriority> prioritySelector);
}
