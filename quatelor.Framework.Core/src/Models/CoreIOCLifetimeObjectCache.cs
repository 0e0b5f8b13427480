using quatelor.Framework.MemberTemplates;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// The lifetime cache is intendet for lifetime objects only.
    /// Those are objects which need to be disposed at the end of a scope.
    /// Lifetime objects are members of the <see cref="GC.GetGeneration"/> 2 (Tenured).
    /// By referencing those objects, also their containing scopes
    /// will be moved to <see cref="GC.GetGeneration"/> 2 (Tenured).
    /// Short-lifetime or unity objects shall not be referenced by this cache to avoid eventual memory bloating or even leakage.
    /// </summary>
    internal sealed class CoreIOCLifetimeObjectCache : ICoreCapacity, ICoreFlush, ICorePushOne<object>
    {
        #region Constructors / Destructor

        /// <summary>
        /// Creates a new <see cref="CoreIOCLifetimeObjectCache"/> instance.
        /// </summary>
        /// <param name="chunkInstancePool">An instance pool for cached object chunks.</param>
        /// <param name="initialCapacity">The initialCapacity of the newly created cache.</param>
        internal CoreIOCLifetimeObjectCache(ICoreInstancePool<CoreStack<object>> chunkInstancePool, int initialCapacity)
        {
            _chunkInstancePool = chunkInstancePool;
            _lifetimeObjectChunks = new CoreStack<CoreStack<object>>(initialCapacity);
        }

        #endregion Constructors / Destructor



        #region Methods

        /// <summary>
        /// Gets the capacity of the internal stack which holds the chunks of objects.
        /// </summary>
        public int Capacity => _lifetimeObjectChunks.Capacity;

        /// <summary>
        /// Locks the object cache, this means any other process has to wait until the lock is released.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerStepThrough]
        private void EnterLock()
        {
            // The fast path takes the lock without spinning when it is free. This is a
            // non-reentrant spin lock, so Push and TryPopCurrentStack must never nest.
            if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            {
                return;
            }

            var spinWait = new SpinWait();
            do
            {
                spinWait.SpinOnce();
            }
            while (Interlocked.CompareExchange(ref _lockFlag, 1, 0) != 0);
        }

        /// <summary>
        /// Unlocks the object cache, this means any awaiting process can continue the Push operation.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerStepThrough]
        private void ExitLock()
        {
            // A plain write is enough to release because the field is volatile. Only the lock
            // holder may call this.
            _lockFlag = 0;
        }

        /// <summary>
        /// IDisposable wins when an item implements both interfaces. DisposeAsync is blocked on
        /// synchronously because Flush is synchronous.
        /// </summary>
        private static void DisposeItem(object item)
        {
            switch (item)
            {
                case IDisposable disposableItem:
                    disposableItem.Dispose();
                    break;

                case IAsyncDisposable asyncDisposableItem:
                    asyncDisposableItem.DisposeAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
            }
        }

        /// <summary>
        /// Disposes all disposable objects and cleans up all to release all references.
        /// </summary>
        public void Flush()
        {
            // Only the pop of a chunk happens under the lock. Items are disposed outside it, so a
            // Push running meanwhile opens a new chunk rather than waiting for the disposals.
            while (TryPopCurrentStack(out var currentStack))
            {
                // Items come off last-in first-out, so an object is disposed before the objects
                // pushed ahead of it.
                while (currentStack!.Pop(out var item))
                {
                    // A failing Dispose is swallowed so that the remaining items are still
                    // disposed and the chunk is still recycled.
                    try
                    {
                        DisposeItem(item!);
                    }
                    catch
                    {
                    }
                }

                // The emptied chunk goes back to the shared pool, and its cleanup resets the stack
                // pointer.
                _chunkInstancePool.Recycle(currentStack);
            }
        }

        /// <summary>
        /// Pushes an object to the cache which requires the object cache to be disposed at cleanup.
        /// </summary>
        /// <remarks>
        /// Be cautious when pushing object to this object cache.
        /// Every pushed item must keep all referenced objects in Gen2 memory.
        /// Which means, items which are pushed to this cache will never be garbage collected, exept the cache is flushed or disposed.
        /// </remarks>
        /// <param name="item"></param>
        public void Push(object item)
        {
            EnterLock();
            try
            {
                // A new chunk is taken when there is none yet or the top chunk is full. Earlier
                // chunks are never refilled.
                if (!_lifetimeObjectChunks.Peek(out var currentStack) || currentStack!.IsFull)
                {
                    currentStack = _chunkInstancePool.GetInstance();
                    _lifetimeObjectChunks.Push(currentStack);
                }

                currentStack!.Push(item);
            }
            finally
            {
                ExitLock();
            }
        }

        private bool TryPopCurrentStack([MaybeNullWhen(false)] out CoreStack<object> currentStack)
        {
            EnterLock();
            try
            {
                return _lifetimeObjectChunks.Pop(out currentStack);
            }
            finally
            {
                ExitLock();
            }
        }

        #endregion Methods



        #region Fields

        #region synchronization

        private readonly ICoreInstancePool<CoreStack<object>> _chunkInstancePool;

        #endregion synchronization

        /// <summary>
        /// The stack of current object chunks of cached objects.
        /// This stack grows and allows individual sizes for stack chunks.
        /// </summary>
        private readonly CoreStack<CoreStack<object>> _lifetimeObjectChunks;

        private volatile int _lockFlag;

        #endregion Fields
    }
}
