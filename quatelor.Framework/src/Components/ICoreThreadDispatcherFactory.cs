/*
 * Creates thread dispatchers, each returned inside an ICoreOwnerToken. The two generic overloads
 * describe the priority set differently: one walks it through a step function, the other lists it
 * outright. The non-generic overload takes no priority options at all.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Components
{
    public interface ICoreThreadDispatcherFactory
    {
        /// <summary>
        /// getNextHigherPriority maps a priority to a tuple. A false hasHigherPriority marks the
        /// top of the chain, so for levels Low, Medium and High, passing High yields (false, _).
        /// Every parameter is optional; useDedicatedThread defaults to true.
        /// </summary>
        ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(NCObject p0 = null, bool useDedicatedThread = true, int? initialCapacityPerPriority = null, Func<TPriority> getDefaultPriority = null, Func<TPriority, (bool hasHigherPriority, TPriority higherPriority)> getNextHigherPriority = null, IComparer<TPriority> priorityComparer = null, IEqualityComparer<TPriority> priorityEqualityComparer = null);
        /// <summary>
        /// Here the priorities are supplied as an explicit sequence instead of a step function, so
        /// this overload has no getNextHigherPriority parameter.
        /// </summary>
        ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(IEnumerable<TPriority> priorities, NCObject p1 = null, bool useDedicatedThread = true, int? initialCapacityPerPriority = null, Func<TPriority> getDefaultPriority = null, IComparer<TPriority> priorityComparer = null, IEqualityComparer<TPriority> priorityEqualityComparer = null);
        ICoreOwnerToken<ICoreThreadDispatcher> CreateDispatcher(NCObject p0 = null, bool useDedicatedThread = true, int? initialCapacityPerPriority = null);
    }
}
