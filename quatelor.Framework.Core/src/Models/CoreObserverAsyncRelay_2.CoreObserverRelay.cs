/*
 * Turns callbacks into observers: one asynchronous observer and two synchronous ones forward each
 * OnNext, OnError and OnCompleted to the matching delegate, with or without a state value given at
 * construction. Only the next-item callback is required, and each constructor rejects a null one
 * at once. A missing error or completion callback makes that notification do nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Models;

/// <summary>
/// Same as CoreObserverAsyncRelay&lt;TValue&gt;, with a state handed to every callback.
/// </summary>
internal sealed class CoreObserverAsyncRelay<TState, TValue> :
	ICoreAsyncObserver<TValue>
{
	/// <summary>
	/// Set once at construction and passed unchanged to every callback.
	/// </summary>
	private readonly TState _state;
	private readonly procCoreObserverNextAsync<TState, TValue> _onNext;
	private readonly procCoreObserverErrorAsync<TState>? _onError;
	private readonly procCoreObserverCompletedAsync<TState>? _onCompleted;

	internal CoreObserverAsyncRelay(TState state, procCoreObserverNextAsync<TState, TValue> onNext, procCoreObserverErrorAsync<TState>? onError, procCoreObserverCompletedAsync<TState>? onCompleted)
	{
		_state = state;
		_onNext = onNext ?? throw new ArgumentNullException(nameof(onNext));
		_onError = onError;
		_onCompleted = onCompleted;
	}

	/// <inheritdoc />
	public ValueTask OnNextAsync(TValue value, CancellationToken cancellationToken = default)
	{
		// The callback's ValueTask is returned as is, so the caller awaits the callback's own
		// work.
		return _onNext(_state, value, cancellationToken);
	}
	/// <inheritdoc />
	public ValueTask OnErrorAsync(Exception error, CancellationToken cancellationToken = default)
	{
		// With no error callback this returns a completed default ValueTask, so the error is
		// dropped rather than rethrown.
		return _onError?.Invoke(_state, error, cancellationToken) ?? default;
	}
	/// <inheritdoc />
	public ValueTask OnCompletedAsync(CancellationToken cancellationToken = default)
	{
		// A missing completion callback likewise yields a completed ValueTask.
		return _onCompleted?.Invoke(_state, cancellationToken) ?? default;
	}
}

/// <summary>
/// Synchronous observer over callbacks; only onNext is required.
/// </summary>
internal sealed class CoreObserverRelay<TValue> :
	IObserver<TValue>
{
	private readonly procCoreObserverNext<TValue> _onNext;
	private readonly procCoreObserverError? _onError;
	private readonly procCoreObserverCompleted? _onCompleted;

	internal CoreObserverRelay(procCoreObserverNext<TValue> onNext, procCoreObserverError? onError, procCoreObserverCompleted? onCompleted)
	{
		_onNext = onNext ?? throw new ArgumentNullException(nameof(onNext));
		_onError = onError;
		_onCompleted = onCompleted;
	}

	public void OnNext(TValue value) => _onNext(value);

	/// <summary>
	/// Without an error callback the exception is ignored and not rethrown to the source.
	/// </summary>
	public void OnError(Exception error) => _onError?.Invoke(error);

	public void OnCompleted() => _onCompleted?.Invoke();
}

/// <summary>
/// Synchronous observer over callbacks with a state handed to every callback.
/// </summary>
internal sealed class CoreObserverRelay<TState, TValue> :
	IObserver<TValue>
{
	private readonly TState _state;
	private readonly procCoreObserverNext<TState, TValue> _onNext;
	private readonly procCoreObserverError<TState>? _onError;
	private readonly procCoreObserverCompleted<TState>? _onCompleted;

	internal CoreObserverRelay(TState state, procCoreObserverNext<TState, TValue> onNext, procCoreObserverError<TState>? onError, procCoreObserverCompleted<TState>? onCompleted)
	{
		_state = state;
		_onNext = onNext ?? throw new ArgumentNullException(nameof(onNext));
		_onError = onError;
		_onCompleted = onCompleted;
	}

	/// <summary>
	/// The state goes first in each callback, before the value or the error.
	/// </summary>
	public void OnNext(TValue value) => _onNext(_state, value);

	public void OnError(Exception error) => _onError?.Invoke(_state, error);

	public void OnCompleted() => _onCompleted?.Invoke(_state);
}
