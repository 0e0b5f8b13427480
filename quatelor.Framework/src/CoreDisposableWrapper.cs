/*
 * Wraps an object that is either IDisposable or IAsyncDisposable so it can be disposed through
 * both interfaces. Each method first tries the interface matching the call and falls back to the
 * other one, blocking when a synchronous caller meets an unfinished asynchronous dispose.
 */
using System;
using System.Threading.Tasks;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework
{
internal sealed class CoreDisposableWrapper
	: IDisposable
	, IAsyncDisposable
{
	private readonly object _instance;

	public CoreDisposableWrapper(IDisposable instance)
	{
		_instance = instance;
	}
	
	internal CoreDisposableWrapper(IAsyncDisposable instance)
	{
		_instance = instance;
	}

	#region IDisposable members
	
	/// <inheritdoc />
	public void Dispose()
	{
		// The synchronous interface is tested first, so an object implementing both is disposed
		// with Dispose, never DisposeAsync.
		switch (_instance)
		{
			case IDisposable sync:
				sync.Dispose();
				break;
			case IAsyncDisposable async:
				var valueTask = async.DisposeAsync();
				// An already-successful ValueTask needs no Task allocation; otherwise the call
				// blocks until disposal ends, and a failure surfaces from Wait.
				if (!valueTask.IsCompletedSuccessfully)
				{
					valueTask.AsTask().Wait();
				}
				break;
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}

	/// <inheritdoc />
	public ValueTask DisposeAsync()
	{
		switch (_instance)
		{
			case IAsyncDisposable async:
				return async.DisposeAsync();
			case IDisposable sync:
				sync.Dispose();
				return default;
			default:
				throw new CoreTypeNotSupportedException(_instance.GetType());
		}
	}
	#endregion
}
}
