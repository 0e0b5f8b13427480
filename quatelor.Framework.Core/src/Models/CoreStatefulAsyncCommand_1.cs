/*
 * Validates and runs a command whose parameter lookup, can-execute checks and execute action are
 * asynchronous callbacks. Each validation request takes a new index and cancellation source under
 * the lock. It then awaits the parameter callback and the first present can-execute callback
 * outside the lock, and commits its result only if no newer request has started since.
 * ExecuteAsync first asks CheckCanExecute, which answers from the committed result or starts a
 * validation when none is current, then awaits the execute callback and records start and end
 * timestamps. Shared fields are written between EnterLock and ExitLock so the base class can raise
 * change notifications once the lock is released.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using JetBrains.Annotations;

namespace quatelor.Framework.Models;

/// <summary>
/// Fills in the base class's validation and execution steps with asynchronous callbacks, using a
/// request counter so that overlapping validations cannot overwrite a newer result with an older
/// one.
/// </summary>
[PublicAPI]
internal sealed class CoreStatefulAsyncCommand<TParameter> : CoreStatefulCommand<
    procCommandExecuteAsync<TParameter>,
    procCommandCanExecute1Async<TParameter>,
    procCommandCanExecute2Async<TParameter>,
    TParameter,
    procCommandParameterOverrideAsync<TParameter>
>
{
    /// <summary>
    /// Token of the validation run in progress; it is replaced only through the ValidationToken
    /// setter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICoreOwnerToken? _validationToken;
    private readonly ICoreOwnerTokenFactory _tokenFactory;
    private readonly ICoreSystemTimeProvider _systemTimeProvider;

    /// <summary>
    /// Incremented once per validation request under the lock; a run commits only if its captured
    /// index still equals this value, so only the newest request's result is stored.
    /// </summary>
    private int _validateRequestIndex;
    /// <summary>
    /// Write-only: the swap is atomic and the previous token is disposed, and disposal failures are
    /// swallowed so the new value is stored regardless.
    /// </summary>
    private ICoreOwnerToken? ValidationToken
    {
        set
        {
            var previousToken = Interlocked.Exchange(ref _validationToken, value);
            if (previousToken == null)
                return;

            try
            {
                previousToken.Dispose();
            }
            catch
            {
            }
        }
    }

    internal CoreStatefulAsyncCommand(
        ICoreOwnerTokenFactory tokenFactory,
        ICoreSystemTimeProvider systemTimeProvider,
        ICoreLockFactory lockFactory,
        ICoreEventFactory eventFactory,
        bool useWeakEvents,
        ICoreDispatcherSignalFactoryActionSelector? dispatcherSignalFactoryActionSelector,
        string name,
        procCommandExecuteAsync<TParameter>? execute,
        procCommandCanExecute1Async<TParameter>? canExecute1,
        procCommandCanExecute2Async<TParameter>? canExecute2,
        procCommandParameterOverrideAsync<TParameter>? getParameter
    ) : base(
        lockFactory,
        eventFactory,
        useWeakEvents,
        dispatcherSignalFactoryActionSelector,
        name,
        execute,
        canExecute1,
        canExecute2,
        getParameter
    )
    {
        _tokenFactory = tokenFactory;
        _systemTimeProvider = systemTimeProvider;
    }

    /// <summary>
    /// Blocks the caller until the validation has either committed or been dropped as stale.
    /// </summary>
    public sealed override void Validate() => ValidateAsync().Wait();
    public sealed override async Task ValidateAsync()
    {
        var (validateRequestIndex, cancellationTokenSource) = InvalidateInternal();

        await ValidateInternal(validateRequestIndex, cancellationTokenSource).ConfigureAwait(false);
    }

    protected sealed override void BeginValidate()
    {
        var (validateRequestIndex, cancellationTokenSource) = InvalidateInternal();

        // An async method runs synchronously up to its first await that does not complete at once,
        // so a validation whose callbacks all finish synchronously has already committed when this
        // returns.
        _ = ValidateInternal(validateRequestIndex, cancellationTokenSource).ConfigureAwait(false);
    }

    /// <summary>
    /// Registers a new request by bumping the index and installing a token built around the new
    /// source's Cancel, which disposes the previous run's token. If locking or token creation
    /// throws, the source is disposed here because no ValidateInternal call will own it.
    /// </summary>
    private (int validateRequestIndex, CancellationTokenSource cancellationTokenSource) InvalidateInternal()
    {
        var validateRequestIndex = default(int);
        var cancellationTokenSource = new CancellationTokenSource();

        try
        {
            EnterLock();
            try
            {
                validateRequestIndex = ++_validateRequestIndex;
                ValidationToken = _tokenFactory.RelayToken.Call(cancellationTokenSource.Cancel).Create();
            }
            finally
            {
                ExitLock();
            }
        }
        catch
        {
            cancellationTokenSource.Dispose();

            throw;
        }

        return (validateRequestIndex, cancellationTokenSource);
    }

    /// <summary>
    /// Runs one validation request and owns its cancellation source, disposing it at the end.
    /// Example: requests A and B take indexes 1 and 2; if A finishes after B started, 1 differs
    /// from 2, so A's result is discarded and B's later commit stands.
    /// </summary>
    private async Task ValidateInternal(int validateRequestIndex, CancellationTokenSource cancellationTokenSource)
    {
        using (cancellationTokenSource)
        {
            var cancellationToken = cancellationTokenSource.Token;

            // Taken before any callback so LastValidating records when the committed run began
            // rather than when it finished.
            var lastValidating = _systemTimeProvider.GetCurrentTimeStamp();
            TParameter parameter;
            bool isValid;
            object? state;

            try
            {
                // A request already cancelled skips every callback and yields a non-executable
                // result with no state.
                if (cancellationToken.IsCancellationRequested)
                {
                    parameter = default!;
                    isValid = false;
                    state = null;
                }
                else
                {
                    parameter = await GetParameterCallback.Invoke(cancellationToken).ConfigureAwait(false);

                    // Checked again because the parameter callback may have awaited while a newer
                    // request arrived.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        isValid = false;
                        state = null;
                    }
                    else
                        switch (CanExecute1Callback)
                        {
                            // CanExecute1 takes precedence and reports no state; CanExecute2,
                            // which also returns a state object, is used only when CanExecute1 is
                            // absent, and with neither the command counts as executable.
                            case not null:
                                isValid = await CanExecute1Callback.Invoke(parameter, cancellationToken).ConfigureAwait(false);
                                state = null;

                                break;
                            case null:
                                switch (CanExecute2Callback)
                                {
                                    case not null:
                                        (isValid, state) = await CanExecute2Callback.Invoke(parameter, cancellationToken).ConfigureAwait(false);

                                        break;
                                    case null:
                                        isValid = true;
                                        state = null;

                                        break;
                                }

                                break;
                        }
                }
            }
            catch (Exception exception)
            {
                // A throwing callback makes the command non-executable and exposes the exception
                // through State instead of propagating it.
                parameter = default!;
                isValid = false;
                state = exception;
            }

            // Committing under the lock makes the index check and all property writes one step;
            // ExitLock then raises the collected change events.
            EnterLock();
            try
            {
                if (validateRequestIndex != _validateRequestIndex)
                    return;

                EffectiveParameter = parameter;
                // Clears and disposes this run's token while its source is still alive inside the
                // using block.
                ValidationToken = null;
                State = state;
                CanExecute = isValid;
                // IsValid means a validation has committed, even when CanExecute is false; setting
                // it also releases AwaitValidation callers.
                IsValid = true;
                LastValidating = lastValidating;
                LastValidated = _systemTimeProvider.GetCurrentTimeStamp();
                // Marks the cached result as current, so getters and CheckCanExecute stop starting
                // new validations.
                IsDirty = eCoreTriState.False;
            }
            finally
            {
                ExitLock();
            }
        }
    }

    /// <summary>
    /// Blocks until the execute callback has finished, so its exceptions reach the caller.
    /// </summary>
    public sealed override void Execute() => ExecuteAsync().GetAwaiter().GetResult();
    /// <summary>
    /// Returns without running anything when the command cannot execute; otherwise exceptions from
    /// the execute callback propagate, while the finally block still records both timestamps.
    /// </summary>
    public sealed override async Task ExecuteAsync()
    {
        TParameter parameter;
        if (!CheckCanExecute(out parameter))
            return;

        var lastExecuting = _systemTimeProvider.GetCurrentTimeStamp();
        try
        {
            await ExecuteCallback.Invoke(parameter).ConfigureAwait(false);
        }
        finally
        {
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

    /// <summary>
    /// Decides from IsDirty: False uses the cached parameter and flag, True means a validation was
    /// already started so it refuses, and UseDefault marks the command dirty, starts a validation
    /// and rereads the cache. That reread sees the new result only when the validation finished
    /// synchronously; otherwise CanExecute was just set to false and the call returns false.
    /// </summary>
    private bool CheckCanExecute([MaybeNullWhen(false)] out TParameter parameter)
    {
        EnterLock();
        try
        {
            switch (IsDirty)
            {
                case eCoreTriState.False:
                    parameter = EffectiveParameter;

                    return GetCanExecute();
                case eCoreTriState.True:
                    parameter = default!;

                    return false;
                default:
                    IsDirty = eCoreTriState.True;
                    CanExecute = false;

                    break;
            }
        }
        finally
        {
            ExitLock();
        }

        // Called outside the lock because InvalidateInternal and ValidateInternal each take it
        // themselves.
        BeginValidate();

        EnterLock();
        try
        {
            parameter = EffectiveParameter;

            return GetCanExecute();
        }
        finally
        {
            ExitLock();
        }
    }
}
