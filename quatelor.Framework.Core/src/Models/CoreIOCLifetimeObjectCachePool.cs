using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// A pool to keep a referenced instance pool for object chunks and individual caches.
    /// The chunks stack has a capacity to hold all referenced object in Gen2 Memory. Full chunks are pushed to the individual cache stack.
    /// The capacity of the individual caches is also limited to keep the number of Gen2 referenced objects low.
    /// </summary>
    internal sealed class CoreIOCLifetimeObjectCachePool
    {
        /// <summary>
        /// At most 1000 chunks are buffered in the pool. A cache's chunk stack is also created with
        /// 1000 slots, so CacheCapacity reuses this value.
        /// </summary>
        private const int MaxChunkBufferCount = 1000;
        /// <summary>
        /// Each chunk holds up to 10000 objects, so one cache holds 1000 × 10000 = 10,000,000
        /// objects before its chunk stack must grow.
        /// </summary>
        private const int ChunkCapacity = 10000;
        private const int CacheCapacity = MaxChunkBufferCount;
        private readonly ICoreInstancePool<CoreStack<object>> _chunkInstancePool;
        private readonly ICoreInstancePool<CoreIOCLifetimeObjectCache> _cacheInstancePool;

        /// <summary>
        /// Creates a new <see cref="CoreIOCLifetimeObjectCachePool"/>.
        /// </summary>
        /// <param name="instancePoolFactory">The instance pool factory to create instance pools for chunks and caches via this pool.</param>
        internal CoreIOCLifetimeObjectCachePool(ICoreInstancePoolFactory instancePoolFactory)
        {
            // Chunks are pooled with a buffer of MaxChunkBufferCount. Caches are pooled with 0
            // passed in that position.
            _chunkInstancePool = instancePoolFactory.CreateInstancePool(CreateChunk, null, MaxChunkBufferCount, null, CanRecycleChunk, CleanupChunk, true);
            _cacheInstancePool = instancePoolFactory.CreateInstancePool(CreateCache, null, 0, null, CanRecycleCache, CleanupCache, true);
        }

        private static CoreStack<object> CreateChunk()
        {
            return new CoreStack<object>(ChunkCapacity, eCoreTriState.True);
        }

        private static bool CanRecycleChunk(CoreStack<object> chunk)
        {
            // A chunk whose capacity differs from ChunkCapacity is not taken back by the pool.
            return chunk.Capacity == ChunkCapacity; // chunks are always created with the full ChunkCapacity, which means all chunks may be recycled
        }

        private static void CleanupChunk(CoreStack<object> chunk)
        {
            chunk.Clear(); // reset the stack pointer
        }

        private static bool CanRecycleCache(CoreIOCLifetimeObjectCache cache)
        {
            // A cache whose chunk stack grew beyond CacheCapacity is not recycled, which keeps
            // oversized caches out of the pool.
            return cache.Capacity == CacheCapacity;
        }

        private static void CleanupCache(CoreIOCLifetimeObjectCache cache)
        {
            // The cache is flushed on recycle, so pooled caches hold no lifetime objects and their
            // chunks return to the chunk pool.
            cache.Flush();
        }

        internal CoreIOCLifetimeObjectCache GetCache()
        {
            return _cacheInstancePool.GetInstance();
        }

        internal void RecycleCache(CoreIOCLifetimeObjectCache cache)
        {
            // Even when the pool rejects the cache, it is still flushed so that its objects are
            // disposed at the end of the scope.
            if (!_cacheInstancePool.Recycle(cache)) // if not able to recycle a cache instance, then it may be flushed at least
            {
                cache.Flush();
            }
        }

        private CoreIOCLifetimeObjectCache CreateCache()
        {
            // Every cache shares the one chunk pool, so chunks move between caches.
            return new CoreIOCLifetimeObjectCache(_chunkInstancePool, CacheCapacity);
        }
    }
}
