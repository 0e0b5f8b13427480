using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CoreObservableExtensions.
    /// </summary>
    [PublicAPI]
    public static class CoreObservableExtensions
    {
        /// <summary>
        /// Returns the specified object exposed as a <see cref="ICoreAsyncObservable{TValue}"/>
        /// </summary>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns><see cref="ICoreAsyncObservable{TValue}"/> instance, or null if instance was null</returns>
        [return: NotNullIfNotNull("instance")]
        public static ICoreAsyncObservable<TValue>? AsAsyncObservable<TValue>(this IObservable<TValue>? instance) =>
            instance == null ? null : new CoreObservableWrapper<TValue>(instance);

        /// <summary>
        /// Returns the specified object exposed as an <see cref="IObservable{TValue}"/>
        /// </summary>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns><see cref="IObservable{TValue}"/> instance, or null if instance was null</returns>
        [return: NotNullIfNotNull("instance")]
        public static IObservable<TValue>? AsObservable<TValue>(this ICoreAsyncObservable<TValue>? instance) =>
            instance == null ? null : new CoreObservableWrapper<TValue>(instance);
    }
}
