namespace quatelor.Framework.Components
{
	using quatelor.Framework.Delegates;
	using quatelor.Framework.Models;
	using System;

	/// <summary>
	/// Implement the <see cref="CoreObserverFactory"/> class.
	/// </summary>
	public sealed class CoreObserverFactory
		:ICoreObserverFactory
	{	// class CoreObserverFactory

		/// <summary>
		/// Creates an observer.
		/// </summary>
		/// <typeparam name="TValue">The type of an objects to observe.</typeparam>
		/// <param name="onNext">An action to invoke when an object observed.</param>
		/// <param name="owner">The owner of the observer.</param>
		/// <param name="onError">An action to invoke when an error occured.</param>
		/// <param name="onCompleted">An action to invoke when the objects observed.</param>
		/// <returns>An object that implenets the <see cref="ICoreAsyncObserver{TValue}"/> interface.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="onNext"/> is <see langword="null"/>.</exception>
		public ICoreAsyncObserver<TValue> CreateObserver<TValue>(procCoreObserverNextAsync<TValue> onNext, NCObject owner = null, procCoreObserverErrorAsync onError = null, procCoreObserverCompletedAsync onCompleted = null)
		{   // CreateObserver
			// The onNext callback is the only required one. Null onError and onCompleted are
			// passed through to the relay.
			if (onNext == null)
			{	// if
				throw new ArgumentNullException(nameof(onNext));
			}	// if
			// The owner argument is accepted but is never passed to the relay.
			return new CoreObserverAsyncRelay<TValue>(onNext, onError, onCompleted);
		}	// CreateObserver


		/// <summary>
		/// Creates an observer.
		/// </summary>
		/// <typeparam name="TState">The type of the state.</typeparam>
		/// <typeparam name="TValue">The type of an objects to observe.</typeparam>
		/// <param name="state">The state of the observer.</param>
		/// <param name="onNext">An action to invoke when an object observed.</param>
		/// <param name="owner">The owner of the observer.</param>
		/// <param name="onError">An action to invoke when an error occured.</param>
		/// <param name="onCompleted">An action to invoke when the objects observed.</param>
		/// <returns>An object that implenets the <see cref="ICoreAsyncObserver{TValue}"/> interface.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="onNext"/> is <see langword="null"/>.</exception>
		public ICoreAsyncObserver<TValue> CreateObserver<TState, TValue>(TState state, procCoreObserverNextAsync<TState, TValue> onNext, NCObject owner = null, procCoreObserverErrorAsync<TState> onError = null, procCoreObserverCompletedAsync<TState> onCompleted = null)
		{   // CreateObserver
			// The onNext callback is the only required one. The state is handed to the relay along
			// with the callbacks.
			if (onNext == null)
			{	// if
				throw new ArgumentNullException(nameof(onNext));
			}	// if
			// The owner argument is accepted but is never passed to the relay.
			return new CoreObserverAsyncRelay<TState, TValue>(state, onNext, onError, onCompleted);
		}	// CreateObserver


		/// <summary>
		/// Creates an observer.
		/// </summary>
		/// <typeparam name="TValue">The type of an objects to observe.</typeparam>
		/// <param name="onNext">An action to invoke when an object observed.</param>
		/// <param name="owner">The owner of the observer.</param>
		/// <param name="onError">An action to invoke when an error occured.</param>
		/// <param name="onCompleted">An action to invoke when the objects observed.</param>
		/// <returns>An object that implenets the <see cref="IObserver{TValue}"/> interface.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="onNext"/> is <see langword="null"/>.</exception>
		public IObserver<TValue> CreateObserver<TValue>(procCoreObserverNext<TValue> onNext, NCObject owner = null, procCoreObserverError onError = null, procCoreObserverCompleted onCompleted = null)
		{   // CreateObserver
			// This is the synchronous counterpart. Only onNext is required.
			if (onNext == null)
			{	// if
				throw new ArgumentNullException(nameof(onNext));
			}	// if
			// The owner argument is accepted but is never passed to the relay.
			return new CoreObserverRelay<TValue>(onNext, onError, onCompleted);
		}	// CreateObserver


		/// <summary>
		/// Creates an observer.
		/// </summary>
		/// <typeparam name="TState">The type of the state.</typeparam>
		/// <typeparam name="TValue">The type of an objects to observe.</typeparam>
		/// <param name="state">The state of the observer.</param>
		/// <param name="onNext">An action to invoke when an object observed.</param>
		/// <param name="owner">The owner of the observer.</param>
		/// <param name="onError">An action to invoke when an error occured.</param>
		/// <param name="onCompleted">An action to invoke when the objects observed.</param>
		/// <returns>An object that implenets the <see cref="IObserver{TValue}"/> interface.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="onNext"/> is <see langword="null"/>.</exception>
		public IObserver<TValue> CreateObserver<TState, TValue>(TState state, procCoreObserverNext<TState, TValue> onNext, NCObject owner = null, procCoreObserverError<TState> onError = null, procCoreObserverCompleted<TState> onCompleted = null)
		{   // CreateObserver
			// This is the synchronous stateful counterpart. Only onNext is required.
			if (onNext == null)
			{	// if
				throw new ArgumentNullException(nameof(onNext));
			}	// if
			// The owner argument is accepted but is never passed to the relay.
			return new CoreObserverRelay<TState, TValue>(state, onNext, onError, onCompleted);
		}	// CreateObserver
	}	// class CoreObserverFactory

}
