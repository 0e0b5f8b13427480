/*
 * Declares factories that build observers from delegate callbacks: one pair returns async
 * observers, the other returns plain IObserver instances, and each takes optional error and
 * completion callbacks plus an optional user state.
 */
using System;

using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreObserverFactory
    /// </summary>
    public interface ICoreObserverFactory
    {

        #region With UserState Parameter

        ICoreAsyncObserver<TValue> CreateObserver<TValue>(procCoreObserverNextAsync<TValue> onNext, NCObject? userState = null, procCoreObserverErrorAsync? onError = null, procCoreObserverCompletedAsync? onCompleted = null);

        /// <summary>
        /// Takes a state value whose type matches the generic parameter of each callback delegate
        /// supplied.
        /// </summary>
        ICoreAsyncObserver<TValue> CreateObserver<TState, TValue>(TState state, procCoreObserverNextAsync<TState, TValue> onNext, NCObject? userState = null, procCoreObserverErrorAsync<TState>? onError = null, procCoreObserverCompletedAsync<TState>? onCompleted = null);

        #endregion

        #region Sync Versions

        /// <summary>
        /// The synchronous counterparts return IObserver and have the same optional callback
        /// layout.
        /// </summary>
        IObserver<TValue> CreateObserver<TValue>(procCoreObserverNext<TValue> onNext, NCObject? userState = null, procCoreObserverError? onError = null, procCoreObserverCompleted? onCompleted = null);

        IObserver<TValue> CreateObserver<TState, TValue>(TState state, procCoreObserverNext<TState, TValue> onNext, NCObject? userState = null, procCoreObserverError<TState>? onError = null, procCoreObserverCompleted<TState>? onCompleted = null);

        #endregion

    }

}
