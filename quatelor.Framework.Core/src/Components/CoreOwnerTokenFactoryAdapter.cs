/*
 * Maps each token request to one concrete token type: it checks the disposable or callback
 * argument, throws ArgumentNullException when it is null, then builds the matching token with the
 * instance, key and callback passed on as given. The adapter keeps no state of its own, so one
 * instance can serve any number of callers. Synchronous delegates select the synchronous token
 * classes and Task or ValueTask delegates select the async ones. A single disposable selects a
 * single token and a list selects a many token. Only the dummy path without an instance hands back
 * a shared object instead of a new one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a creational pattern for creating <see cref="ICoreOwnerToken"/> instances.
/// </summary>
/// <seealso href="https://refactoring.guru/design-patterns/factory-method">Factory</seealso>
public sealed class CoreOwnerTokenFactoryAdapter : ICoreOwnerTokenFactoryAdapter
{
    /// <inheritdoc/>
    public ICoreOwnerToken CreateDummyToken()
    {
        // Returns the same shared instance on every call, so two tokens from this overload compare
        // equal by reference and no allocation happens here.
        return CoreDummyToken.DefaultInstance;
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance)
    {
        // Unlike the parameterless overload, each call allocates a new token around the given
        // instance, and the instance is not checked for null.
        return new CoreDummyToken<TInstance>(instance);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateDisposeToken(IDisposable toDispose)
    {
        // Rejects a null disposable up front with an ArgumentNullException naming the parameter;
        // the same guard pattern protects every dispose and relay method below.
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreDisposeSingleToken(toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose)
    {
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        // An async disposable goes to its own token type, keeping the IAsyncDisposable path apart
        // from the IDisposable one above.
        return new CoreAsyncDisposeSingleToken(toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateDisposeToken(IReadOnlyList<IDisposable> toDispose)
    {
        // Only the list reference is checked; an empty list or null elements reach
        // CoreDisposeManyToken as given.
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreDisposeManyToken(toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateAsyncDisposeToken(IReadOnlyList<IAsyncDisposable> toDispose)
    {
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreAsyncDisposeManyToken(toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose)
    {
        // With an instance, only toDispose is validated; the instance is forwarded unchanged, so a
        // null instance is not rejected here.
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreDisposeSingleToken<TInstance>(instance, toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose)
    {
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreAsyncDisposeSingleToken<TInstance>(instance, toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IDisposable> toDispose)
    {
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        // The instance-bearing list variant applies the same list-only check as the instance-free
        // one.
        return new CoreDisposeManyToken<TInstance>(instance, toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IAsyncDisposable> toDispose)
    {
        if (toDispose == null)
        {
            throw new ArgumentNullException(nameof(toDispose));
        }

        return new CoreAsyncDisposeManyToken<TInstance>(instance, toDispose);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateRelayToken(Action callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreRelayToken(callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateRelayToken(Func<Task> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // Func<Task> and Func<ValueTask> both build CoreAsyncRelayToken; the compiler picks the
        // constructor overload from the delegate type.
        return new CoreAsyncRelayToken(callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken CreateRelayToken(Func<ValueTask> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken(callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<Task> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // For instance-bearing async relays, the Task and ValueTask overloads again share one
        // token class and differ only in the delegate passed.
        return new CoreAsyncRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<ValueTask> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action<TInstance> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // Action and Action<TInstance> both produce CoreRelayToken<TInstance>; only the delegate's
        // parameter list differs, and it selects the constructor overload.
        return new CoreRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, Task> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken<TInstance>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Action<TClass> callback)
        where TClass : TInterface
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // The constraint TClass : TInterface lets a token typed to the interface be built from a
        // concrete object while the callback keeps the concrete type; for example, a List<int>
        // instance with TInterface = IEnumerable<int> yields an ICoreOwnerToken<IEnumerable<int>>
        // whose callback takes List<int>.
        return new CoreRelayToken<TInterface, TClass>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, Task> callback)
         where TClass : TInterface
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken<TInterface, TClass>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, ValueTask> callback)
        where TClass : TInterface
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayToken<TInterface, TClass>(instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // Key tokens carry both a key and an instance; this callback takes both, while the
        // Action<TKey> overload further down takes only the key.
        return new CoreRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // Same token class as the two-argument callback variant; only the delegate shape differs,
        // and neither the key nor the instance is checked for null.
        return new CoreRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        return new CoreAsyncRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }

    /// <inheritdoc/>
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException(nameof(callback));
        }

        // Matches the Task overload above with the same token class, differing only in the
        // ValueTask-returning delegate.
        return new CoreAsyncRelayKeyToken<TKey, TInstance>(key, instance, callback);
    }
}
