using System;
using System.Diagnostics;

using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
/// <summary>
/// Base for synchronously disposable types. SecureDispose runs at most once, as guarded by the
/// state in _currentState.
/// </summary>
public abstract class CoreDisposable : ICoreDisposable
{
	protected CoreDisposable()
	{
		_currentState = 0;
	}

	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected abstract void SecureDispose();
	
	#region ICoreDisposable members

	/// <inheritdoc />
	public void Dispose()
	{
		// Strict mode throws the helper's exception when disposal is refused. Non-strict mode
		// makes a repeated Dispose a no-op.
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
			// A throwing hook is ignored so that SecureDispose always gets to run.
			try { OnWillDispose(); } catch {}
			SecureDispose();
		}
		finally
		{
			// Runs even when SecureDispose throws, so the state never remains disposing. That
			// exception still reaches the caller.
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}

	/// <inheritdoc />
	public bool TryDispose()
	{
		// Never throws on repeated disposal. Returns false when another call already entered the
		// dispose state.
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
	/// <returns><c>false</c>if <see cref="CoreDisposable" /> was disposed or is disposing, <c>true</c> otherwise.</returns>
	public bool IsNotDisposedOrDisposing() => CoreDisposableHelper.IsNotDisposedOrDisposing(_currentState);

	/// <summary>
	/// Is disposed or disposing.
	/// </summary>
	/// <returns><c>true</c>if <see cref="CoreDisposable" /> was disposed or is disposing, <c>false</c> otherwise.</returns>
	public bool IsDisposedOrDisposing() => CoreDisposableHelper.IsDisposedOrDisposing(_currentState);

	/// <summary>
	/// Throws an <see cref="ObjectDisposedException" />if <see cref="CoreDisposable" /> was disposed or is disposing, does nothing otherwise.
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
