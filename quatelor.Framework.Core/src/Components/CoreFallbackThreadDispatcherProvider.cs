using System;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Owns the thread dispatcher that the framework registers when the application brings none; the
/// dispatcher's thread ends when this provider is disposed.
/// </summary>
public sealed class CoreFallbackThreadDispatcherProvider : IDisposable
{
	private readonly ICoreOwnerToken<ICoreThreadDispatcher> _dispatcherToken;

	public CoreFallbackThreadDispatcherProvider(ICoreThreadDispatcherFactory threadDispatcherFactory)
	{
		if (threadDispatcherFactory is null)
			throw new ArgumentNullException(nameof(threadDispatcherFactory));

		_dispatcherToken = threadDispatcherFactory.CreateDispatcher();
	}

	public ICoreThreadDispatcher GetThreadDispatcher() => _dispatcherToken.Instance;

	public void Dispose() => _dispatcherToken.Dispose();
}
