/*
 * Stores instances in a thread-safe dictionary keyed by any object, so an instance built once
 * under a key is returned by later lookups. Cleanup empties the dictionary, so a pooled cache can
 * be reused without keeping earlier instances reachable.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// An object cache to store referenced instances of the <see cref="CoreIOCContainer"/>.
    /// </summary>
    internal sealed class CoreIOCObjectCache
    {
        #region Methods

        internal static void Cleanup(CoreIOCObjectCache instance)
        {
            instance._instanceByKey.Clear();
        }

        internal bool TryGet(object key, [MaybeNullWhen(false)] out object instance)
        {
            return _instanceByKey.TryGetValue(key, out instance);
        }

        /// <summary>
        /// Under concurrent calls for one key, the factory may run more than once, but only one
        /// result is stored and returned.
        /// </summary>
        internal object GetOrAdd(object key, Func<object, object> instanceFactory)
        {
            return _instanceByKey.GetOrAdd(key, instanceFactory);
        }

        #endregion Methods

        #region Constructors / Destructor

        public CoreIOCObjectCache()
        {
            _instanceByKey = new ConcurrentDictionary<object, object>();
        }

        #endregion Constructors / Destructor

        #region Fields

        private readonly ConcurrentDictionary<object, object> _instanceByKey;

        #endregion Fields
    }
}
