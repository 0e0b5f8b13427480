/*
 * Synchronous stateful commands work out whether they can run when they are validated, store that
 * result, and later execute from the stored result. The two generic bases hold the execute
 * delegate, two alternative can-execute delegates and, for the parameterized form, a
 * parameter-producing delegate plus the parameter captured by the last accepted validation. Each
 * validation takes a fresh number from a counter under the lock, runs the callbacks without the
 * lock, and then publishes the results under the lock only if no newer validation has started
 * meanwhile. Execute checks the stored result, runs the delegate, and records start and end
 * timestamps in a finally block.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Holds the three delegates unchanged. Either can-execute delegate may be null; the sync
/// subclasses here test CanExecute1 first and fall back to CanExecute2.
/// </summary>
abstract class CoreStatefulCommand<TExecute, TCanExecute1, TCanExecute2>(ICoreLockFactory lockFactory, ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, TExecute execute, TCanExecute1 canExecute1, TCanExecute2 canExecute2) : CoreStatefulCommand(lockFactory, eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name) where TExecute : Delegate where TCanExecute1 : Delegate where TCanExecute2 : Delegate
{
    #region Properties

    protected TExecute ExecuteCallback { get; } = execute;

    protected TCanExecute1 CanExecute1Callback { get; } = canExecute1;

    protected TCanExecute2 CanExecute2Callback { get; } = canExecute2;

    #endregion
}

/// <summary>
/// Adds the parameter-producing delegate and a slot for the parameter that the last accepted
/// validation produced.
/// </summary>
abstract class CoreStatefulCommand<TExecute, TCanExecute1, TCanExecute2, TParameter, TGetParameter>(ICoreLockFactory lockFactory, ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, TExecute execute, TCanExecute1 canExecute1, TCanExecute2 canExecute2, TGetParameter getParameter) : CoreStatefulCommand<TExecute, TCanExecute1, TCanExecute2>(lockFactory, eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name, execute, canExecute1, canExecute2) where TExecute : Delegate where TCanExecute1 : Delegate where TCanExecute2 : Delegate where TGetParameter : Delegate
{
    #region Properties

    protected TGetParameter GetParameterCallback { get; } = getParameter;

    /// <summary>
    /// Starts as default and is written only under the lock in ValidateInternal, together with
    /// State and CanExecute, so the three always come from one validation.
    /// </summary>
    protected TParameter EffectiveParameter { get; set; } = default;

    #endregion
}

sealed class CoreStatefulSyncCommand(ICoreSystemTimeProvider systemTimeProvider, ICoreLockFactory lockFactory, ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, procCommandExecute execute, procCommandCanExecute1 canExecute1, procCommandCanExecute2 canExecute2) : CoreStatefulCommand<procCommandExecute, procCommandCanExecute1, procCommandCanExecute2>(lockFactory, eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name, execute, canExecute1, canExecute2)
{
    #region Properties

    private readonly ICoreSystemTimeProvider _systemTimeProvider = systemTimeProvider;

    /// <summary>
    /// Generation counter for validation requests, changed only under the lock; only the request
    /// holding the current value may publish its result.
    /// </summary>
    private int _validateRequestIndex = 0;

    #endregion

    #region Implementation (base methods)

    public override void Validate()
    {
        // Numbering happens before evaluation, so a validation started later on another thread
        // supersedes this one even if it finishes first.
        int validateRequestIndex = InvalidateInternal();
        ValidateInternal(validateRequestIndex);
    }

    public override Task ValidateAsync()
    {
        // Validation runs to completion before the completed task is returned, so any exception
        // escaping Validate is thrown from this call rather than stored in the task.
        Validate();
        return Task.CompletedTask;
    }

    protected override void BeginValidate()
    {
        // Does the same as Validate and defers nothing; the work is finished when this returns.
        int validateRequestIndex = InvalidateInternal();
        ValidateInternal(validateRequestIndex);
    }

    #endregion

    #region Implementation (helper methods)

    /// <summary>
    /// Returns this request's ticket. For example, two overlapping calls receive 1 and 2, and the
    /// counter stays at 2, so only the second can publish.
    /// </summary>
    private int InvalidateInternal()
    {
        int validateRequestIndex;

        EnterLock();

        try
        {
            validateRequestIndex = ++_validateRequestIndex;
        }
        finally
        {
            ExitLock();
        }

        return validateRequestIndex;
    }

    /// <summary>
    /// The callbacks run before the lock is taken, so a slow or blocking callback never holds the
    /// lock; only the publishing step is locked.
    /// </summary>
    private void ValidateInternal(int validateRequestIndex)
    {
        bool canExecute;
        object? state;

        // Captured before the callbacks run, so LastValidating marks the start of the evaluation
        // and not the moment of publishing.
        CoreTimeStamp lastValidating = _systemTimeProvider.GetCurrentTimeStamp();

        try
        {
            // CanExecute1 takes precedence when both delegates are set; only CanExecute2 supplies
            // a state object, and with neither delegate the command is executable.
            if (CanExecute1Callback is not null)
            {
                canExecute = CanExecute1Callback();
                state = null;
            }
            else if (CanExecute2Callback is not null)
            {
                (canExecute, state) = CanExecute2Callback();
            }
            else
            {
                canExecute = true;
                state = null;
            }
        }
        catch (Exception exception)
        {
            // A throwing callback does not propagate: the command becomes non-executable and the
            // exception itself is stored as State.
            canExecute = false;
            state = exception;
        }

        EnterLock();

        try
        {
            // Stale result. For example, if request 1 finishes after request 2 was numbered, 1 !=
            // 2 and nothing is written.
            if (validateRequestIndex != _validateRequestIndex)
            {
                return;
            }

            CanExecute = canExecute;
            State = state;

            IsValid = true;
            LastValidating = lastValidating;
            // Taken inside the lock after the results are set, so it marks when the values became
            // visible.
            LastValidated = _systemTimeProvider.GetCurrentTimeStamp();
            IsDirty = Enums.eCoreTriState.False;
        }
        finally
        {
            ExitLock();
        }
    }

    #endregion

    #region Implementation (execute command)

    /// <summary>
    /// Uses the stored CanExecute as it is and does not revalidate first, unlike the parameterized
    /// variant.
    /// </summary>
    public override void Execute()
    {
        if (!CanExecute)
        {
            return;
        }

        CoreTimeStamp lastExecuting = _systemTimeProvider.GetCurrentTimeStamp();

        try
        {
            // An exception from the delegate reaches the caller; the finally block still records
            // the timestamps.
            ExecuteCallback();
        }
        finally
        {
            // Timestamps are recorded even when the delegate throws, so LastExecuted reflects
            // attempts and not only successes.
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

    public override Task ExecuteAsync()
    {
        Execute();
        return Task.CompletedTask;
    }

    #endregion
}

/// <summary>
/// The parameter passed to the execute delegate comes from GetParameterCallback at validation time,
/// not from the caller of Execute.
/// </summary>
sealed class CoreStatefulSyncCommand<TParameter>(ICoreSystemTimeProvider systemTimeProvider, ICoreLockFactory lockFactory, ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute1, procCommandCanExecute2<TParameter> canExecute2, procCommandParameterOverride<TParameter> getParameter) : CoreStatefulCommand<procCommandExecute<TParameter>, procCommandCanExecute1<TParameter>, procCommandCanExecute2<TParameter>, TParameter, procCommandParameterOverride<TParameter>>(lockFactory, eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name, execute, canExecute1, canExecute2, getParameter)
{
    #region Properties

    private readonly ICoreSystemTimeProvider _systemTimeProvider = systemTimeProvider;

    private int _validateRequestIndex = 0;

    #endregion

    #region Implementation (base methods)

    public override void Validate()
    {
        int validateRequestIndex = InvalidateInternal();
        ValidateInternal(validateRequestIndex);
    }

    public override Task ValidateAsync()
    {
        Validate();
        return Task.CompletedTask;
    }

    protected override void BeginValidate()
    {
        int validateRequestIndex = InvalidateInternal();
        ValidateInternal(validateRequestIndex);
    }

    #endregion

    #region Implementation (helper methods)

    private int InvalidateInternal()
    {
        int validateRequestIndex;

        EnterLock();

        try
        {
            validateRequestIndex = ++_validateRequestIndex;
        }
        finally
        {
            ExitLock();
        }

        return validateRequestIndex;
    }

    /// <summary>
    /// The parameter is fetched inside the try, so an exception from GetParameterCallback is
    /// handled like a failing can-execute callback.
    /// </summary>
    private void ValidateInternal(int validateRequestIndex)
    {
        TParameter parameter;
        bool canExecute;
        object? state;

        CoreTimeStamp lastValidating = _systemTimeProvider.GetCurrentTimeStamp();

        try
        {
            parameter = GetParameterCallback();

            if (CanExecute1Callback is not null)
            {
                canExecute = CanExecute1Callback(parameter);
                state = null;
            }
            else if (CanExecute2Callback is not null)
            {
                (canExecute, state) = CanExecute2Callback(parameter);
            }
            else
            {
                canExecute = true;
                state = null;
            }
        }
        catch (Exception exception)
        {
            // The exception path stores default as the effective parameter, which Execute never
            // uses because CanExecute is false.
            parameter = default;
            canExecute = false;
            state = exception;
        }

        EnterLock();

        try
        {
            if (validateRequestIndex != _validateRequestIndex)
            {
                return;
            }

            // Storing the parameter with the result lets Execute pass exactly the value that was
            // checked.
            EffectiveParameter = parameter;
            State = state;

            CanExecute = canExecute;

            IsValid = true;
            LastValidating = lastValidating;
            LastValidated = _systemTimeProvider.GetCurrentTimeStamp();
            IsDirty = Enums.eCoreTriState.False;
        }
        finally
        {
            ExitLock();
        }
    }

    #endregion

    #region Implementation (execute command)

    /// <summary>
    /// The parameter comes from CheckCanExecute, which may trigger a validation when the stored
    /// state is neither clean nor dirty.
    /// </summary>
    public override void Execute()
    {
        if (!CheckCanExecute(out TParameter? parameter))
        {
            return;
        }

        CoreTimeStamp lastExecuting = _systemTimeProvider.GetCurrentTimeStamp();

        try
        {
            ExecuteCallback(parameter);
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

    public override Task ExecuteAsync()
    {
        Execute();
        return Task.CompletedTask;
    }

    #endregion

    #region Implementation (helper methods)

    /// <summary>
    /// Handles the three IsDirty states. True refuses with a default parameter. False returns the
    /// stored parameter and the value of GetCanExecute. Any other value causes a synchronous
    /// validation before the stored values are read.
    /// </summary>
    private bool CheckCanExecute([MaybeNullWhen(false)] out TParameter parameter)
    {
        EnterLock();

        try
        {
            switch (IsDirty)
            {
                case Enums.eCoreTriState.True:
                    parameter = default;
                    return false;

                case Enums.eCoreTriState.False:
                    parameter = EffectiveParameter;
                    return GetCanExecute();

                default:
                    // Setting True before the lock is released makes concurrent callers take the
                    // refusing branch instead of starting another validation.
                    IsDirty = Enums.eCoreTriState.True;
                    CanExecute = false;
                    break;
            }
        }
        finally
        {
            ExitLock();
        }

        // Validate takes the lock itself, so it is called only after the lock has been released.
        Validate();

        EnterLock();

        try
        {
            // Reads whatever the most recent accepted validation published, which may come from a
            // newer request than the one started above.
            parameter = EffectiveParameter;
            return GetCanExecute();
        }
        finally
        {
            ExitLock();
        }
    }

    #endregion
}
