using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreOwnerTokenFactoryAdapter
    /// </summary>
    public interface ICoreOwnerTokenFactoryAdapter
    {

        #region CreateDummyToken

        /// <summary>
        /// CreateDummyToken
        /// </summary>
        ICoreOwnerToken CreateDummyToken();

        /// <summary>
        /// CreateDummyToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance);

        #endregion

        #region CreateDisposeToken

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken CreateDisposeToken(IDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken CreateDisposeToken(IReadOnlyList<IDisposable> toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken CreateAsyncDisposeToken(IReadOnlyList<IAsyncDisposable> toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IDisposable> toDispose);

        /// <summary>
        /// CreateDisposeToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IAsyncDisposable> toDispose);

        #endregion

        #region CreateRelayToken - No Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken CreateRelayToken(Action callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken CreateRelayToken(Func<Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken CreateRelayToken(Func<ValueTask> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<ValueTask> callback);

        #endregion

        #region CreateRelayToken - Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Action<TInstance> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback);

        #region CreateRelayToken - Instance as Interface

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstanceInterface> CreateRelayToken<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Action<TInstanceClass> callback) where TInstanceClass : TInstanceInterface;

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstanceInterface> CreateRelayToken<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, Task> callback) where TInstanceClass : TInstanceInterface;

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstanceInterface> CreateRelayToken<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, ValueTask> callback) where TInstanceClass : TInstanceInterface;

        #endregion

        #endregion

        #region CreateRelayToken - Key, Instance

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback);

        #endregion

        #region CreateRelayToken - Key

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback);

        /// <summary>
        /// CreateRelayToken
        /// </summary>
        ICoreOwnerToken<TInstance> CreateRelayToken<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback);

        #endregion

    }

}
