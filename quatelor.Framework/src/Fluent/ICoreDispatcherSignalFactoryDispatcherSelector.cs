/*
 * Picks the ICoreEnqueueOne<ICoreTask> target, optionally with a typed or object-typed priority;
 * every overload returns the action-selection step.
 */
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    public interface ICoreDispatcherSignalFactoryDispatcherSelector
    {
        ICoreDispatcherSignalFactoryActionSelector On(ICoreEnqueueOne<ICoreTask> dispatcher);

        ICoreDispatcherSignalFactoryActionSelector On<TPriority>(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, TPriority priority);

        ICoreDispatcherSignalFactoryActionSelector DynamicOn(ICoreEnqueueOne<ICoreTask> dispatcher, object priority);
    }
}
