/*
 * Holds the shared state of a validated command: a cached valid flag, a can-execute flag, a state
 * object and four timestamps, guarded by one lock. Property setters only record changed fields as
 * bit flags. ExitLock clears those flags, releases the lock and then raises CanExecuteChanged and
 * PropertyChanged, either directly or through lazily built dispatcher signals. IsDirty tracks
 * freshness, and the getters, Invalidate and the AwaitValidation overloads start validation
 * through the abstract BeginValidate, while a wait handle that follows IsValid lets callers block
 * until a result is committed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using JetBrains.Annotations;

namespace quatelor.Framework.Models;

/// <summary>
/// Base for commands whose validation is supplied by subclasses through Validate, BeginValidate and
/// the Execute members; subclasses change state only while holding the lock so ExitLock can publish
/// it.
/// </summary>
[PublicAPI]
internal abstract class CoreStatefulCommand : ICoreStatefulCommand
{
    /// <summary>
    /// One bit per notifiable property, so several changes made under one lock are collected and
    /// raised together; the IsValid setter always flags IsInvalid and IsValid as a pair.
    /// </summary>
    [Flags]
    protected enum eCommandProperty
    {
        None = 0,
        IsInvalid = 1 << 0,
        IsValid = 1 << 1,
        LastValidating = 1 << 2,
        LastValidated = 1 << 3,
        CanExecute = 1 << 4,
        LastExecuting = 1 << 5,
        LastExecuted = 1 << 6,
        State = 1 << 7
    }

    /// <summary>
    /// Event argument instances are obtained once and reused for every notification.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs IsInvalidPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(IsInvalid));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs IsValidPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(IsValid));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs CanExecutePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(CanExecute));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs LastValidatingPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(LastValidating));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs LastValidatedPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(LastValidated));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs LastExecutingPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(LastExecuting));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs LastExecutedPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(LastExecuted));
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly PropertyChangedEventArgs StatePropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(State));

    private readonly ICoreEvent _canExecuteChanged;
    private readonly ICoreEvent<PropertyChangedEventArgs> _propertyChanged;

    /// <summary>
    /// Null handlers are rejected with ArgumentNullException rather than ignored.
    /// </summary>
    public event EventHandler? CanExecuteChanged
    {
        add => _canExecuteChanged.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
        remove => _canExecuteChanged.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
    }
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => _propertyChanged.NonGeneric.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
        remove => _propertyChanged.NonGeneric.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
    }

    private bool _isValid;
    private bool _canExecute;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CoreTimeStamp? _lastValidating;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CoreTimeStamp? _lastValidated;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CoreTimeStamp? _lastExecuting;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CoreTimeStamp? _lastExecuted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object? _state;

    /// <summary>
    /// Guards every cached field and _changedProperties; releasing it through ExitLock also raises
    /// pending notifications.
    /// </summary>
    private readonly CoreExclusiveLockSlim _lock;
    /// <summary>
    /// Set while IsValid is true and reset when it becomes false, so AwaitValidation returns once a
    /// validation commits.
    /// </summary>
    private readonly CoreWaitHandle _pendingValidationWaitHandle;
    private readonly ICoreDispatcherSignalFactoryActionSelector? _dispatcherSignalFactoryActionSelector;
    private readonly string _name;
    /// <summary>
    /// Built on first notification; the value is null when no selector was given, and events are
    /// then raised directly.
    /// </summary>
    private readonly Lazy<ICoreDispatcherSignal?> _canExecuteChangedDispatcherSignal;
    private readonly Lazy<ICoreDispatcherSignal<PropertyChangedEventArgs>?> _propertyChangedDispatcherSignal;
    /// <summary>
    /// Flags for properties changed since the lock was entered; it is read and cleared only while
    /// the lock is held.
    /// </summary>
    private eCommandProperty _changedProperties;

    public abstract void Validate();
    public abstract Task ValidateAsync();
    protected abstract void BeginValidate();

    public abstract void Execute();
    public abstract Task ExecuteAsync();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsInvalid => !IsValid;
    /// <summary>
    /// Reading may start a validation: in the UseDefault state it switches to True, clears IsValid
    /// and calls BeginValidate outside the lock, then returns the cache, which is true only if that
    /// validation committed synchronously. While IsDirty is True, readers get false without
    /// starting another run.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsValid
    {
        get
        {
            EnterLock();
            try
            {
                switch (IsDirty)
                {
                    case eCoreTriState.False:
                        return _isValid;
                    case eCoreTriState.True:
                        return false;
                    default:
                        IsDirty = eCoreTriState.True;
                        IsValid = false;

                        break;
                }
            }
            finally
            {
                ExitLock();
            }

            BeginValidate();

            EnterLock();
            try
            {
                return _isValid;
            }
            finally
            {
                ExitLock();
            }
        }
        // The protected setters here and below are called under the lock, since they only record
        // the change for ExitLock to raise.
        protected set
        {
            if (value == _isValid)
                return;

            _isValid = value;
            _changedProperties |= eCommandProperty.IsInvalid | eCommandProperty.IsValid;

            // Keeps the wait handle in step with IsValid, so waiters are released when a result is
            // committed and blocked again after Invalidate.
            if (value)
                _pendingValidationWaitHandle.Set();
            else
                _pendingValidationWaitHandle.Reset();
        }
    }
    /// <summary>
    /// Follows the same IsDirty rules as IsValid, including starting a validation from the
    /// UseDefault state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool CanExecute
    {
        get
        {
            EnterLock();
            try
            {
                switch (IsDirty)
                {
                    case eCoreTriState.False:
                        return _canExecute;
                    case eCoreTriState.True:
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

            BeginValidate();

            EnterLock();
            try
            {
                return _canExecute;
            }
            finally
            {
                ExitLock();
            }
        }
        protected set
        {
            if (value == _canExecute)
                return;

            _canExecute = value;
            _changedProperties |= eCommandProperty.CanExecute;
        }
    }
    /// <summary>
    /// Timestamps are read without the lock; each setter flags only its own property and ignores
    /// unchanged values.
    /// </summary>
    public CoreTimeStamp? LastValidating
    {
        get { return _lastValidating; }
        protected set
        {
            if (_lastValidating == value)
                return;

            _lastValidating = value;
            _changedProperties |= eCommandProperty.LastValidating;
        }
    }
    public CoreTimeStamp? LastValidated
    {
        get { return _lastValidated; }
        protected set
        {
            if (_lastValidated == value)
                return;

            _lastValidated = value;
            _changedProperties |= eCommandProperty.LastValidated;
        }
    }
    public CoreTimeStamp? LastExecuting
    {
        get { return _lastExecuting; }
        protected set
        {
            if (_lastExecuting == value)
                return;

            _lastExecuting = value;
            _changedProperties |= eCommandProperty.LastExecuting;
        }
    }
    public CoreTimeStamp? LastExecuted
    {
        get { return _lastExecuted; }
        protected set
        {
            if (_lastExecuted == value)
                return;

            _lastExecuted = value;
            _changedProperties |= eCommandProperty.LastExecuted;
        }
    }

    public object? State
    {
        get { return _state; }
        protected set
        {
            // Compared by reference, so assigning a different object counts as a change even when
            // it equals the old one.
            if (_state == value)
                return;

            _state = value;
            _changedProperties |= eCommandProperty.State;
        }
    }

    /// <summary>
    /// Freshness marker: UseDefault at construction and after Invalidate, True once a reader or
    /// waiter has started validation, False after a commit.
    /// </summary>
    protected eCoreTriState IsDirty
    {
        get;
        set;
    }

    /// <summary>
    /// Leaves IsDirty at UseDefault, so the first read of IsValid or CanExecute, or any
    /// AwaitValidation call, starts validation.
    /// </summary>
    protected CoreStatefulCommand(
        ICoreLockFactory lockFactory,
        ICoreEventFactory eventFactory,
        bool useWeakEvents,
        ICoreDispatcherSignalFactoryActionSelector? dispatcherSignalFactoryActionSelector,
        string name
    )
    {
        // Both events share the weak-or-strong option chosen by useWeakEvents.
        var options = CoreEventOptions.Default.Weak(useWeakEvents);

        _canExecuteChanged = eventFactory.CreateEvent(options);
        _propertyChanged = eventFactory.CreateEvent<PropertyChangedEventArgs>(options);

        _lock = lockFactory.CreateExclusiveLock();
        _pendingValidationWaitHandle = lockFactory.CreateWaitHandle();
        _dispatcherSignalFactoryActionSelector = dispatcherSignalFactoryActionSelector;
        _name = name;
        _canExecuteChangedDispatcherSignal = new Lazy<ICoreDispatcherSignal?>(GetCanExecuteChangeDispatcherSignal);
        _propertyChangedDispatcherSignal = new Lazy<ICoreDispatcherSignal<PropertyChangedEventArgs>?>(GetPropertyChangedDispatcherSignal);
        IsDirty = eCoreTriState.UseDefault;
        _changedProperties = eCommandProperty.None;
    }

    /// <summary>
    /// Falls back to the default object text when the name is null, empty or whitespace.
    /// </summary>
    public override string? ToString()
    {
        if (!string.IsNullOrWhiteSpace(_name))
            return _name;

        return base.ToString();
    }

    /// <summary>
    /// Routes through the dispatcher signal when one exists; otherwise handlers run on the current
    /// thread.
    /// </summary>
    private void OnCanExecuteChanged()
    {
        if (_canExecuteChangedDispatcherSignal.Value is {} canExecuteChangedDispatcherSignal)
            canExecuteChangedDispatcherSignal.Invoke();
        else
            OnCanExecuteChangedInternal();
    }
    private void OnCanExecuteChangedInternal() => _canExecuteChanged.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// CanExecuteChanged is raised before PropertyChanged, and the PropertyChanged events follow a
    /// fixed order regardless of the order in which the properties were changed.
    /// </summary>
    protected void OnPropertyChanged(eCommandProperty properties)
    {
        if (properties == eCommandProperty.None)
            return;

        if ((properties & eCommandProperty.CanExecute) == eCommandProperty.CanExecute)
            OnCanExecuteChanged();

        // Each flagged property gets its own signal call; without a selector the same sequence is
        // raised synchronously below.
        if (_propertyChangedDispatcherSignal.Value is {} propertyChangedDispatcherSignal)
        {
            if ((properties & eCommandProperty.IsInvalid) == eCommandProperty.IsInvalid)
                propertyChangedDispatcherSignal.Invoke(IsInvalidPropertyChangedEventArgs);
            if ((properties & eCommandProperty.IsValid) == eCommandProperty.IsValid)
                propertyChangedDispatcherSignal.Invoke(IsValidPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastValidating) == eCommandProperty.LastValidating)
                propertyChangedDispatcherSignal.Invoke(LastValidatingPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastValidated) == eCommandProperty.LastValidated)
                propertyChangedDispatcherSignal.Invoke(LastValidatedPropertyChangedEventArgs);
            if ((properties & eCommandProperty.CanExecute) == eCommandProperty.CanExecute)
                propertyChangedDispatcherSignal.Invoke(CanExecutePropertyChangedEventArgs);
            if ((properties & eCommandProperty.State) == eCommandProperty.State)
                propertyChangedDispatcherSignal.Invoke(StatePropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastExecuting) == eCommandProperty.LastExecuting)
                propertyChangedDispatcherSignal.Invoke(LastExecutingPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastExecuted) == eCommandProperty.LastExecuted)
                propertyChangedDispatcherSignal.Invoke(LastExecutedPropertyChangedEventArgs);
        }
        else
        {
            if ((properties & eCommandProperty.IsInvalid) == eCommandProperty.IsInvalid)
                OnPropertyChangedInternal(IsInvalidPropertyChangedEventArgs);
            if ((properties & eCommandProperty.IsValid) == eCommandProperty.IsValid)
                OnPropertyChangedInternal(IsValidPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastValidating) == eCommandProperty.LastValidating)
                OnPropertyChangedInternal(LastValidatingPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastValidated) == eCommandProperty.LastValidated)
                OnPropertyChangedInternal(LastValidatedPropertyChangedEventArgs);
            if ((properties & eCommandProperty.CanExecute) == eCommandProperty.CanExecute)
                OnPropertyChangedInternal(CanExecutePropertyChangedEventArgs);
            if ((properties & eCommandProperty.State) == eCommandProperty.State)
                OnPropertyChangedInternal(StatePropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastExecuting) == eCommandProperty.LastExecuting)
                OnPropertyChangedInternal(LastExecutingPropertyChangedEventArgs);
            if ((properties & eCommandProperty.LastExecuted) == eCommandProperty.LastExecuted)
                OnPropertyChangedInternal(LastExecutedPropertyChangedEventArgs);
        }
    }
    private void OnPropertyChangedInternal(PropertyChangedEventArgs e) => _propertyChanged.Invoke(this, e);

    [DebuggerStepThrough]
    protected void EnterLock() => _lock.EnterLock();
    /// <summary>
    /// Snapshots and clears the flags while still holding the lock, then raises events after
    /// releasing it, so handlers that read the lock-taking properties do not run inside the lock.
    /// </summary>
    [DebuggerStepThrough]
    protected void ExitLock()
    {
        var changedProperties = _changedProperties;

        _changedProperties = eCommandProperty.None;

        _lock.ExitLock();

        OnPropertyChanged(changedProperties);
    }

    /// <summary>
    /// Builds a signal that invokes CanExecuteChanged handlers, chained through CoalesceSignals;
    /// the result is null when there is no selector.
    /// </summary>
    private ICoreDispatcherSignal? GetCanExecuteChangeDispatcherSignal()
    {
        return _dispatcherSignalFactoryActionSelector?
            .TypeSafe(OnCanExecuteChangedInternal)
            .CoalesceSignals()
            .Create();
    }
    /// <summary>
    /// Builds a signal that forwards each event argument to PropertyChanged handlers, chained
    /// through CoalesceUniqueSignals; the result is null when there is no selector.
    /// </summary>
    private ICoreDispatcherSignal<PropertyChangedEventArgs>? GetPropertyChangedDispatcherSignal()
    {
        return _dispatcherSignalFactoryActionSelector?
            .TypeSafe<PropertyChangedEventArgs>(OnPropertyChangedInternal)
            .CoalesceUniqueSignals()
            .Create();
    }

    /// <summary>
    /// Reads the raw cached flag, unlike the CanExecute getter, which may start a validation;
    /// callers hold the lock.
    /// </summary>
    protected bool GetCanExecute() => _canExecute;

    /// <summary>
    /// Clears the cached result, resets the wait handle through IsValid and sets IsDirty back to
    /// UseDefault, then starts a validation outside the lock.
    /// </summary>
    public void Invalidate()
    {
        EnterLock();
        try
        {
            IsValid = false;
            CanExecute = false;
            IsDirty = eCoreTriState.UseDefault;
        }
        finally
        {
            ExitLock();
        }

        BeginValidate();
    }

    /// <summary>
    /// Starts a validation only from the UseDefault state, marking IsDirty True and clearing
    /// IsValid first so the wait handle is reset before the run begins.
    /// </summary>
    private void CheckPendingValidation()
    {
        bool hasChange;

        EnterLock();
        try
        {
            switch (IsDirty)
            {
                case eCoreTriState.False:
                case eCoreTriState.True:
                    hasChange = false;

                    break;
                default:
                    IsDirty = eCoreTriState.True;
                    IsValid = false;

                    hasChange = true;

                    break;
            }
        }
        finally
        {
            ExitLock();
        }

        if (hasChange)
            BeginValidate();
    }
    /// <summary>
    /// The overloads differ only in how they wait; each returns once IsValid is true, which is
    /// immediate when the cache is already current, and the bool overloads pass on the wait
    /// handle's result.
    /// </summary>
    public void AwaitValidation()
    {
        CheckPendingValidation();

        _pendingValidationWaitHandle.Wait();
    }
    public void AwaitValidation(CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        _pendingValidationWaitHandle.Wait(cancellationToken);
    }
    public bool AwaitValidation(TimeSpan timeout)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.Wait(timeout);
    }
    public bool AwaitValidation(TimeSpan timeout, CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.Wait(timeout, cancellationToken);
    }
    public bool AwaitValidation(int timeoutInMilliseconds)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.Wait(timeoutInMilliseconds);
    }
    public bool AwaitValidation(int timeoutInMilliseconds, CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.Wait(timeoutInMilliseconds, cancellationToken);
    }
    public Task AwaitValidationAsync()
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync();
    }
    public Task AwaitValidationAsync(CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync(cancellationToken);
    }
    public Task<bool> AwaitValidationAsync(TimeSpan timeout)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync(timeout);
    }
    public Task<bool> AwaitValidationAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync(timeout, cancellationToken);
    }
    public Task<bool> AwaitValidationAsync(int timeoutInMilliseconds)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync(timeoutInMilliseconds);
    }
    public Task<bool> AwaitValidationAsync(int timeoutInMilliseconds, CancellationToken cancellationToken)
    {
        CheckPendingValidation();

        return _pendingValidationWaitHandle.WaitAsync(timeoutInMilliseconds, cancellationToken);
    }

    /// <summary>
    /// The ICommand parameter is ignored; the command uses its own validated parameter.
    /// </summary>
    bool ICommand.CanExecute(object? parameter) => CanExecute;

    /// <summary>
    /// These overloads likewise ignore the passed parameter.
    /// </summary>
    public void Execute(object? parameter) => Execute();
    public Task ExecuteAsync(object? parameter) => ExecuteAsync();
}
