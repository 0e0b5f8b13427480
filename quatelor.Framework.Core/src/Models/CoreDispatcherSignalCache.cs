/*
 * Holds one equality comparer and two pools, of queues and of hash sets, both built with that
 * comparer, so the queues and sets handed out compare items the same way the cache does.
 */
using System.Collections.Generic;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignalCache<TItem>
{
    private const int DefaultQueueCapacity = 10;

    #region Constructors

    internal CoreDispatcherSignalCache(ICoreInstancePoolFactory instancePoolFactory, IEqualityComparer<TItem> equalityComparer)
    {
        EqualityComparer = equalityComparer;

        ItemsQueuePool = instancePoolFactory.CreateInstancePool(
            () => new CoreQueue<TItem>(DefaultQueueCapacity, equalityComparer: equalityComparer),
            null,
            0,
            null,
            v => v.Capacity == DefaultQueueCapacity,
            v => v.Clear());
        ItemsSetPool = instancePoolFactory.CreateInstancePool(() => new HashSet<TItem>(equalityComparer), null, 0, null, null, v => v.Clear());
    }

    #endregion

    #region Properties / Indexers

    internal IEqualityComparer<TItem> EqualityComparer { get; }

    internal ICoreInstancePool<CoreQueue<TItem>> ItemsQueuePool { get; }

    internal ICoreInstancePool<HashSet<TItem>> ItemsSetPool { get; }

    #endregion
}
