/*
 * Stateless command built from synchronous delegates. The task-returning members run the delegates
 * inline and wrap their results in completed tasks.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

sealed class CoreStatelessSyncCommand<TParameter>(ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute) : CoreStatelessCommand<procCommandExecute<TParameter>, procCommandCanExecute1<TParameter>, TParameter>(eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name, execute, canExecute)
{
    protected override bool CanExecuteInternal(TParameter parameter)
    {
        // No callback means executable; otherwise the callback decides on each call.
        return CanExecuteCallback is not procCommandCanExecute1<TParameter> canExecuteCallback || canExecuteCallback(parameter);
    }

    protected override Task<bool> CanExecuteAsyncInternal(TParameter parameter)
    {
        // The callback runs inline, and its exception is thrown from this call rather than placed
        // in the task.
        return CanExecuteCallback is procCommandCanExecute1<TParameter> canExecuteCallback ? Task.FromResult(canExecuteCallback(parameter)) : Task.FromResult((true));
    }

    protected override void ExecuteInternal(TParameter parameter)
    {
        ExecuteCallback(parameter);

        // A can-execute delegate may give a different answer after execution, so listeners are
        // notified. This is skipped if the execute delegate throws.
        if (CanExecuteCallback is not null)
        {
            OnCanExecuteChanged();
        }
    }

    protected override Task ExecuteAsyncInternal(TParameter parameter)
    {
        // The work is finished before the completed task is returned; exceptions are thrown
        // directly instead of faulting a task.
        ExecuteCallback(parameter);

        if (CanExecuteCallback is not null)
        {
            OnCanExecuteChanged();
        }

        return Task.CompletedTask;
    }
}
