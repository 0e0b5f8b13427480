using System;
using System.Threading.Tasks;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a factory for creating owner tokens.
/// </summary>
/// <seealso href="https://refactoring.guru/design-patterns/factory-method">Factory</seealso>
public sealed class CoreOwnerTokenFactory : ICoreOwnerTokenFactory, ICoreOwnerTokenFactoryTokenTypeSelector
{
    /// <summary>
    /// Set once in the constructor from the initiator; every fluent property and every obsolete
    /// method below delegates to it, so this factory holds no token state of its own.
    /// </summary>
    private readonly ICoreOwnerTokenFactoryTokenTypeSelector _typeSelector;

    /// <summary>
    /// Contains a fluent API to define additional behavior for methods that create dummy tokens.
    /// </summary>
    /// <remarks>
    /// Dummy tokens are no-operation tokens, that can be used internally, as an alternative to <see langword="null"/>.
    /// </remarks>
    public ICoreOwnerTokenFactoryDummyInstanceSelector DummyToken { get => _typeSelector.DummyToken; }

    /// <summary>
    /// Contains a fluent API to define additional behavior for methods that create dispose tokens.
    /// </summary>
    /// <remarks>
    /// Dispose tokens dispose objects in the same order as they were passed,
    /// when they are deallocated.
    /// </remarks>
    public ICoreOwnerTokenFactoryDisposeInstanceSelector DisposeToken { get => _typeSelector.DisposeToken; }

    /// <summary>
    /// Contains a fluent API to define additional behavior for methods that create relay tokens.
    /// </summary>
    /// <remarks>
    /// Relay tokens call actions, when they are deallocated.
    /// </remarks>
    public ICoreOwnerTokenFactoryRelayInstanceSelector RelayToken { get => _typeSelector.RelayToken; }

    /// <summary>
    /// The same token kinds as struct tokens, built on the same adapter.
    /// </summary>
    public ICoreSlimOwnerTokenFactoryTokenTypeSelector Slim { get; }

    /// <summary>
    /// Creates a new instance of <see cref="CoreOwnerTokenFactory"/>.
    /// </summary>
    /// <param name="initiator">An implementation of <see cref="ICoreOwnerTokenFactoryInitiator"/> to call <see cref="ICoreOwnerTokenFactoryInitiator.WithAdapter(ICoreOwnerTokenFactoryAdapter)"/> on.</param>
    /// <param name="adapter">An implementation of <see cref="ICoreOwnerTokenFactoryAdapter"/>, that gets passed to <see cref="ICoreOwnerTokenFactoryInitiator.WithAdapter(ICoreOwnerTokenFactoryAdapter)"/>.</param>
    /// <remarks>
    /// <note type="important">
    /// The internal instance of <see cref="ICoreOwnerTokenFactoryTokenTypeSelector"/> will be considered disposed, after this constructor got called.
    /// It can neither be used nor disposed manually.
    /// </note>
    /// If you want to use a custom implementation of <see cref="ICoreOwnerTokenFactory"/>, make sure to follow these naming conventions.
    /// <list type="bullet">
    /// <item>
    /// <description>Constructors must contain a parameter named <c>initiator</c> of type <see cref="ICoreOwnerTokenFactoryInitiator"/>.</description>
    /// </item>
    /// <item>
    /// <description>Constructors must contain a parameter named <c>adapter</c> of type <see cref="ICoreOwnerTokenFactoryAdapter"/>.</description>
    /// </item>
    /// </list>
    /// </remarks>
    public CoreOwnerTokenFactory(ICoreOwnerTokenFactoryInitiator initiator, ICoreOwnerTokenFactoryAdapter adapter)
    {
        // Both arguments are checked before WithAdapter is called, so a null never reaches the
        // initiator and no selector is built from a partial setup.
        if (initiator == null)
        {
            throw new ArgumentNullException(nameof(initiator));
        }

        if (adapter == null)
        {
            throw new ArgumentNullException(nameof(adapter));
        }

        // The selector returned here is the only one this factory ever uses; the adapter decides
        // which concrete token types are built.
        _typeSelector = initiator.WithAdapter(adapter);
        Slim = initiator.WithAdapter(new CoreSlimOwnerTokenFactoryAdapter(adapter));
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDummyToken"/>.
    /// </summary>
    /// <returns>A new dummy token, based on <see cref="CoreDummyToken.DefaultInstance"/>.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DummyToken instead.")]
    public ICoreOwnerToken CreateDummyToken()
    {
        // The obsolete direct API is kept only as a thin layer over the fluent API, so both paths
        // build tokens in the same way.
        return DummyToken.Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDummyToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of dummy object that is contained within the token.</typeparam>
    /// <param name="instance">The dummy object, that shall be contained within the token.</param>
    /// <returns>A new dummy token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DummyToken instead.")]
    public ICoreOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance)
    {
        // The instance is passed through as given; this method does not check it for null, so what
        // happens on a null instance depends on the selector and adapter.
        return DummyToken.WithInstance(instance).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDisposeSingleToken"/>.
    /// </summary>
    /// <param name="toDispose">An object, that implements <see cref="IDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken CreateDisposeToken(IDisposable toDispose)
    {
        // A null argument is not checked here; it is passed on through the fluent chain.
        return DisposeToken.Dispose(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncDisposeSingleToken"/>.
    /// </summary>
    /// <param name="toDispose">An object, that implements <see cref="IAsyncDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose)
    {
        // Same path as the synchronous overload, but the token awaits DisposeAsync on the object
        // instead of calling Dispose.
        return DisposeToken.DisposeAsync(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDisposeManyToken"/>.
    /// </summary>
    /// <param name="toDispose">An array of objects, that implements <see cref="IDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken CreateDisposeToken(params IDisposable[] toDispose)
    {
        // With params, a call with no arguments passes an empty array rather than null, so an
        // empty dispose list is a valid input here.
        return DisposeToken.Dispose(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncDisposeManyToken"/>.
    /// </summary>
    /// <param name="toDispose">An array of objects, that implements <see cref="IAsyncDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken CreateAsyncDisposeToken(params IAsyncDisposable[] toDispose)
    {
        // As with the synchronous array overload, calling with no arguments gives an empty array,
        // not null.
        return DisposeToken.DisposeAsync(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDisposeSingleToken"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="toDispose">An object, that implements <see cref="IDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose)
    {
        // WithInstance has to come before Dispose, because it is the step that makes the created
        // token generic over TInstance.
        return DisposeToken.WithInstance(instance).Dispose(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncDisposeSingleToken"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="toDispose">An object, that implements <see cref="IAsyncDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose)
    {
        // WithInstance comes first for the same reason, so the async dispose token carries the
        // instance type.
        return DisposeToken.WithInstance(instance).DisposeAsync(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreDisposeManyToken"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="toDispose">An array of objects, that implements <see cref="IDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, params IDisposable[] toDispose)
    {
        // An empty params array still produces a token that holds the instance.
        return DisposeToken.WithInstance(instance).Dispose(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncDisposeManyToken"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="toDispose">An array of objects, that implements <see cref="IAsyncDisposable"/>, that shall be disposed, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
    public ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, params IAsyncDisposable[] toDispose)
    {
        // An empty params array still produces a token that holds the instance.
        return DisposeToken.WithInstance(instance).DisposeAsync(toDispose).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreRelayToken"/>.
    /// </summary>
    /// <param name="callback">A method, that has the signature <see cref="Action"/>, that shall be called, when the token gets deallocated.</param>
    /// <returns>A new relay token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken CreateRelayToken(Action callback)
    {
        // Overload resolution picks this method for lambdas with no return value; Func<Task> and
        // Func<ValueTask> lambdas go to the async overloads below.
        return RelayToken.Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken"/>.
    /// </summary>
    /// <param name="callback">A method, that has the signature <see cref="Func{Task}"/>, that shall be called, when the token gets deallocated.</param>
    /// <returns>A new relay token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken CreateRelayToken(Func<Task> callback)
    {
        // Task-returning callbacks go through CallAsync, so the token awaits them rather than
        // calling them and dropping the task.
        return RelayToken.CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken"/>.
    /// </summary>
    /// <param name="callback">A method, that has the signature <see cref="Func{TResult}"/> (<typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new relay token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken CreateRelayToken(Func<ValueTask> callback)
    {
        // ValueTask callbacks share the CallAsync path with Task callbacks; only the selector
        // overload chosen is different.
        return RelayToken.CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Action"/>, that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action callback)
    {
        // This callback takes no arguments, so the instance is only stored in the token and is
        // never passed to the callback.
        return RelayToken.WithInstance(instance).Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{Task}"/>, that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<Task> callback)
    {
        // The instance is only stored in the token; the async callback takes no arguments.
        return RelayToken.WithInstance(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{TResult}"/> (<typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<ValueTask> callback)
    {
        // The instance is only stored in the token; the async callback takes no arguments.
        return RelayToken.WithInstance(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for, and the parameter type of the callback.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Action{T}"/> (<typeparamref name="T"/> = <typeparamref name="TInstance"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action<TInstance> callback)
    {
        // The stored instance is the value passed to the callback when the token is released.
        return RelayToken.WithInstance(instance).Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for, and the parameter type of the callback.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TInstance"/> and <typeparamref name="TResult"/> = <see cref="Task"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, Task> callback)
    {
        // The stored instance is passed to the async callback when the token is released.
        return RelayToken.WithInstance(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInstance}"/>.
    /// </summary>
    /// <typeparam name="TInstance">The type of instance to create a token for, and the parameter type of the callback.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TInstance"/> and <typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback)
    {
        // The stored instance is passed to the ValueTask callback when the token is released.
        return RelayToken.WithInstance(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInterface}"/>.
    /// </summary>
    /// <typeparam name="TInterface">The type of interface to create a token for.</typeparam>
    /// <typeparam name="TClass">The type of the instance implementing <typeparamref name="TInterface"/>.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Action{T}"/> (<typeparamref name="T"/> = <typeparamref name="TClass"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Action<TClass> callback)
        where TClass : TInterface
    {
        // Both type arguments are given explicitly, because TInterface cannot be inferred from the
        // arguments; the token is typed by the interface, while the callback still receives the
        // concrete TClass.
        return RelayToken.WithInstance<TInterface, TClass>(instance).Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInterface}"/>.
    /// </summary>
    /// <typeparam name="TInterface">The type of interface to create a token for.</typeparam>
    /// <typeparam name="TClass">The type of the instance implementing <typeparamref name="TInterface"/>.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TClass"/> and <typeparamref name="TResult"/> = <see cref="Task"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, Task> callback)
        where TClass : TInterface
    {
        // Both type arguments are given explicitly for the same reason as the Action overload
        // above.
        return RelayToken.WithInstance<TInterface, TClass>(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayToken{TInterface}"/>.
    /// </summary>
    /// <typeparam name="TInterface">The type of interface to create a token for.</typeparam>
    /// <typeparam name="TClass">The type of the instance implementing <typeparamref name="TInterface"/>.</typeparam>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TClass"/> and <typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, ValueTask> callback)
        where TClass : TInterface
    {
        // Both type arguments are given explicitly for the same reason as the Action overload
        // above.
        return RelayToken.WithInstance<TInterface, TClass>(instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Action{T1, T2}"/> (<typeparamref name="T1"/> = <typeparamref name="TKey"/> and <typeparamref name="T2"/> = <typeparamref name="TInstance"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback)
    {
        // The key is held only so it can be passed to the callback; the returned token is typed by
        // TInstance alone.
        return RelayToken.WithKeyAndInstance(key, instance).Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T1, T2, TResult}"/> (<typeparamref name="T1"/> = <typeparamref name="TKey"/>, <typeparamref name="T2"/> = <typeparamref name="TInstance"/> and <typeparamref name="TResult"/> = <see cref="Task"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback)
    {
        // The key and the instance are both passed to the async callback when the token is
        // released.
        return RelayToken.WithKeyAndInstance(key, instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T1, T2, TResult}"/> (<typeparamref name="T1"/> = <typeparamref name="TKey"/>, <typeparamref name="T2"/> = <typeparamref name="TInstance"/> and <typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback)
    {
        // The key and the instance are both passed to the ValueTask callback when the token is
        // released.
        return RelayToken.WithKeyAndInstance(key, instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain, and the parameter type of the callback.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Action{T}"/> (<typeparamref name="T"/> = <typeparamref name="TKey"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback)
    {
        // This callback receives only the key; the instance is stored in the token but is not
        // passed to the callback.
        return RelayToken.WithKeyAndInstance(key, instance).Call(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain, and the parameter type of the callback.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TKey"/> and <typeparamref name="TResult"/> = <see cref="Task"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback)
    {
        // This callback receives only the key; the instance is stored but not passed.
        return RelayToken.WithKeyAndInstance(key, instance).CallAsync(callback).Create();
    }

    /// <summary>
    /// Creates a new instance of <see cref="CoreAsyncRelayKeyToken{TKey, TInstance}"/>.
    /// </summary>
    /// <typeparam name="TKey">The type of key the token shall contain, and the parameter type of the callback.</typeparam>
    /// <typeparam name="TInstance">The type of instance the token shall contain.</typeparam>
    /// <param name="key">A key, that shall be part of <paramref name="callback"/>'s parameters.</param>
    /// <param name="instance">The token's instance, that shall be unique to its reference.</param>
    /// <param name="callback">A method, that has the signature <see cref="Func{T, TResult}"/> (<typeparamref name="T"/> = <typeparamref name="TKey"/> and <typeparamref name="TResult"/> = <see cref="ValueTask"/>), that shall be called, when the token gets deallocated.</param>
    /// <returns>A new dispose token.</returns>
    [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
    public ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback)
    {
        // This callback receives only the key; the instance is stored but not passed.
        return RelayToken.WithKeyAndInstance(key, instance).CallAsync(callback).Create();
    }
}
