/*
 * Wraps an instance pool of object caches built by the given factory and forwards every call to
 * it. GetInstance hands out a cache, Recycle gives one back, and Clear and IsThreadSafe report or
 * act on the inner pool.
 */
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// An object cache pool to provide individual cache instances for referenced instances of the <see cref="CoreIOCContainer"/>.
    /// </summary>
    internal sealed class CoreIOCObjectCachePool : ICoreInstancePool<CoreIOCObjectCache>, ICoreClear, ICoreIsThreadSafeProperty
    {
        #region Properties

        [ExcludeFromCodeCoverage]
        bool ICoreIsThreadSafeProperty.IsThreadSafe => _instancePool.IsThreadSafe;

        #endregion Properties

        #region Constructors / Destructor

        internal CoreIOCObjectCachePool(ICoreInstancePoolFactory instancePoolFactory)
        {
            // CoreIOCObjectCache.Cleanup sits in the position where the lifetime cache pool passes
            // its cleanup callbacks, so a cache taken back can be emptied before reuse.
            _instancePool = instancePoolFactory.CreateInstancePool<CoreIOCObjectCache>(null, 0, null, null, CoreIOCObjectCache.Cleanup, true);
        }

        #endregion Constructors / Destructor

        #region Methods

        [ExcludeFromCodeCoverage]
        void ICoreClear.Clear()
        {
            _instancePool.Clear();
        }

        public CoreIOCObjectCache GetInstance()
        {
            return _instancePool.GetInstance();
        }

        /// <summary>
        /// The inner pool's result is returned unchanged; false means the instance was not taken
        /// back.
        /// </summary>
        public bool Recycle(CoreIOCObjectCache instance)
        {
            return _instancePool.Recycle(instance);
        }

        #endregion Methods

        #region Fields

        private readonly ICoreInstancePool<CoreIOCObjectCache> _instancePool;

        #endregion Fields
    }
}
