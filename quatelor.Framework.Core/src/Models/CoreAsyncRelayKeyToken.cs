/*
 * Run a stored asynchronous callback when an owner token is disposed, optionally handing it a key,
 * an Instance value or both. Each token first claims disposal atomically, clears its stored
 * references, then invokes the callback once; later dispose calls return without doing anything.
 * The synchronous Dispose picks the delegate form by type test, blocks on the resulting task and
 * rethrows the innermost exception instead of the AggregateException that Wait throws.
 * DisposeAsync awaits the callback instead, and with suppressExceptions set both paths discard any
 * failure.
 */
using quatelor.Framework.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
    internal sealed class CoreAsyncRelayKeyToken<TKey, TInstance>
        : CoreOwnerToken, ICoreOwnerToken<TInstance>
    {
        private Delegate? _callback;

        /// <summary>
        /// ValueTask results are converted with AsTask so that one Wait call serves all four
        /// delegate shapes.
        /// </summary>
        private static void Invoke(Delegate callback, TKey key, TInstance instance)
        {
            Task task;

            if(callback is Func<TKey, ValueTask> valueTaskDelegate)
                task = valueTaskDelegate(key).AsTask();
            else if(callback is Func<TKey, Task> taskDelegate)
                task = taskDelegate(key);
            else if(callback is Func<TKey, TInstance, ValueTask> valueTaskDelegateWithInstance)
                task = valueTaskDelegateWithInstance(key, instance).AsTask();
            else if(callback is Func<TKey, TInstance, Task> taskDelegateWithInstance)
                task = taskDelegateWithInstance(key, instance);
            else
                throw new CoreTypeNotSupportedException(callback.GetType());

            // Blocks the calling thread until the callback finishes; a faulted task throws an
            // AggregateException here.
            task.Wait();
        }

        /// <summary>
        /// Awaiting rethrows the callback's exception directly, so this path needs no unwrapping.
        /// </summary>
        private static async ValueTask InvokeAsync(Delegate callback, TKey key, TInstance instance)
        {
            if(callback is Func<TKey, ValueTask> valueTaskDelegate)
                await valueTaskDelegate(key).ConfigureAwait(false);
            else if(callback is Func<TKey, Task> taskDelegate)
                await taskDelegate(key).ConfigureAwait(false);
            else if(callback is Func<TKey, TInstance, ValueTask> valueTaskDelegateWithInstance)
                await valueTaskDelegateWithInstance(key, instance).ConfigureAwait(false);
            else if(callback is Func<TKey, TInstance, Task> taskDelegateWithInstance)
                await taskDelegateWithInstance(key, instance).ConfigureAwait(false);
            else
                throw new CoreTypeNotSupportedException(callback.GetType());
        }

        /// <summary>
        /// _key and Instance may be value types, so disposal is claimed through the separate
        /// _disposeFlag rather than by exchanging a reference field; 0 means live and 1 means
        /// claimed.
        /// </summary>
        private TKey _key;
        private volatile Int32 _disposeFlag;
        public TInstance Instance { get; private set; }

        /// <summary>
        /// The four constructors fix which delegate shapes can be stored; each forwards to the
        /// private constructor as a plain Delegate.
        /// </summary>
        internal CoreAsyncRelayKeyToken(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback)
            : this(key, instance, (Delegate) callback) { }

        internal CoreAsyncRelayKeyToken(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback)
            : this(key, instance, (Delegate) callback) { }

        internal CoreAsyncRelayKeyToken(TKey key, TInstance instance, Func<TKey, Task> callback)
            : this(key, instance, (Delegate) callback) { }

        internal CoreAsyncRelayKeyToken(TKey key, TInstance instance, Func<TKey, ValueTask> callback)
            : this(key, instance, (Delegate) callback) { }

        private CoreAsyncRelayKeyToken(TKey key, TInstance instance, Delegate callback)
        {
            Instance = instance;
            _key = key;
            _callback = callback;
            _disposeFlag = 0;
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            // Only the caller that moves the flag from 0 to 1 goes on; every other call,
            // concurrent or later, returns at once.
            if(Interlocked.CompareExchange(ref _disposeFlag, 1, 0) != 0)
                return;

            Delegate? callback = _callback;
            TKey key = _key;
            TInstance instance = Instance;

            // The fields are cleared before the callback runs, so the token drops its references
            // even when the callback throws.
            _callback = null;
            _key = default!;
            Instance = default!;

            // With suppression, the callback's failure and an unsupported-type exception are both
            // swallowed.
            if(suppressExceptions)
            {
                try
                {
                    Invoke(callback!, key, instance);
                }
                catch { }
            }
            else
            {
                try
                {
                    Invoke(callback!, key, instance);
                }
                catch(AggregateException exception)
                {
                    // Rethrows the innermost exception instead of the Wait wrapper, so callers can
                    // catch the callback's own exception type.
                    throw exception.GetBaseException()!;
                }
            }
        }

        /// <summary>
        /// Claims and clears exactly as Dispose does; a failure propagates unchanged unless
        /// suppressExceptions is set.
        /// </summary>
        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.CompareExchange(ref _disposeFlag, 1, 0) != 0)
                return;

            Delegate? callback = _callback;
            TKey key = _key;
            TInstance instance = Instance;

            _callback = null;
            _key = default!;
            Instance = default!;

            if(suppressExceptions)
            {
                try
                {
                    await InvokeAsync(callback!, key, instance).ConfigureAwait(false);
                }
                catch { }
            }
            else await InvokeAsync(callback!, key, instance).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns Instance after the base call; once the token is disposed this is default.
        /// </summary>
        public TInstance SkipDisposeOnFinalize()
        {
            base.SkipDisposeOnFinalize();
            return Instance;
        }
    }

    /// <summary>
    /// Relay token without key or instance: only parameterless Task or ValueTask callbacks are
    /// accepted.
    /// </summary>
    internal sealed class CoreAsyncRelayToken
        : CoreOwnerToken
    {
        /// <summary>
        /// The reference itself marks the state: exchanging it for null claims disposal, so a
        /// second call finds null and returns.
        /// </summary>
        private volatile Delegate? _callback;

        private static void Invoke(Delegate callback)
        {
            Task task;

            // Func<ValueTask> and Func<Task> are distinct delegate types, so at most one test
            // matches.
            if(callback is Func<ValueTask> valueTaskDelegate)
                task = valueTaskDelegate().AsTask();
            else if(callback is Func<Task> taskDelegate)
                task = taskDelegate();
            else
                throw new CoreTypeNotSupportedException(callback.GetType());

            task.Wait();
        }

        private static async ValueTask InvokeAsync(Delegate callback)
        {
            if(callback is Func<ValueTask> valueTaskDelegate)
                await valueTaskDelegate().ConfigureAwait(false);
            else if(callback is Func<Task> taskDelegate)
                await taskDelegate().ConfigureAwait(false);
            else
                throw new CoreTypeNotSupportedException(callback.GetType());
        }

        internal CoreAsyncRelayToken(Func<Task> callback)
            : this((Delegate) callback) { }

        internal CoreAsyncRelayToken(Func<ValueTask> callback)
            : this((Delegate) callback) { }

        private CoreAsyncRelayToken(Delegate callback)
            => _callback = callback;

        protected override void Dispose(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            if(suppressExceptions)
            {
                try
                {
                    Invoke(callback);
                }
                catch { }
            }
            else
            {
                try
                {
                    Invoke(callback);
                }
                catch(AggregateException exception)
                {
                    // As in the keyed token, the Wait wrapper is stripped before rethrowing.
                    throw exception.GetBaseException()!;
                }
            }
        }

        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            if(suppressExceptions)
            {
                try
                {
                    await InvokeAsync(callback).ConfigureAwait(false);
                }
                catch { }
            }
            else await InvokeAsync(callback).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Accepts callbacks with or without the Instance argument and keeps the value until disposal
    /// claims the callback.
    /// </summary>
    internal sealed class CoreAsyncRelayToken<TInstance>
        : CoreOwnerToken, ICoreOwnerToken<TInstance>
    {
        private volatile Delegate? _callback;

        private static void Invoke(Delegate callback, TInstance instance)
        {
            Task task;

            // The parameterless forms are tested first and ignore Instance; the others receive the
            // value captured at dispose time.
            if(callback is Func<ValueTask> valueTaskDelegate)
                task = valueTaskDelegate().AsTask();
            else if(callback is Func<Task> taskDelegate)
                task = taskDelegate();
            else if(callback is Func<TInstance, ValueTask> valueTaskDelegateWithInstance)
                task = valueTaskDelegateWithInstance(instance).AsTask();
            else if(callback is Func<TInstance, Task> taskDelegateWithInstance)
                task = taskDelegateWithInstance(instance);
            else
                throw new CoreTypeNotSupportedException(callback.GetType());

            task.Wait();
        }

        private static async ValueTask InvokeAsync(Delegate callback, TInstance instance)
        {
            if(callback is Func<ValueTask> valueTaskDelegate)
                await valueTaskDelegate().ConfigureAwait(false);
            else if(callback is Func<Task> taskDelegate)
                await taskDelegate().ConfigureAwait(false);
            else if(callback is Func<TInstance, ValueTask> valueTaskDelegateWithInstance)
                await valueTaskDelegateWithInstance(instance).ConfigureAwait(false);
            else if(callback is Func<TInstance, Task> taskDelegateWithInstance)
                await taskDelegateWithInstance(instance).ConfigureAwait(false);
            else
                throw new CoreTypeNotSupportedException(callback.GetType());
        }

        public TInstance Instance { get; private set; }

        internal CoreAsyncRelayToken(TInstance instance, Func<Task> callback)
            : this(instance, (Delegate) callback) { }

        internal CoreAsyncRelayToken(TInstance instance, Func<ValueTask> callback)
            : this(instance, (Delegate) callback) { }

        internal CoreAsyncRelayToken(TInstance instance, Func<TInstance, Task> callback)
            : this(instance, (Delegate) callback) { }

        internal CoreAsyncRelayToken(TInstance instance, Func<TInstance, ValueTask> callback)
            : this(instance, (Delegate) callback) { }

        private CoreAsyncRelayToken(TInstance instance, Delegate callback)
        {
            Instance = instance;
            _callback = callback;
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            // Instance is read only after the exchange succeeded, so just the claiming caller
            // captures it before it is cleared.
            TInstance instance = Instance;
            Instance = default!;

            if(suppressExceptions)
            {
                try
                {
                    Invoke(callback, instance);
                }
                catch { }
            }
            else
            {
                try
                {
                    Invoke(callback, instance);
                }
                catch(AggregateException exception)
                {
                    throw exception.GetBaseException()!;
                }
            }
        }

        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _callback, null) is not Delegate callback)
                return;

            TInstance instance = Instance;
            Instance = default!;

            if(suppressExceptions)
            {
                try
                {
                    await InvokeAsync(callback, instance).ConfigureAwait(false);
                }
                catch { }
            }
            else await InvokeAsync(callback, instance).ConfigureAwait(false);
        }

        /// <summary>
        /// After disposal this returns default, because Instance was cleared.
        /// </summary>
        public TInstance SkipDisposeOnFinalize()
        {
            base.SkipDisposeOnFinalize();
            return Instance;
        }
    }
}
