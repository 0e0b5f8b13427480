/*
 * Stateless command built from asynchronous delegates, evaluated on every query. The synchronous
 * members block on the returned tasks, and every execution path raises CanExecuteChanged
 * afterwards when a can-execute delegate exists.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

sealed class CoreStatelessAsyncCommand<TParameter>(ICoreEventFactory eventFactory, bool useWeakEvents, ICoreDispatcherSignalFactoryActionSelector dispatcherSignalFactoryActionSelector, string name, procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter> canExecute) : CoreStatelessCommand<procCommandExecuteAsync<TParameter>, procCommandCanExecute1Async<TParameter>, TParameter>(eventFactory, useWeakEvents, dispatcherSignalFactoryActionSelector, name, execute, canExecute)
{
    protected override bool CanExecuteInternal(TParameter parameter)
    {
        // A missing callback means executable. Blocking through Result wraps a callback failure in
        // an AggregateException.
        return CanExecuteCallback is not procCommandCanExecute1Async<TParameter> canExecuteCallback || canExecuteCallback(parameter, CancellationToken.None).Result;
    }

    protected override Task<bool> CanExecuteAsyncInternal(TParameter parameter)
    {
        return CanExecuteCallback is not procCommandCanExecute1Async<TParameter> canExecuteCallback ? Task.FromResult(true) : canExecuteCallback(parameter, CancellationToken.None);
    }

    protected override void ExecuteInternal(TParameter parameter)
    {
        // GetAwaiter().GetResult() blocks the caller and rethrows the delegate's exception without
        // wrapping it.
        ExecuteCallback(parameter).GetAwaiter().GetResult();

        if (CanExecuteCallback is not null)
        {
            OnCanExecuteChanged();
        }
    }

    protected override async Task ExecuteAsyncInternal(TParameter parameter)
    {
        // With ConfigureAwait(false), the change notification below may run on a thread-pool
        // thread unless a dispatcher signal routes it elsewhere.
        await ExecuteCallback(parameter)
            .ConfigureAwait(false);

        if (CanExecuteCallback is not null)
        {
            OnCanExecuteChanged();
        }
    }
}
