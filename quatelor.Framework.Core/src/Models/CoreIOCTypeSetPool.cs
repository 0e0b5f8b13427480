/*
 * Wraps a factory-created pool of type sets and forwards everything to it: GetInstance and Recycle
 * publicly, and thread safety and Clear through explicit interface members. Returned sets are
 * emptied by CoreIOCTypeSet.Cleanup, which is passed to the factory.
 */
namespace quatelor.Framework.Models
{
    using quatelor.Framework.Components;
    using quatelor.Framework.MemberTemplates;

    internal sealed class CoreIOCTypeSetPool : ICoreInstancePool<CoreIOCTypeSet>
    {
        private readonly ICoreInstancePool<CoreIOCTypeSet> _instancePool;

        bool ICoreIsThreadSafeProperty.IsThreadSafe => this._instancePool.IsThreadSafe;

        internal CoreIOCTypeSetPool(ICoreInstancePoolFactory instancePoolFactory)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope => reviewed
            this._instancePool = instancePoolFactory.CreateInstancePool<CoreIOCTypeSet>(null, 0, null, null, CoreIOCTypeSet.Cleanup);
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        /// <summary>
        /// Clearing the wrapper clears the inner pool itself, not any set currently handed out.
        /// </summary>
        void ICoreClear.Clear() => this._instancePool.Clear();

        public CoreIOCTypeSet GetInstance() => this._instancePool.GetInstance();

        public bool Recycle(CoreIOCTypeSet instance) => this._instancePool.Recycle(instance);
    }
}
