/*
 * Abstract Stream base that routes every way of closing or disposing the stream into one
 * state-guarded sequence. That sequence runs OnWillDispose, then the derived SecureDispose or
 * SecureDisposeAsync, then releases the state, runs OnDisposed and suppresses finalization. Close,
 * CloseAsync, DisposeAsync, TryDispose and TryDisposeAsync all share the single _currentState
 * field, so only the call that gets past TryEnterDisposeState runs the derived cleanup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework
{
/// <summary>
/// The <see cref="CoreStream" /> implements <see cref="Stream" /> with useful extensions.
/// </summary>
public abstract class CoreStream : Stream, ICoreHybridDisposable, ICoreFlush, ICoreFlushAsync
{
	protected CoreStream()
	{
		_currentState = 0;
	}

	/// <summary>
	/// Stream.Dispose() calls Close(), which is sealed below and never calls Dispose(bool). The
	/// base disposal pattern is therefore closed off, and the error-level Obsolete flag rejects
	/// compile-time calls to it.
	/// </summary>
	[Obsolete("Do not use.", true)]
	protected sealed override void Dispose(bool disposing)
	{
		throw new CoreMemberAccessNotSupportedException(this, nameof(Dispose));
	}
	
	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected abstract void SecureDispose();
	
	/// <summary>
	/// Secures the dispose.
	/// </summary>
	protected abstract ValueTask SecureDisposeAsync();
	
	#region Stream members

	/// <inheritdoc />
	public abstract override void Flush();
	
	/// <inheritdoc />
	public sealed override ValueTask DisposeAsync() => CloseAsync();

	/// <inheritdoc />
	public sealed override void Close()
	{
		// When the helper refuses entry, Close returns without running any hook, so a repeated
		// Close or Dispose does nothing. No strict mode is offered here.
		if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
		{
			return;
		}
		
		try
		{
			// Hook exceptions are swallowed so a faulty OnWillDispose cannot stop SecureDispose
			// from running.
			try { OnWillDispose(); } catch {}
			SecureDispose();
		}
		finally
		{
			// State release, OnDisposed and SuppressFinalize run even when SecureDispose throws;
			// that exception still propagates afterwards.
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}

	/// <inheritdoc />
	public async ValueTask CloseAsync()
	{
		if (!CoreDisposableHelper.TryEnterDisposeState(ref _currentState))
		{
			return;
		}
		
		try
		{
			try { OnWillDispose(); } catch {}
			// ConfigureAwait(false) keeps the rest of disposal off any captured synchronization
			// context.
			await SecureDisposeAsync().ConfigureAwait(false);
		}
		finally
		{
			CoreDisposableHelper.ExitDisposeState(ref _currentState);

			try { OnDisposed(); } catch {}
			GC.SuppressFinalize(this);
		}
	}
	#endregion
	
	#region - CoreStream members -

	/// <inheritdoc />
	public bool TryDispose()
	{
		// The result tells the caller whether this call performed the disposal (true) or was
		// refused entry (false).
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

	#region ICoreFlushAsync members

	/// <inheritdoc />
	Task ICoreFlushAsync.FlushAsync() => FlushAsync();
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

	/// <summary>
	/// Starts at 0 and is passed by ref to the helper by every dispose path, so all paths compete
	/// for the same state.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _currentState;

	/// <inheritdoc />
	public bool IsDisposed => CoreDisposableHelper.IsDisposed(_currentState);

	/// <inheritdoc />
	public bool IsDisposing => CoreDisposableHelper.IsDisposing(_currentState);

	/// <inheritdoc />
	public bool IsDisposedOrDisposing() => CoreDisposableHelper.IsDisposedOrDisposing(_currentState);

	/// <inheritdoc />
	public bool IsNotDisposedOrDisposing() => CoreDisposableHelper.IsNotDisposedOrDisposing(_currentState);

	/// <inheritdoc />
	public Exception TestNotDisposed() => CoreDisposableHelper.TestNotDisposed(this, _currentState);
}
}
