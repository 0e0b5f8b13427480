using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Base of the owner tokens: every Dispose form ends in the one-shot Dispose(bool) of the token;
/// a token that is never disposed is disposed by the finalizer with exceptions suppressed.
/// </summary>
internal abstract class CoreOwnerToken : ICoreOwnerToken
{
	~CoreOwnerToken()
	{
		Dispose(true);
	}

	/// <summary>
	/// Performs the actual dispose operations; implementations run them at most once.
	/// </summary>
	protected abstract void Dispose(bool suppressExceptions);

	protected virtual ValueTask DisposeAsync(bool suppressExceptions)
	{
		Dispose(suppressExceptions);
		return default;
	}

	public void SkipDisposeOnFinalize() => GC.SuppressFinalize(this);

	public void Dispose() => Dispose(null, false);

	public void Dispose(NCObject? p0 = null, bool suppressExceptions = true)
	{
		SkipDisposeOnFinalize();
		Dispose(suppressExceptions);
	}

	public ValueTask DisposeAsync() => DisposeAsync(null, false);

	public ValueTask DisposeAsync(NCObject? p0 = null, bool suppressExceptions = true)
	{
		SkipDisposeOnFinalize();
		return DisposeAsync(suppressExceptions);
	}
}
