/*
 * Dispose either a list of IAsyncDisposable objects or a single one, with generic variants that
 * also carry an Instance value. Each token swaps its target to null with Interlocked.Exchange, so
 * only the first of any concurrent or repeated Dispose or DisposeAsync calls does work. The
 * synchronous path blocks on DisposeAsync only when an object has no synchronous route, and
 * suppressExceptions decides whether failures are dropped or raised.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
    internal class CoreAsyncDisposeManyToken
        : CoreOwnerToken
    {
        /// <summary>
        /// Becomes null once disposal has started; the exchange on this field makes disposal run at
        /// most once.
        /// </summary>
        private IReadOnlyList<IAsyncDisposable>? _toDispose;

        internal CoreAsyncDisposeManyToken(IReadOnlyList<IAsyncDisposable> toDispose)
            => _toDispose = toDispose;

        protected override void Dispose(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _toDispose, null) is not IReadOnlyList<IAsyncDisposable> disposables)
                return;

            Int32 numberOfObjects = disposables.Count;
            // Stays null when nothing fails, so no list is allocated.
            List<Exception>? exceptions = null;

            for(Int32 i = 0; i<numberOfObjects; i++)
            {
                // Null entries fail this pattern and are skipped without error.
                if(disposables[i] is IAsyncDisposable disposable)
                    try
                    {
                        // Owner tokens get their own Dispose overload so suppressExceptions
                        // reaches nested tokens; plain IDisposable objects are preferred over
                        // blocking on DisposeAsync.
                        if(disposable is ICoreOwnerToken ownerToken)
                        {
                            ownerToken.Dispose(Framework.NCObject.Null, suppressExceptions);
                        }
                        else if(disposable is IDisposable realDisposable)
                        {
                            realDisposable.Dispose();
                        }
                        else
                            disposable.DisposeAsync().AsTask().Wait();
                    }
                    catch(Exception exception)
                    {
                        // With suppression a failure is dropped; otherwise it is collected and the
                        // remaining objects are still disposed. The capacity numberOfObjects-i
                        // covers every object left: with 5 objects and the first failure at i=2,
                        // room for 3 is reserved. A failure from the blocking Wait arrives wrapped
                        // in an AggregateException.
                        if(suppressExceptions)
                            continue;

                        (exceptions ??= new List<Exception>(numberOfObjects-i)).Add(exception);
                    }
            }

            // Collected failures surface together only after every object has had its turn.
            if(exceptions is not null)
                throw new AggregateException(exceptions);
        }

        /// <summary>
        /// Same loop as Dispose, but every object that is not an owner token is awaited through
        /// DisposeAsync, even if it also implements IDisposable.
        /// </summary>
        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _toDispose, null) is not IReadOnlyList<IAsyncDisposable> disposables)
                return;

            Int32 numberOfObjects = disposables.Count;
            List<Exception>? exceptions = null;

            for(Int32 i = 0; i<numberOfObjects; i++)
            {
                if(disposables[i] is IAsyncDisposable disposable)
                    try
                    {
                        if(disposable is ICoreOwnerToken ownerToken)
                            await ownerToken.DisposeAsync(Framework.NCObject.Null, suppressExceptions).ConfigureAwait(false);
                        else await disposable.DisposeAsync().ConfigureAwait(false);
                    }
                    catch(Exception exception)
                    {
                        if(suppressExceptions)
                            continue;

                        (exceptions ??= new List<Exception>(numberOfObjects-i)).Add(exception);
                    }
            }

            if(exceptions is not null)
                throw new AggregateException(exceptions);
        }
    }

    /// <summary>
    /// Instance is reset to default before the objects are disposed.
    /// </summary>
    internal sealed class CoreAsyncDisposeManyToken<TInstance>
        : CoreAsyncDisposeManyToken, ICoreOwnerToken<TInstance>
    {
        public TInstance Instance { get; private set; }

        internal CoreAsyncDisposeManyToken(TInstance instance, IReadOnlyList<IAsyncDisposable> toDispose)
            : base(toDispose)
            => Instance = instance;

        protected override void Dispose(Boolean suppressExceptions)
        {
            Instance = default!;
            base.Dispose(suppressExceptions);
        }

        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            Instance = default!;
            await base.DisposeAsync(suppressExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns Instance after the base call; once disposed this is default.
        /// </summary>
        public TInstance SkipDisposeOnFinalize()
        {
            base.SkipDisposeOnFinalize();
            return Instance;
        }
    }

    internal class CoreAsyncDisposeSingleToken
        : CoreOwnerToken
    {
        /// <summary>
        /// Volatile, and swapped to null by the first dispose call so later calls return at once.
        /// </summary>
        private volatile IAsyncDisposable? _toDispose;

        internal CoreAsyncDisposeSingleToken(IAsyncDisposable toDispose)
            => _toDispose = toDispose;

        protected override void Dispose(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _toDispose, null) is not IAsyncDisposable disposable)
                return;

            // Here owner tokens are not tested for separately: they go through IDisposable or a
            // blocking DisposeAsync, and any exception is discarded.
            if(suppressExceptions)
            {
                try
                {
                    if(disposable is IDisposable realDisposable)
                        realDisposable.Dispose();
                    else disposable.DisposeAsync().AsTask().Wait();
                }
                catch { }
            }
            else
            {
                // Owner tokens receive null and false; other objects follow the
                // IDisposable-then-blocking order, and a failure from Wait propagates still
                // wrapped in an AggregateException.
                if(disposable is ICoreOwnerToken ownerToken)
                    ownerToken.Dispose(null, false);
                else if(disposable is IDisposable realDisposable)
                    realDisposable.Dispose();
                else disposable.DisposeAsync().AsTask().Wait();
            }
        }

        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            if(Interlocked.Exchange(ref _toDispose, null) is not IAsyncDisposable disposable)
                return;

            // The suppressing branch awaits DisposeAsync directly for every object, owner tokens
            // included.
            if(suppressExceptions)
            {
                try
                {
                    await disposable.DisposeAsync().ConfigureAwait(false);
                }
                catch { }
            }
            else
            {
                if(disposable is ICoreOwnerToken ownerToken)
                    await ownerToken.DisposeAsync(null, false).ConfigureAwait(false);
                else await disposable.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    internal sealed class CoreAsyncDisposeSingleToken<TInstance>
        : CoreAsyncDisposeSingleToken, ICoreOwnerToken<TInstance>
    {
        public TInstance Instance { get; private set; }

        internal CoreAsyncDisposeSingleToken(TInstance instance, IAsyncDisposable toDispose)
            : base(toDispose)
            => Instance = instance;

        protected override void Dispose(Boolean suppressExceptions)
        {
            Instance = default!;
            base.Dispose(suppressExceptions);
        }

        protected override async ValueTask DisposeAsync(Boolean suppressExceptions)
        {
            Instance = default!;
            await base.DisposeAsync(suppressExceptions).ConfigureAwait(false);
        }

        public TInstance SkipDisposeOnFinalize()
        {
            base.SkipDisposeOnFinalize();
            return Instance;
        }
    }
}
