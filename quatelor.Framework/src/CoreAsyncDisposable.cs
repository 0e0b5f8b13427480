using System;
using System.Diagnostics;
using System.Threading.Tasks;

using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
/// <summary>
/// Base for asynchronously disposable types. SecureDispose runs at most once, as guarded by the
/// dispose state that CoreDisposableHelper keeps in _currentState.
/// </summary>
public abstract class CoreAsyncDisposable : ICoreAsyncDisposable
{
	protected CoreAsyncDisposable()
	{
		_currentState = 0;
	}

	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected abstract ValueTask SecureDispose();

	#region ICoreAsyncDisposable members

	/// <inheritdoc />
	public async ValueTask DisposeAsync()
	{
		// With strict dispose on, a dispose call the helper refuses throws the exception it
		// supplies. Otherwise such a call returns quietly, so repeated disposal is a no-op.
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
			// A failing hook must not stop the subclass cleanup, so its exceptions are swallowed.
			try { OnWillDispose(); } catch {}
			await SecureDispose().ConfigureAwait(false);
		}
		finally
		{
			// The state is left even if SecureDispose throws, so the instance never stays stuck in
			// the disposing state. OnDisposed also runs on that failure path.
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}

	/// <inheritdoc />
	public async ValueTask<bool> TryDisposeAsync()
	{
		// Never throws for repeated disposal, whatever UseStrictDispose says. The result reports
		// whether this call performed the disposal.
		if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
		{
			return false;
		}
		
		try
		{
			try { OnWillDispose(); } catch {}
			await SecureDispose().ConfigureAwait(false);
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

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _currentState;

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

	/// <summary>
	/// Is not disposed or disposing.
	/// </summary>
	/// <returns><c>false</c>if <see cref="CoreAsyncDisposable" /> was disposed or is disposing, <c>true</c> otherwise.</returns>
	public bool IsNotDisposedOrDisposing() => CoreDisposableHelper.IsNotDisposedOrDisposing(_currentState);

	/// <summary>
	/// Is disposed or disposing.
	/// </summary>
	/// <returns><c>true</c>if <see cref="CoreAsyncDisposable" /> was disposed or is disposing, <c>false</c> otherwise.</returns>
	public bool IsDisposedOrDisposing() => CoreDisposableHelper.IsDisposedOrDisposing(_currentState);

	/// <summary>
	/// Throws an <see cref="ObjectDisposedException" />if <see cref="CoreAsyncDisposable" /> was disposed or is disposing, does nothing otherwise.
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
