/*
 * Creates thread dispatchers over a SynchronizationContext, each returned inside an owner token,
 * either without priorities or with a priority type.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreSynchronizationContextDispatcherFactory
{
    ICoreOwnerToken<ICoreThreadDispatcher> CreateDispatcher(SynchronizationContext synchronizationContext, NCObject? p1 = null, int? initialCapacityPerPriority = null);
    /// <summary>
    /// Priorities come either from callbacks for the default and the next-higher priority, the
    /// latter reporting success along with the next value, or from an explicit priority list. The
    /// comparers are optional.
    /// </summary>
    ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(SynchronizationContext synchronizationContext, NCObject? p1 = null, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, Func<TPriority, (bool Success, TPriority NextPriority)>? getNextHigherPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TPriority>? priorityEqualityComparer = null);
    ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(SynchronizationContext synchronizationContext, IEnumerable<TPriority>? priorities, NCObject? p2 = null, int? initialCapacityPerPriority = null, Func<TPriority>? getDefaultPriority = null, IComparer<TPriority>? priorityComparer = null, IEqualityComparer<TPriority>? priorityEqualityComparer = null);
}
