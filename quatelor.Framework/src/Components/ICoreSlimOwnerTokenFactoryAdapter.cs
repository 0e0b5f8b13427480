/*
 * Creates slim owner tokens in three families. Dummy tokens carry nothing or just an instance.
 * Dispose tokens cover one or a list of synchronous or asynchronous disposables. Relay tokens wrap
 * a callback, which may be synchronous or return a Task or ValueTask. Overloads that take an
 * instance return a token typed to that instance.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreSlimOwnerTokenFactoryAdapter
{
    CoreSlimOwnerToken CreateDummyToken();
    /// <summary>
    /// The generic form returns a token typed to the instance passed in.
    /// </summary>
    CoreSlimOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance);
    CoreSlimOwnerToken CreateDisposeToken(IDisposable toDispose);
    CoreSlimOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose);
    CoreSlimOwnerToken CreateDisposeToken(IReadOnlyList<IDisposable> toDispose);
    CoreSlimOwnerToken CreateAsyncDisposeToken(IReadOnlyList<IAsyncDisposable> toDispose);
    CoreSlimOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose);
    CoreSlimOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose);
    CoreSlimOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IDisposable> toDispose);
    CoreSlimOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IAsyncDisposable> toDispose);

    CoreSlimOwnerToken CreateRelayToken(Action callback);
    /// <summary>
    /// Asynchronous callbacks are accepted either as Func&lt;Task&gt; or as Func&lt;ValueTask&gt;.
    /// </summary>
    CoreSlimOwnerToken CreateRelayToken(Func<Task> callback);
    CoreSlimOwnerToken CreateRelayToken(Func<ValueTask> callback);
    /// <summary>
    /// WithInstance relays return a token typed to the instance, and the callback either ignores it
    /// or receives it as its argument.
    /// </summary>
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Action callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<Task> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<ValueTask> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Action<TInstance> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<TInstance, Task> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback);
    /// <summary>
    /// These two-parameter forms take a concrete class instance and a callback over that class, but
    /// return a token typed to an interface the class implements.
    /// </summary>
    CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Action<TInstanceClass> callback) where TInstanceClass : class, TInstanceInterface;
    CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, Task> callback) where TInstanceClass : class, TInstanceInterface;
    CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, ValueTask> callback) where TInstanceClass : class, TInstanceInterface;
    /// <summary>
    /// WithKey relays take a key that the callback receives. When an instance is also supplied, the
    /// token is typed to it and the callback gets the key, with or without the instance.
    /// </summary>
    CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Action<TKey> callback);
    CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Func<TKey, Task> callback);
    CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Func<TKey, ValueTask> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback);
    CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback);
}
