/*
 * Holds an instance together with an async callback and runs that callback at most once on the
 * first Dispose or DisposeAsync. Interlocked.Exchange takes the callback out of its field, so only
 * one caller ever runs it. The instance reference is cleared before the call, so the token keeps
 * nothing alive afterwards.
 */
using quatelor.Framework.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Async counterpart of CoreRelayToken&lt;TInterface, TClass&gt;: the instance is exposed as
    /// TInterface and passed as TClass to the async callback, which runs once.
    /// </summary>
    internal sealed class CoreAsyncRelayToken<TInterface, TClass>
        : CoreOwnerToken, ICoreOwnerToken<TInterface>
        where TClass : TInterface
    {
        private TClass _instance;
        /// <summary>
        /// A single field holds either delegate shape; null means the callback has already been
        /// taken.
        /// </summary>
        private volatile Delegate? _callback;

        public TInterface Instance => _instance;

        internal CoreAsyncRelayToken(TClass instance, Func<TClass, Task> callback)
            : this(instance, (Delegate) callback) { }

        internal CoreAsyncRelayToken(TClass instance, Func<TClass, ValueTask> callback)
            : this(instance, (Delegate) callback) { }

        /// <summary>
        /// Both public constructors cast to Delegate so that they land here.
        /// </summary>
        private CoreAsyncRelayToken(TClass instance, Delegate callback)
        {
            _instance = instance;
            _callback = callback;
        }

        /// <summary>
        /// A ValueTask is turned into a Task, so both dispose paths handle one type.
        /// </summary>
        private static Task Invoke(Delegate callback, TClass instance) => callback switch
        {
            Func<TClass, ValueTask> valueTaskDelegate => valueTaskDelegate(instance).AsTask(),
            Func<TClass, Task> taskDelegate => taskDelegate(instance),
            _ => throw new CoreTypeNotSupportedException(callback.GetType())
        };

        protected override void Dispose(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            TClass instance = _instance;
            _instance = default!;

            try
            {
                // Wait blocks until the callback finishes and wraps any failure in
                // AggregateException, so the throw below passes on the innermost exception
                // instead.
                Invoke(callback, instance).Wait();
            }
            catch(AggregateException exception) when (!suppressExceptions)
            {
                throw exception.GetBaseException();
            }
            catch when (suppressExceptions) { }
        }

        /// <summary>
        /// Awaiting the task surfaces the callback's exception directly, without the
        /// AggregateException wrapper of the sync path.
        /// </summary>
        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            TClass instance = _instance;
            _instance = default!;

            try
            {
                await Invoke(callback, instance).ConfigureAwait(false);
            }
            catch when (suppressExceptions) { }
        }

        /// <summary>
        /// This skips disposal on finalize and returns the instance, which is default if the token
        /// has already been disposed.
        /// </summary>
        public TInterface SkipDisposeOnFinalize()
        {
            base.SkipDisposeOnFinalize();
            return Instance;
        }
    }
}
