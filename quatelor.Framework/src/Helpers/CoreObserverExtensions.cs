using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreObserverExtensions.
    /// </summary>
    [PublicAPI]
    public static class CoreObserverExtensions
    {
        /// <summary>
        /// Returns the specified object exposed as a <see cref="ICoreAsyncObserver{TValue}"/>
        /// </summary>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns><see cref="ICoreAsyncObserver{TValue}"/> instance, or null if instance was null</returns>
        [return: NotNullIfNotNull("instance")]
        public static ICoreAsyncObserver<TValue>? AsAsyncObserver<TValue>(this IObserver<TValue>? instance) =>
            instance == null ? null : new CoreObserverWrapper<TValue>(instance);

        /// <summary>
        /// Returns the specified object exposed as an <see cref="IObserver{TValue}"/>
        /// </summary>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns><see cref="IObserver{TValue}"/> instance, or null if instance was null</returns>
        [return: NotNullIfNotNull("instance")]
        public static IObserver<TValue>? AsObserver<TValue>(this ICoreAsyncObserver<TValue>? instance) =>
            instance == null ? null : new CoreObserverWrapper<TValue>(instance);
    }
}
