/*
 * Wraps a pool made by the factory and exposes it through the same pool interface, forwarding each
 * member to it. Callers rent with GetInstance and hand back with Recycle, and the cleanup callback
 * runs on the returned dictionary.
 */
namespace quatelor.Framework.Models
{
    using quatelor.Framework.Components;
    using quatelor.Framework.MemberTemplates;

    /// <summary>
    /// Pool of registration dictionaries, each cleared by CoreIOCRegistrationDictionary.Cleanup on
    /// recycle so it comes back empty.
    /// </summary>
    internal sealed class CoreIOCRegistrationDictionaryPool : ICoreInstancePool<CoreIOCRegistrationDictionary>
    {
        /// <summary>
        /// The wrapped pool holds the instances and runs the cleanup callback.
        /// </summary>
        private readonly ICoreInstancePool<CoreIOCRegistrationDictionary> _instancePool;

#pragma warning disable CA1033 // Interface methods should be callable by child types => reviewed
        /// <summary>
        /// Reports the wrapped pool's thread safety; this wrapper adds no locking of its own.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        bool ICoreIsThreadSafeProperty.IsThreadSafe => this._instancePool.IsThreadSafe;
#pragma warning restore CA1033 // Interface methods should be callable by child types

        internal CoreIOCRegistrationDictionaryPool(ICoreInstancePoolFactory instancePoolFactory)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope => reviewed
            // Only the cleanup delegate is supplied; the other settings are passed as null or
            // zero.
            this._instancePool = instancePoolFactory.CreateInstancePool<CoreIOCRegistrationDictionary>(null, 0, null, null, CoreIOCRegistrationDictionary.Cleanup);
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

#pragma warning disable CA1033 // Interface methods should be callable by child types => reviewed
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        void ICoreClear.Clear() => this._instancePool.Clear();
#pragma warning restore CA1033 // Interface methods should be callable by child types

        /// <summary>
        /// A dictionary starts empty whether new or reused: the constructor creates empty maps, and
        /// Cleanup empties reused ones.
        /// </summary>
        public CoreIOCRegistrationDictionary GetInstance() => this._instancePool.GetInstance();

        /// <summary>
        /// The result is the wrapped pool's Recycle result, passed through unchanged.
        /// </summary>
        public bool Recycle(CoreIOCRegistrationDictionary instance) => this._instancePool.Recycle(instance);
    }
}
