/*
 * Base for commands that keep no stored executability and evaluate it on each query. It owns a
 * CanExecuteChanged event created from a factory, with handlers held weakly or strongly. When a
 * dispatcher selector is supplied, raising the event goes through a lazily created dispatcher
 * signal; otherwise handlers run inline. The generic subclass converts untyped parameters to
 * TParameter and forwards them to abstract typed methods.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

abstract class CoreStatelessCommand : ICoreStatelessCommand
{
    #region Fields

    /// <summary>
    /// Created by the factory with the weak option taken from the constructor; every add, remove
    /// and raise goes through it.
    /// </summary>
    private readonly ICoreEvent _canExecuteChanged;
    private readonly ICoreDispatcherSignalFactoryActionSelector? _dispatcherSignalFactoryActionSelector;
    private readonly string _name;

    /// <summary>
    /// Lazy, so the signal is built on the first raise rather than in the constructor; the value is
    /// null when no selector was given.
    /// </summary>
    private readonly Lazy<ICoreDispatcherSignal?> _canExecuteChangedDispatcherSignal;

    #endregion

    #region Events

    /// <summary>
    /// Gets raised when the executability of the command has changed.
    /// </summary>
    public event EventHandler? CanExecuteChanged
    {
        // Null handlers are rejected with ArgumentNullException on both add and remove.
        add
            => _canExecuteChanged.AddHandler(value ?? throw new ArgumentNullException(nameof(value)));
        remove
            => _canExecuteChanged.RemoveHandler(value ?? throw new ArgumentNullException(nameof(value)));
    }

    #endregion

    #region Moethods

    /// <summary>
    /// Only eventFactory is checked; the selector and the name may be null.
    /// </summary>
    protected CoreStatelessCommand(ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector? dispatcherSignalFactoryActionSelector, string name)
    {
        if (eventFactory is null)
        {
            throw new ArgumentNullException(nameof(eventFactory));
        }

        CoreEventOptions options = CoreEventOptions.Default
            .Weak(useWeakEvents);

        _canExecuteChanged = eventFactory.CreateEvent(options);
        _dispatcherSignalFactoryActionSelector = dispatcherSignalFactoryActionSelector;
        _name = name;

        _canExecuteChangedDispatcherSignal = new Lazy<ICoreDispatcherSignal?>(GetCanExecuteChangeDispatcherSignal);
    }


    public override string ToString()
    {
        // A blank or null name falls back to object.ToString, which yields the runtime type name.
        return string.IsNullOrWhiteSpace(_name) ? base.ToString()! : _name;
    }

    /// <summary>
    /// With a signal, the raise is handed to it; without one, handlers run synchronously on the
    /// calling thread.
    /// </summary>
    protected void OnCanExecuteChanged()
    {
        var dispatcherSignal = _canExecuteChangedDispatcherSignal.Value;

        if (dispatcherSignal is not null)
        {
            dispatcherSignal.Invoke();
            return;
        }

        OnCanExecuteChangedInternal();
    }

    private void OnCanExecuteChangedInternal()
    {
        _canExecuteChanged.Invoke(this, EventArgs.Empty);
    }

    private ICoreDispatcherSignal? GetCanExecuteChangeDispatcherSignal()
    {
        // The null-conditional call leaves the Lazy holding null when there is no selector, so
        // every later raise takes the direct path. Otherwise the signal wraps
        // OnCanExecuteChangedInternal with CoalesceSignals applied.
        return _dispatcherSignalFactoryActionSelector
            ?.TypeSafe(OnCanExecuteChangedInternal)
            .CoalesceSignals()
            .Create();
    }

    /// <summary>
    /// Triggers the CanExecuteChanged event.
    /// </summary>
    public void Invalidate()
    {
        OnCanExecuteChanged();
    }

    /// <summary>
    /// Executes the command without parameter.
    /// </summary>
    public void Execute()
    {
        // Null reaches the typed overload; in the generic subclass it fails the TParameter pattern
        // match and becomes default.
        Execute(null!);
    }

    /// <summary>
    /// Executes the command without parameter.
    /// </summary>
    public Task ExecuteAsync()
    {
        return ExecuteAsync(null!);
    }

    #endregion

    #region Methods (abstract)

    public abstract bool CanExecute(object parameter);

    public abstract Task<bool> CanExecuteAsync(object parameter);

    public abstract void Execute(object parameter);

    public abstract Task ExecuteAsync(object parameter);

    #endregion
}

/// <summary>
/// Keeps both delegates as given; CanExecuteCallback may be null and the subclasses treat that as
/// executable.
/// </summary>
abstract class CoreStatelessCommand<TExecute, TCanExecute, TParameter>(ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector? dispatcherSignalFactoryActionSelector, string name, TExecute execute, TCanExecute canExecute) : CoreStatelessCommand(eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name) where TExecute : Delegate where TCanExecute : Delegate
{
    protected TExecute ExecuteCallback { get; } = execute;

    protected TCanExecute CanExecuteCallback { get; } = canExecute;

    #region CanExecute

    /// <summary>
    /// Indicates whether the command can be executed.
    /// </summary>
    public sealed override bool CanExecute(object parameter)
    {
        // A null or wrongly typed argument becomes default instead of throwing. For example, with
        // int as TParameter, both "5" and null become 0.
        TParameter? typedParameter = parameter is TParameter value ? value : default;

        return CanExecuteInternal(typedParameter);
    }

    /// <summary>
    /// Indicates whether the command can be executed.
    /// </summary>
    public sealed override Task<bool> CanExecuteAsync(object parameter)
    {
        TParameter? typedParameter = parameter is TParameter value ? value : default;

        return CanExecuteAsyncInternal(typedParameter);
    }

    protected abstract bool CanExecuteInternal(TParameter parameter);

    protected abstract Task<bool> CanExecuteAsyncInternal(TParameter parameter);

    #endregion

    #region Execute

    /// <summary>
    /// Executes the command.
    /// </summary>
    public sealed override void Execute(object parameter)
    {
        // The same lenient conversion applies to execution, so a mismatched argument runs the
        // delegate with default.
        TParameter? typedParameter = parameter is TParameter value ? value : default;

        ExecuteInternal(typedParameter);
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    public sealed override Task ExecuteAsync(object parameter)
    {
        TParameter? typedParameter = parameter is TParameter value ? value : default;

        return ExecuteAsyncInternal(typedParameter);
    }

    protected abstract void ExecuteInternal(TParameter parameter);

    protected abstract Task ExecuteAsyncInternal(TParameter parameter);

    #endregion
}
