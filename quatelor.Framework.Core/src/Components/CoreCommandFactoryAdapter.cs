/*
 * Turns loosely typed delegates into concrete command objects. The public CreateRelayCommand
 * overloads pattern-match the execute delegate (sync or async), the optional canExecute delegate
 * and, in one overload, a parameter-override delegate against known delegate types, then hand them
 * to a matching private CreateRelayCommandInternal overload. Each builder deconstructs
 * CoreCommandOptions, resolves a dispatcher signal selector through
 * CreateDispatcherSignalFactoryActionSelector, and constructs a stateful or stateless command from
 * the injected services. Stateful commands are validated when the options ask for it. Any
 * combination of delegate types not listed raises CoreTypeNotSupportedException.
 */
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreCommandFactoryAdapter : ICoreCommandFactoryAdapter
{
    /// <summary>
    /// Handed only to the async stateful commands; sync and stateless commands never receive it.
    /// </summary>
    private readonly ICoreOwnerTokenFactory _tokenFactory;
    /// <summary>
    /// The time provider and the lock factory go only to stateful commands, sync and async;
    /// stateless commands are built without them.
    /// </summary>
    private readonly ICoreSystemTimeProvider _systemTimeProvider;
    private readonly ICoreLockFactory _lockFactory;
    /// <summary>
    /// The only service every command built here receives.
    /// </summary>
    private readonly ICoreEventFactory _eventFactory;
    /// <summary>
    /// Consulted only when a custom dispatcher is supplied that is not itself an ICoreDispatcher,
    /// to wrap it in a signal.
    /// </summary>
    private readonly ICoreDispatcherSignalFactory _dispatcherSignalFactory;
    /// <summary>
    /// Default dispatcher, used whenever no usable custom dispatcher applies.
    /// </summary>
    private readonly ICoreDispatcher _dispatcher;

    public CoreCommandFactoryAdapter(ICoreOwnerTokenFactory tokenFactory,
                                     ICoreSystemTimeProvider systemTimeProvider,
                                     ICoreLockFactory lockFactory,
                                     ICoreEventFactory eventFactory,
                                     ICoreDispatcherSignalFactory dispatcherSignalFactory,
                                     ICoreDispatcher dispatcher)
    {
        // Checking every dependency here makes a bad setup fail at construction instead of at the
        // first command creation.
        ArgumentNullException.ThrowIfNull(tokenFactory);
        ArgumentNullException.ThrowIfNull(systemTimeProvider);
        ArgumentNullException.ThrowIfNull(lockFactory);
        ArgumentNullException.ThrowIfNull(eventFactory);
        ArgumentNullException.ThrowIfNull(dispatcherSignalFactory);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _tokenFactory = tokenFactory;
        _systemTimeProvider = systemTimeProvider;
        _lockFactory = lockFactory;
        _eventFactory = eventFactory;
        _dispatcherSignalFactory = dispatcherSignalFactory;
        _dispatcher = dispatcher;
    }

    /// <summary>
    /// Builds a parameterless stateful command. Sync execute pairs only with sync canExecute types,
    /// and async only with async. For example, procCommandExecute with procCommandCanExecute1Async
    /// reaches the default branch and throws with the canExecute type. The two canExecute shapes go
    /// into separate slots, so at most one of canExecute1 and canExecute2 is non-null.
    /// </summary>
    public ICoreStatefulCommand CreateRelayCommand(Delegate execute, Delegate? canExecute, CoreCommandOptions options)
    {
        ArgumentNullException.ThrowIfNull(execute);

        switch (execute)
        {
            case procCommandExecute _pCEx:
                switch (canExecute)
                {
                    case procCommandCanExecute1 _pCCE1:
                        return CreateRelayCommandInternal(_pCEx, _pCCE1, null, options);
                    case procCommandCanExecute2 _pCCE2:
                        return CreateRelayCommandInternal(_pCEx, null, _pCCE2, options);
                    case null:
                        return CreateRelayCommandInternal(_pCEx, null, null, options);
                    default:
                        // The null case is matched above, so canExecute is non-null here and
                        // GetType cannot throw.
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            case procCommandExecuteAsync _pCExA:
                switch (canExecute)
                {
                    case procCommandCanExecute1Async _pCCE1A:
                        return CreateRelayCommandInternal(_pCExA, _pCCE1A, null, options);
                    case procCommandCanExecute2Async _pCCE2A:
                        return CreateRelayCommandInternal(_pCExA, null, _pCCE2A, options);
                    case null:
                        return CreateRelayCommandInternal(_pCExA, null, null, options);
                    default:
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            default:
                throw new CoreTypeNotSupportedException(execute.GetType());
        }
    }

    /// <summary>
    /// Builds a stateless command taking a TParameter. Only the single canExecute1 shape is
    /// accepted, so a procCommandCanExecute2&lt;TParameter&gt; throws. TParameter must match
    /// exactly: a delegate built for another parameter type fails the pattern and throws with
    /// execute's type.
    /// </summary>
    public ICoreStatelessCommand CreateRelayCommand<TParameter>(Delegate execute, Delegate? canExecute, CoreCommandOptions options)
    {
        ArgumentNullException.ThrowIfNull(execute);

        switch (execute)
        {
            case procCommandExecute<TParameter> _pCEx:
                switch (canExecute)
                {
                    case procCommandCanExecute1<TParameter> _pCCE1:
                        return CreateRelayCommandInternal(_pCEx, _pCCE1, options);
                    case null:
                        return CreateRelayCommandInternal(_pCEx, null, options);
                    default:
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            case procCommandExecuteAsync<TParameter> _pCExA:
                switch (canExecute)
                {
                    case procCommandCanExecute1Async<TParameter> _pCCE1A:
                        return CreateRelayCommandInternal(_pCExA, _pCCE1A, options);
                    case null:
                        return CreateRelayCommandInternal(_pCExA, null, options);
                    default:
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            default:
                throw new CoreTypeNotSupportedException(execute.GetType());
        }
    }

    /// <summary>
    /// Builds a stateful command whose parameter comes from getParameter, which must share
    /// execute's sync or async flavor.
    /// </summary>
    public ICoreStatefulCommand CreateRelayCommand<TParameter>(Delegate execute, Delegate? canExecute, Delegate getParameter, CoreCommandOptions options)
    {
        ArgumentNullException.ThrowIfNull(execute);
        ArgumentNullException.ThrowIfNull(getParameter);

        switch (execute)
        {
            // The when guard couples getParameter to the execute case. A sync execute with an
            // async override fails this guard and the async case as well, so it lands in the
            // default branch, which reports execute's type, not getParameter's.
            case procCommandExecute<TParameter> _pCEx when getParameter is procCommandParameterOverride<TParameter> _pCPO:
                switch (canExecute)
                {
                    case procCommandCanExecute1<TParameter> _pCCE1:
                        return CreateRelayCommandInternal(_pCEx, _pCCE1, null, _pCPO, options);
                    case procCommandCanExecute2<TParameter> _pCCE2:
                        return CreateRelayCommandInternal(_pCEx, null, _pCCE2, _pCPO, options);
                    case null:
                        return CreateRelayCommandInternal(_pCEx, null, null, _pCPO, options);
                    default:
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            case procCommandExecuteAsync<TParameter> _pCExA when getParameter is procCommandParameterOverrideAsync<TParameter> _pCPOA:
                switch (canExecute)
                {
                    case procCommandCanExecute1Async<TParameter> _pCCE1A:
                        return CreateRelayCommandInternal(_pCExA, _pCCE1A, null, _pCPOA, options);
                    case procCommandCanExecute2Async<TParameter> _pCCE2A:
                        return CreateRelayCommandInternal(_pCExA, null, _pCCE2A, _pCPOA, options);
                    case null:
                        return CreateRelayCommandInternal(_pCExA, null, null, _pCPOA, options);
                    default:
                        throw new CoreTypeNotSupportedException(canExecute.GetType());
                }
            default:
                throw new CoreTypeNotSupportedException(execute.GetType());
        }
    }

    /// <summary>
    /// Returns null when useDispatcher is False, meaning the command gets no dispatcher signal.
    /// True always uses the default dispatcher and ignores customDispatcher. Any other state defers
    /// to customDispatcher: null falls back to the default, an ICoreDispatcher supplies its own
    /// signal, and any other queue is wrapped by the signal factory. Example: True with a custom
    /// queue still yields _dispatcher.CreateSignal().
    /// </summary>
    private ICoreDispatcherSignalFactoryActionSelector? CreateDispatcherSignalFactoryActionSelector(eCoreTriState useDispatcher, ICoreEnqueueOne<ICoreTask>? customDispatcher)
    {
        switch (useDispatcher)
        {
            case eCoreTriState.False:
                return null;
            case eCoreTriState.True:
                return _dispatcher.CreateSignal();
            default:
                switch (customDispatcher)
                {
                    case null:
                        return _dispatcher.CreateSignal();
                    // An ICoreDispatcher creates its own signal instead of going through the
                    // generic wrapping below.
                    case ICoreDispatcher _d:
                        return _d.CreateSignal();
                    default:
                        return _dispatcherSignalFactory.CreateDispatcherSignal.On(customDispatcher);
                }
        }
    }

    private ICoreStatefulCommand CreateRelayCommandInternal(procCommandExecute execute, procCommandCanExecute1? canExecute1, procCommandCanExecute2? canExecute2, CoreCommandOptions options)
    {
        // Positional deconstruction, so the order of these names must follow CoreCommandOptions'
        // deconstruction order.
        var (raiseOnMainThread, useDispatcher, customDispatcher, ensureValid, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        // Exactly one of canExecute1 and canExecute2 may be set, or neither, as the public
        // dispatch guarantees.
        var command = new CoreStatefulSyncCommand(_systemTimeProvider,
                                                  _lockFactory, _eventFactory,
                                                  raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                  execute, canExecute1, canExecute2);

        // Validation runs on the fully built command before it is returned, so an invalid command
        // never reaches the caller when ensureValid is set.
        if (ensureValid)
        {
            command.Validate();
        }

        return command;
    }

    /// <summary>
    /// Generic sync stateful counterpart. getParameter is non-null on every path from the public
    /// overload, because that overload rejects null up front.
    /// </summary>
    private ICoreStatefulCommand CreateRelayCommandInternal<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter>? canExecute1, procCommandCanExecute2<TParameter>? canExecute2, procCommandParameterOverride<TParameter>? getParameter, CoreCommandOptions options)
    {
        var (raiseOnMainThread, useDispatcher, customDispatcher, ensureValid, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        var command = new CoreStatefulSyncCommand<TParameter>(_systemTimeProvider,
                                                              _lockFactory, _eventFactory,
                                                              raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                              execute, canExecute1, canExecute2, getParameter);

        if (ensureValid)
        {
            command.Validate();
        }

        return command;
    }

    /// <summary>
    /// Async stateful builder. It differs from the sync one only by also passing _tokenFactory.
    /// </summary>
    private ICoreStatefulCommand CreateRelayCommandInternal(procCommandExecuteAsync execute, procCommandCanExecute1Async? canExecute1, procCommandCanExecute2Async? canExecute2, CoreCommandOptions options)
    {
        var (raiseOnMainThread, useDispatcher, customDispatcher, ensureValid, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        var command = new CoreStatefulAsyncCommand(_tokenFactory,
                                                   _systemTimeProvider,
                                                   _lockFactory, _eventFactory,
                                                   raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                   execute, canExecute1, canExecute2);

        if (ensureValid)
        {
            command.Validate();
        }

        return command;
    }

    /// <summary>
    /// Async generic stateful builder, fed only by the overload whose guard requires a
    /// procCommandParameterOverrideAsync&lt;TParameter&gt;.
    /// </summary>
    private ICoreStatefulCommand CreateRelayCommandInternal<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter>? canExecute1, procCommandCanExecute2Async<TParameter>? canExecute2, procCommandParameterOverrideAsync<TParameter>? getParameter, CoreCommandOptions options)
    {
        var (raiseOnMainThread, useDispatcher, customDispatcher, ensureValid, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        var command = new CoreStatefulAsyncCommand<TParameter>(_tokenFactory,
                                                               _systemTimeProvider,
                                                               _lockFactory, _eventFactory,
                                                               raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                               execute, canExecute1, canExecute2, getParameter);

        if (ensureValid)
        {
            command.Validate();
        }

        return command;
    }

    private ICoreStatelessCommand CreateRelayCommandInternal<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter>? canExecute, CoreCommandOptions options)
    {
        // ensureValid is discarded, so stateless commands are never validated here whatever the
        // options say.
        var (raiseOnMainThread, useDispatcher, customDispatcher, _, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        return new CoreStatelessSyncCommand<TParameter>(_eventFactory,
                                                        raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                        execute, canExecute);
    }

    /// <summary>
    /// Async stateless builder, mirroring the sync one. It receives only the event factory, the
    /// options and the two delegates, with canExecute possibly null.
    /// </summary>
    private ICoreStatelessCommand CreateRelayCommandInternal<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter>? canExecute, CoreCommandOptions options)
    {
        var (raiseOnMainThread, useDispatcher, customDispatcher, _, name) = options;
        var dispatcherSignalFactoryActionSelector = CreateDispatcherSignalFactoryActionSelector(useDispatcher, customDispatcher);

        return new CoreStatelessAsyncCommand<TParameter>(_eventFactory,
                                                         raiseOnMainThread, dispatcherSignalFactoryActionSelector, name,
                                                         execute, canExecute);
    }
}
