using System;
using System.Diagnostics;
using System.Threading.Tasks;

using quatelor.Framework.Helpers;

namespace quatelor.Framework
{
/// <summary>
/// Base with both dispose forms that share one dispose state, so SecureDispose or
/// SecureDisposeAsync runs only once across all four entry points.
/// </summary>
public abstract class CoreHybridDisposable : ICoreHybridDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _currentState;

	protected CoreHybridDisposable()
	{
		_currentState = 0;
	}

	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected abstract ValueTask SecureDisposeAsync();

	/// <summary>
	/// Gets a value indicating whether this instance is disposed.
	/// </summary>
	public bool IsDisposed => CoreDisposableHelper.IsDisposed(_currentState);

	/// <summary>
	/// Gets a value indicating whether this instance is disposing or disposed.
	/// </summary>
	public bool IsDisposing => CoreDisposableHelper.IsDisposing(_currentState);

	/// <summary>
	/// Gets a value indicating whether this instance is strictly disposable.
	/// </summary>
	protected virtual bool UseStrictDispose => false;

	#region ICoreDisposable members

	/// <inheritdoc />
	public void Dispose()
	{
		// Strict mode turns a refused dispose into a thrown exception, and non-strict mode returns
		// silently.
		if (UseStrictDispose)
		{
			if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState, this, out Exception ex))
			{
				throw ex;
			}
		}
		else
		{
			if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
			{
				return;
			}
		}
		
		try
		{
			// Hook exceptions are swallowed so that the cleanup still runs.
			try { OnWillDispose(); } catch {}
			SecureDispose();
		}
		finally
		{
			// The state is released even when disposal throws, and OnDisposed still runs after
			// that.
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}

	/// <inheritdoc />
	public async ValueTask DisposeAsync()
	{
		if (UseStrictDispose)
		{
			if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState, this, out Exception ex))
			{
				throw ex;
			}
		}
		else
		{
			if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
			{
				return;
			}
		}
		
		try
		{
			try { OnWillDispose(); } catch {}
			await SecureDisposeAsync().ConfigureAwait(false);
		}
		finally
		{
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}

	/// <inheritdoc />
	public bool TryDispose()
	{
		// Ignores UseStrictDispose and reports with false that the instance was already disposed
		// or disposing.
		if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
		{
			return false;
		}
		
		try
		{
			try { OnWillDispose(); } catch {}
			SecureDispose();
		}
		finally
		{
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}

		return true;
	}

	/// <inheritdoc />
	public async ValueTask<bool> TryDisposeAsync()
	{
		if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
		{
			return false;
		}
		
		try
		{
			try { OnWillDispose(); } catch {}
			await SecureDisposeAsync().ConfigureAwait(false);
		}
		finally
		{
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}

		return true;
	}
	#endregion

	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected virtual void SecureDispose() => SecureDisposeAsync().AsTask().Wait();

	/// <summary>
	/// Occurs before the instance was disposed.
	/// </summary>
	protected virtual void OnWillDispose()
	{
	}

	/// <summary>
	/// Occurs after the instance was disposed.
	/// </summary>
	protected virtual void OnDisposed()
	{
	}

	/// <summary>
	/// Is not disposed or disposing.
	/// </summary>
	/// <returns><c>false</c>if <see cref="CoreHybridDisposable" /> was disposed or is disposing, <c>true</c> otherwise.</returns>
	public bool IsNotDisposedOrDisposing() => CoreDisposableHelper.IsNotDisposedOrDisposing(_currentState);

	/// <summary>
	/// Is disposed or disposing.
	/// </summary>
	/// <returns><c>true</c>if <see cref="CoreHybridDisposable" /> was disposed or is disposing, <c>false</c> otherwise.</returns>
	public bool IsDisposedOrDisposing() => CoreDisposableHelper.IsDisposedOrDisposing(_currentState);

	/// <summary>
	/// Throws an <see cref="ObjectDisposedException" />if <see cref="CoreHybridDisposable" /> was disposed or is disposing, does nothing otherwise.
	/// </summary>
	protected void ThrowExIfIsDisposedOrDisposing()
	{
		var exception = CoreDisposableHelper.TestNotDisposed(this, _currentState);
		if (exception != null)
		{
			throw exception;
		}
	}

	/// <summary>
	/// Determines whether the current instance is not disposed or disposing.
	/// </summary>
	/// <returns>
	/// The <see cref="System.Exception" /> instance if the current instance is disposed or disposing, <c>null</c> otherwise.
	/// </returns>
	public Exception TestNotDisposed() => CoreDisposableHelper.TestNotDisposed(this, _currentState);
}
}
