/*
 * Adapts either a synchronous IObservable or an ICoreAsyncObservable to both subscription styles.
 * Each call prefers the interface matching the caller and otherwise converts the observer and the
 * returned subscription through helper extensions: the synchronous path blocks on an asynchronous
 * subscribe, and the asynchronous path completes immediately after a synchronous subscribe.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework
{
internal sealed class CoreObservableWrapper<TValue> :
	IObservable<TValue>,
	ICoreAsyncObservable<TValue>
{
	private readonly object _observable;

	internal CoreObservableWrapper(IObservable<TValue> observable)
	{
		_observable = observable;
	}
	
	internal CoreObservableWrapper(ICoreAsyncObservable<TValue> observable)
	{
		_observable = observable;
	}

	#region IObservable<TValue> members

	/// <inheritdoc />
	public IDisposable Subscribe(IObserver<TValue> observer)
	{
		if (observer is null)
		{
			throw new ArgumentNullException(nameof(observer));
		}

		// The synchronous interface is tested first, so an object implementing both is subscribed
		// with Subscribe.
		switch (_observable)
		{
			case IObservable<TValue> valueObservable:
			{
				return valueObservable.Subscribe(observer);
			}

			case ICoreAsyncObservable<TValue> coreAsyncObservable:
			{
				var valueTask = coreAsyncObservable.SubscribeAsync(observer.AsAsyncObserver());
				// A ValueTask that already succeeded is read directly. Otherwise it is turned into
				// a Task and the thread blocks on Result, which rethrows a failure wrapped in
				// AggregateException.
				var subscription = valueTask.IsCompletedSuccessfully ? valueTask.Result : valueTask.AsTask().Result;
				return subscription.AsDisposable();
			}
			
			default:
				throw new CoreTypeNotSupportedException(_observable.GetType());
		}
	}
	#endregion

	#region ICoreAsyncObservable<TValue> members

	/// <inheritdoc />
	public ValueTask<IAsyncDisposable> SubscribeAsync(ICoreAsyncObserver<TValue> observer, CancellationToken cancellationToken = default)
	{
		if (observer is null)
		{
			throw new ArgumentNullException(nameof(observer));
		}

		switch (_observable)
		{
			case ICoreAsyncObservable<TValue> coreAsyncObservable:
				return coreAsyncObservable.SubscribeAsync(observer, cancellationToken);
			
			case IObservable<TValue> valueObservable:
			{
				// Cancellation is honoured only before subscribing; the synchronous Subscribe call
				// itself cannot be interrupted.
				cancellationToken.ThrowIfCancellationRequested();
				
				var subscription = valueObservable.Subscribe(observer.AsObserver());
				return new ValueTask<IAsyncDisposable>(subscription.AsAsyncDisposable());
			}
			
			default:
				throw new CoreTypeNotSupportedException(_observable.GetType());
		}
	}
	#endregion
}
}
