/*
 * Adapts either a synchronous IObserver or an ICoreAsyncObserver so it can be notified through
 * both interfaces. Each of the six notification methods dispatches on the stored instance. A call
 * matching the wrapped kind passes straight through. A synchronous call on an asynchronous
 * observer blocks until the ValueTask ends. An asynchronous call on a synchronous observer checks
 * the token, notifies inline, and returns a completed ValueTask.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework
{
internal sealed class CoreObserverWrapper<TValue> :
	IObserver<TValue>,
	ICoreAsyncObserver<TValue>
{
	private readonly object _instance;

	internal CoreObserverWrapper(IObserver<TValue> instance)
	{
		_instance = instance;
	}
	
	internal CoreObserverWrapper(ICoreAsyncObserver<TValue> instance)
	{
		_instance = instance;
	}

	#region IObserver<TValue> members

	/// <inheritdoc />
	public void OnNext(TValue value)
	{
		// The synchronous interface is matched first, so an observer implementing both receives
		// OnNext directly.
		switch (_instance)
		{
			case IObserver<TValue> valueObserver:
				valueObserver.OnNext(value);
				break;
				
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
			{
				var valueTask = coreAsyncObserver.OnNextAsync(value);
				// A ValueTask that already succeeded needs no Task. Otherwise the thread blocks,
				// and a failed handler surfaces from Wait as an AggregateException.
				if (!valueTask.IsCompletedSuccessfully)
				{
					valueTask.AsTask().Wait();
				}
				break;
			}

			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion

	#region ICoreAsyncObserver<TValue> members

	/// <inheritdoc />
	public ValueTask OnNextAsync(TValue value, CancellationToken cancellationToken = default)
	{
		switch (_instance)
		{
			// Here the asynchronous interface is matched first, and the token is forwarded
			// unchanged.
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
				return coreAsyncObserver.OnNextAsync(value, cancellationToken);
			
			case IObserver<TValue> valueObserver:
				// The token is checked once before the synchronous call. A value is dropped with
				// OperationCanceledException if cancellation was already requested.
				cancellationToken.ThrowIfCancellationRequested();
				valueObserver.OnNext(value);
				return default;
			
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion

	#region IObserver<TValue> members

	/// <inheritdoc />
	public void OnError(Exception error)
	{
		// Same dispatch as OnNext. The error object is passed on as given, without a null check.
		switch (_instance)
		{
			case IObserver<TValue> valueObserver:
				valueObserver.OnError(error);
				break;
			
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
			{
				var valueTask = coreAsyncObserver.OnErrorAsync(error);
				if (!valueTask.IsCompletedSuccessfully)
				{
					valueTask.AsTask().Wait();
				}
				break;
			}
			
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion

	#region ICoreAsyncObserver<TValue> members

	/// <inheritdoc />
	public ValueTask OnErrorAsync(Exception error, CancellationToken cancellationToken = default)
	{
		// The token only gates whether the synchronous OnError runs; once it starts, it cannot be
		// cancelled.
		switch (_instance)
		{
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
				return coreAsyncObserver.OnErrorAsync(error, cancellationToken);
			
			case IObserver<TValue> valueObserver:
				cancellationToken.ThrowIfCancellationRequested();
				valueObserver.OnError(error);
				return default;
			
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion

	#region IObserver<TValue> members

	/// <inheritdoc />
	public void OnCompleted()
	{
		switch (_instance)
		{
			case IObserver<TValue> valueObserver:
				valueObserver.OnCompleted();
				break;
			
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
			{
				// The asynchronous completion is started without a token, so it can only be waited
				// for, not cancelled.
				var valueTask = coreAsyncObserver.OnCompletedAsync();
				if (!valueTask.IsCompletedSuccessfully)
				{
					valueTask.AsTask().Wait();
				}
				break;
			}
			
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion

	/// <inheritdoc />
	public ValueTask OnCompletedAsync(CancellationToken cancellationToken = default)
	{
		// Follows the same dispatch pattern as OnNextAsync and OnErrorAsync, completing
		// synchronously for a plain IObserver.
		switch (_instance)
		{
			case ICoreAsyncObserver<TValue> coreAsyncObserver:
				return coreAsyncObserver.OnCompletedAsync(cancellationToken);
			
			case IObserver<TValue> valueObserver:
				cancellationToken.ThrowIfCancellationRequested();
				valueObserver.OnCompleted();
				return default;
			
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
}
}
