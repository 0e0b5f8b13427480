/*
 * Adapts up to three async delegates to the async observer interface, one per notification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Models;

internal sealed class CoreObserverAsyncRelay<TValue> :
	ICoreAsyncObserver<TValue>
{
	private readonly procCoreObserverNextAsync<TValue> _onNext;
	private readonly procCoreObserverErrorAsync? _onError;
	private readonly procCoreObserverCompletedAsync? _onCompleted;

	/// <summary>
	/// Only the next-value handler is required; a missing error or completion handler makes that
	/// notification return a default ValueTask, which is already complete.
	/// </summary>
	internal CoreObserverAsyncRelay(procCoreObserverNextAsync<TValue> onNext, procCoreObserverErrorAsync? onError, procCoreObserverCompletedAsync? onCompleted)
	{
		if (onNext is null)
			throw new ArgumentNullException(nameof(onNext));

		_onNext = onNext;
		_onError = onError;
		_onCompleted = onCompleted;
	}

	/// <inheritdoc />
	public ValueTask OnNextAsync(TValue value, CancellationToken cancellationToken = default)
	{
		// The value and token go straight to the handler without any check.
		return _onNext(value, cancellationToken);
	}
	/// <inheritdoc />
	public ValueTask OnErrorAsync(Exception error, CancellationToken cancellationToken = default)
	{
		return _onError?.Invoke(error, cancellationToken) ?? default;
	}
	/// <inheritdoc />
	public ValueTask OnCompletedAsync(CancellationToken cancellationToken = default)
	{
		return _onCompleted?.Invoke(cancellationToken) ?? default;
	}
}
