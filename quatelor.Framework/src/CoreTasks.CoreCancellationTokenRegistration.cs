/*
 * Produces one CancellationToken that reflects a parent and a child cancellation source, and tears
 * down what it created on dispose. When both tokens can be cancelled, it owns a new source linked
 * to both. The child may cancel it immediately or after a delay, and the parent cancels it
 * immediately. When the parent is a caller-supplied source, only the child is registered on it and
 * nothing is owned. When either token cannot be cancelled, the other token is used directly with
 * no registrations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework
{
/// <summary>
/// Cancellation token registration.
/// </summary>
public readonly struct CoreCancellationTokenRegistration
	: IDisposable
	, IAsyncDisposable
{
	/// <summary>
	/// Non-null only when this struct created the source itself; Dispose disposes only this one,
	/// never a caller-supplied parent source.
	/// </summary>
	private readonly CancellationTokenSource _cancellationTokenSource;
	private readonly CancellationTokenRegistration _parentRegistration;
	private readonly CancellationTokenRegistration _childRegistration;
	private readonly CancellationToken _cancellationToken;

	/// <summary>
	/// Gets a <see cref="CancellationToken" /> associated with a source.
	/// </summary>
	public CancellationToken CancellationToken => _cancellationToken;

	/// <summary>
	/// Zero or negative delay cancels immediately. For example, TimeSpan.FromSeconds(2) makes child
	/// cancellation schedule CancelAfter(2 s) on the target source.
	/// </summary>
	private static Func<CancellationTokenSource, Action> SelectCancelMethod(TimeSpan delay) =>
		delay <= TimeSpan.Zero
			? x => new Action(x.Cancel)
			: x => new Action(() => x.CancelAfter(delay));
	
	private static Func<CancellationTokenSource, Action> SelectCancelMethod(int millisecondsDelay) =>
		millisecondsDelay <= 0
			? x => new Action(x.Cancel)
			: x => new Action(() => x.CancelAfter(millisecondsDelay));

	#region ctor
	
	public CoreCancellationTokenRegistration(CancellationTokenSource parent, CancellationToken child)
		: this(parent, child, x => new Action(x.Cancel))
	{
	}
	
	public CoreCancellationTokenRegistration(CancellationTokenSource parent, CancellationToken child, TimeSpan delay)
		: this(parent, child, SelectCancelMethod(delay))
	{
	}
	
	public CoreCancellationTokenRegistration(CancellationTokenSource parent, CancellationToken child, int millisecondsDelay)
		: this(parent, child, SelectCancelMethod(millisecondsDelay))
	{
	}
	
	public CoreCancellationTokenRegistration(CancellationToken parent, CancellationToken child)
		: this(parent, child, x => new Action(x.Cancel))
	{
	}
	
	public CoreCancellationTokenRegistration(CancellationToken parent, CancellationToken child, TimeSpan delay)
		: this(parent, child, SelectCancelMethod(delay))
	{
	}
	
	public CoreCancellationTokenRegistration(CancellationToken parent, CancellationToken child, int millisecondsDelay)
		: this(parent, child, SelectCancelMethod(millisecondsDelay))
	{
	}

	/// <summary>
	/// Yields CancellationToken.None with default registrations and no source, so Dispose has
	/// nothing to release.
	/// </summary>
	public CoreCancellationTokenRegistration()
	{
		_cancellationToken = CancellationToken.None;
		_cancellationTokenSource = null;
		_parentRegistration = default;
		_childRegistration = default;
	}

	private CoreCancellationTokenRegistration(CancellationTokenSource parent, CancellationToken child, Func<CancellationTokenSource, Action> cancelSelector)
	{
		if (parent is null)
		{
			throw new ArgumentNullException(nameof(parent));
		}
		
		// An uncancellable child needs no registration; the result is simply the parent's token.
		if (!child.CanBeCanceled)
		{
			_cancellationTokenSource = null;
			_parentRegistration = default;
			_childRegistration = default;
			_cancellationToken = parent.Token;
			return;
		}

		// The cancel action targets the caller's own source, so child cancellation cancels that
		// source while this struct leaves its disposal to the caller.
		var cancelMethod = cancelSelector(parent);

		_cancellationTokenSource = null;
		_parentRegistration = default;
		
		// If the child is already cancelled, Register runs the callback at once, so the parent may
		// be cancelled before the constructor returns.
		_childRegistration = child.Register(cancelMethod);
		
		// Reading Token from a disposed source throws; the registration is removed first so the
		// callback does not outlive the failed construction.
		try
		{
			_cancellationToken = parent.Token;
		}
		catch
		{
			_childRegistration.Dispose();
			throw;
		}
	}

	private CoreCancellationTokenRegistration(CancellationToken parent, CancellationToken child, Func<CancellationTokenSource, Action> cancelSelector)
	{
		// Either token being uncancellable short-circuits to the other. For example, parent None
		// and child T give T, and any delay is ignored.
		if (!child.CanBeCanceled)
		{
			_cancellationTokenSource = null;
			_parentRegistration = default;
			_childRegistration = default;
			_cancellationToken = parent;
			return;
		}
		
		if (!parent.CanBeCanceled)
		{
			_cancellationTokenSource = null;
			_parentRegistration = default;
			_childRegistration = default;
			_cancellationToken = child;
			return;
		}

		// Each following step is undone in reverse order if a later one throws, so a failed
		// constructor leaks neither registrations nor the source.
		var cancellationTokenSource = new CancellationTokenSource();
		
		try
		{
			var cancelMethod = cancelSelector(cancellationTokenSource);
			
			_childRegistration = child.Register(cancelMethod);
			
			try
			{
				// The parent always cancels immediately; the selected delay applies only to the
				// child.
				_parentRegistration = parent.Register(cancellationTokenSource.Cancel);

				try
				{
					_cancellationTokenSource = cancellationTokenSource;
					_cancellationToken = cancellationTokenSource.Token;
				}
				catch
				{
					_parentRegistration.Dispose();
					throw;
				}
			}
			catch
			{
				_childRegistration.Dispose();
				throw;
			}
		}
		catch
		{
			cancellationTokenSource.Dispose();
			throw;
		}
	}
	
	#endregion

	#region IDisposable members

	/// <inheritdoc />
	public void Dispose()
	{
		// Registrations are removed before the source is disposed, so no callback can cancel an
		// already disposed source.
		_parentRegistration.Dispose();
		_childRegistration.Dispose();
		
		_cancellationTokenSource?.Dispose();
	}

	/// <inheritdoc />
	public async ValueTask DisposeAsync()
	{
		// The registrations are awaited in turn, so waiting on a callback that is still running
		// does not block the thread.
		await _parentRegistration.DisposeAsync().ConfigureAwait(false);
		await _childRegistration.DisposeAsync().ConfigureAwait(false);
		
		_cancellationTokenSource?.Dispose();
	}

	/// <summary>
	/// Deconstructions this instance.
	/// </summary>
	/// <param name="cancellationToken">The value of <see cref="CoreCancellationTokenRegistration.CancellationToken"/>.</param>
	public CoreCancellationTokenRegistration Deconstruct(out CancellationToken cancellationToken)
	{
		// Returns this struct alongside the token so the caller still holds a value to dispose.
		cancellationToken = CancellationToken;
		return this;
	}
	#endregion
}
}
