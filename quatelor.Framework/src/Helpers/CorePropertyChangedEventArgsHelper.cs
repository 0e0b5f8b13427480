using JetBrains.Annotations;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CorePropertyChangedEventArgsHelper.
    /// </summary>
    [PublicAPI]
    public static class CorePropertyChangedEventArgsHelper
    {
        #region ReadOnly

        /// <summary>
        /// A null property name conventionally means all properties changed, so one instance serves
        /// every such event.
        /// </summary>
        private static readonly PropertyChangedEventArgs _defaultEventArgs = new(null);

        /// <summary>
        /// Ordinal comparison means property names differing only in case get separate instances.
        /// </summary>
        private static readonly ConcurrentDictionary<string, PropertyChangedEventArgs> _sharedEventArgs =
            new(StringComparer.Ordinal);

        #endregion

        #region Methods

        /// <summary>
        /// Returns a shared <see cref="PropertyChangedEventArgs"/> for the specified property name,
        /// or a default one if the name is null.
        /// </summary>
        /// <remarks>
        /// Shared instances allow event arguments to be reused without allocations.
        /// Consumers must treat the returned instance as immutable and must not modify it.
        /// </remarks>
        public static PropertyChangedEventArgs GetShared(string? propertyName) => propertyName == null
            ? _defaultEventArgs
            : _sharedEventArgs.GetOrAdd(propertyName, CreateShared);

        private static PropertyChangedEventArgs CreateShared(string? propertyName) => new(propertyName);

        #endregion
    }
}
