using System;
using System.Threading.Tasks;

using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreOwnerTokenFactory
    /// </summary>
    public interface ICoreOwnerTokenFactory : ICoreOwnerTokenFactoryTokenTypeSelector
    {

        /// <summary>
        /// Slim
        /// </summary>
        ICoreSlimOwnerTokenFactoryTokenTypeSelector Slim { get; }

        #region CreateDummyToken

        /// <summary>
        /// CreateDummyToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DummyToken instead.")]
        ICoreOwnerToken CreateDummyToken();

        /// <summary>
        /// CreateDummyToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DummyToken instead.")]
        ICoreOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance);

        #endregion

        #region CreateDisposeToken

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken CreateDisposeToken(IDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken CreateDisposeToken(params IDisposable[] toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken CreateAsyncDisposeToken(params IAsyncDisposable[] toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, params IDisposable[] toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via DisposeToken instead.")]
        ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, params IAsyncDisposable[] toDispose);

        #endregion

        #region CreateRelayToken - No Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken CreateRelayToken(Action callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken CreateRelayToken(Func<Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken CreateRelayToken(Func<ValueTask> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<ValueTask> callback);

        #endregion

        #region CreateRelayToken - Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action<TInstance> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback);

        #region CreateRelayToken - Instance as Interface

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Action<TClass> callback) where TClass : TInterface;

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, Task> callback) where TClass : TInterface;

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInterface> CreateRelayToken<TInterface, TClass>(TClass instance, Func<TClass, ValueTask> callback) where TClass : TInterface;

        #endregion

        #endregion

        #region CreateRelayToken - Key, Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback);

        #endregion

        #region CreateRelayToken - Key

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        [Obsolete("Will be removed in a future release. Use fluent API via RelayToken instead.")]
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback);

        #endregion

    }

}
