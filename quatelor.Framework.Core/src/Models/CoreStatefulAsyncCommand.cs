/*
 * Runs a command's asynchronous can-execute check and its asynchronous execution, storing results
 * and timestamps in the base command's state. Each validation request takes a new request number
 * and cancellation source under the base lock and installs a token built around that source's
 * Cancel, disposing the token it replaces. The check then runs outside the lock, and its outcome
 * is published under the lock only if no newer request has started, so a slower older check never
 * overwrites a newer one. Execution runs only when CanExecute is set and records its start and end
 * times even when the callback throws.
 */
using System.Diagnostics;

using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models;

#region CoreStatefulAsyncCommand

internal sealed class CoreStatefulAsyncCommand
	: CoreStatefulCommand<
		procCommandExecuteAsync,
		procCommandCanExecute1Async,
		procCommandCanExecute2Async
	>
{
    #region Readonly fields

    private readonly ICoreOwnerTokenFactory _tokenFactory;
	private readonly ICoreSystemTimeProvider _systemTimeProvider;

	#endregion

	#region Variables

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICoreOwnerToken? _validationToken;
	/// <summary>
	/// Incremented for each validation request; a finishing check publishes only if its number
	/// still matches.
	/// </summary>
	private int _validateRequestIndex;

	#endregion

	#region Properties

	private ICoreOwnerToken? ValidationToken
	{
		set
		{
			// The atomic swap hands each replaced token to exactly one setter call, which disposes
			// it; errors from Dispose are ignored.
			var previousValidationToken = Interlocked.Exchange(ref _validationToken, value);
            if (previousValidationToken is null)
				return;
            try
			{
				previousValidationToken.Dispose();
			}
			catch { }
		}
	}

    #endregion

	internal CoreStatefulAsyncCommand(
		ICoreOwnerTokenFactory tokenFactory,
        ICoreSystemTimeProvider systemTimeProvider,
		ICoreLockFactory lockFactory,
		ICoreEventFactory eventFactory,
		bool useWeakEvents,
		ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector,
		string name,
		procCommandExecuteAsync execute,
		procCommandCanExecute1Async? canExecute1,
		procCommandCanExecute2Async? canExecute2
	)
        : base(
			lockFactory,
			eventFactory,
			useWeakEvents,
            dispatcherSignalFactoryActionSelector,
            name,
			execute,
			canExecute1,
			canExecute2
		) {
        _tokenFactory = tokenFactory;
        _systemTimeProvider = systemTimeProvider;
    }

    #region Methods

    #region Processing

    /// <summary>
    /// Blocks until validation finishes; Wait wraps a failure in AggregateException, unlike
    /// Execute, which rethrows the original exception through GetResult.
    /// </summary>
    public override void Validate()
        => ValidateAsync().Wait();

    public override async Task ValidateAsync()
    {
		var (validateRequestIndex, cancellationTokenSource) = InvalidateInternal();

        await ValidateInternal(validateRequestIndex, cancellationTokenSource).ConfigureAwait(false);
	}

	protected override void BeginValidate()
	{
		var (validateRequestIndex, cancellationTokenSource) = InvalidateInternal();

        // Not awaited: the caller returns once ValidateInternal first yields, and the result is
        // published later.
        _ = ValidateInternal(validateRequestIndex, cancellationTokenSource).ConfigureAwait(false);
    }

    private (int validateRequestIndex, CancellationTokenSource cancellationTokenSource) InvalidateInternal()
    {
	    int validateRequestIndex;
	    var cancellationTokenSource = new CancellationTokenSource();
	    try
	    {
		    EnterLock();
		    try
		    {
			    validateRequestIndex = ++_validateRequestIndex;
			    ValidationToken = _tokenFactory.RelayToken
				    .Call(cancellationTokenSource.Cancel)
				    .Create();
		    }
		    finally
		    {
			    ExitLock();
		    }
	    }
	    catch
	    {
		    // Taking the lock or creating the token failed, so the source is disposed here; on
		    // success ValidateInternal owns and disposes it.
		    cancellationTokenSource.Dispose();
		    throw;
	    }
	    return (validateRequestIndex, cancellationTokenSource);
    }

	private async Task ValidateInternal(
		int validateRequestIndex,
        CancellationTokenSource cancellationTokenSource
    ) {
		using (cancellationTokenSource)
		{
			var cancellationToken = cancellationTokenSource.Token;

			var lastValidating = _systemTimeProvider.GetCurrentTimeStamp();
			bool newCanExecute;
			object newState;
			try
			{
				if (cancellationToken.IsCancellationRequested)
				{
					newCanExecute = false;
					newState = null!;
				}
				else if (CanExecute1Callback is not null)
				{
					newCanExecute = await CanExecute1Callback(cancellationToken).ConfigureAwait(false);

					newState = null!;
                }
				else if (CanExecute2Callback is not null)
				{
					(newCanExecute, newState) = await CanExecute2Callback(cancellationToken).ConfigureAwait(false);
				}
				else
				{
					newCanExecute = true;
					newState = null!;
				}
			}
			catch (Exception exception)
			{
				// A throwing check counts as cannot-execute, with the exception kept as State.
				newCanExecute = false;
				newState = exception;
			}

            EnterLock();
			try
			{
				if (validateRequestIndex != _validateRequestIndex)
					return;

				// Assigning null disposes this request's token through the setter.
				ValidationToken = null;
				CanExecute = newCanExecute;
				State = newState;
				IsValid = true;
				LastValidating = lastValidating;
				LastValidated = _systemTimeProvider.GetCurrentTimeStamp();
				IsDirty = eCoreTriState.False;
			}
			finally
			{
				ExitLock();
			}
		}
	}

    public override void Execute()
	    => ExecuteAsync().GetAwaiter().GetResult();

    public override async Task ExecuteAsync()
    {
	    // When CanExecute is false the callback is not run and the timestamps stay unchanged.
	    if (!CanExecute)
		    return;

	    var lastExecuting = _systemTimeProvider.GetCurrentTimeStamp();
	    try
	    {
		    await ExecuteCallback().ConfigureAwait(false);
		}
	    finally
	    {
            // Runs in finally, so the timestamps are updated even when the callback throws; the
            // exception still propagates.
            EnterLock();
            try
            {
                LastExecuting = lastExecuting;
                LastExecuted = _systemTimeProvider.GetCurrentTimeStamp();
            }
            finally
            {
                ExitLock();
            }
        }
    }

	#endregion

    #endregion

}

#endregion
