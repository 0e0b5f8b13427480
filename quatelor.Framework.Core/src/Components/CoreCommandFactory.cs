/*
 * Turns a fixed set of overloaded, flag-style factory calls into runs of a fluent relay-command
 * builder. The constructor hands the adapter to the initiator and keeps only the resulting
 * RelayCommand selector. Every CreateRelayCommand overload then walks the same chain from that
 * selector: an optional parameter step (WithParameter or WithParameterAsync), Execute or
 * ExecuteAsync, an optional CanExecute or CanExecuteAsync step, WithOptions with a
 * CoreCommandOptions built from the loose flags, and finally Create. Overloads with no type
 * parameter, or with a getParameter callback, yield stateful commands. Generic overloads without
 * getParameter yield stateless ones and always pass false for validation.
 */
using System;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Factory class to create relay commands.
/// </summary>
public sealed class CoreCommandFactory : ICoreCommandFactory, ICoreCommandFactoryCommandTypeSelector
{
	/// <summary>
	/// Provides access to the available commands.
	/// </summary>
	public ICoreCommandFactoryRelayParameterSelector RelayCommand { get; }

	/// <summary>
	/// Initializes a new instance of type CoreCommandFactory.
	/// </summary>
	/// <param name="adapter">Reference to the <see cref="ICoreCommandFactoryAdapter"/>.</param>
	/// <param name="initiator">Reference to the <see cref="ICoreCommandFactoryInitiator"/>.</param>
	public CoreCommandFactory(ICoreCommandFactoryAdapter adapter, ICoreCommandFactoryInitiator initiator)
	{
		// Both arguments are checked before either is used, so a null adapter is reported ahead of
		// a null initiator when both are missing.
		if (adapter == null)
		{
			// Failing here leaves RelayCommand unset, and no half-built factory escapes the
			// constructor.
			throw new ArgumentNullException(nameof(adapter));
		}
		// The initiator is checked separately so the exception names the argument that is actually
		// null.
		if (initiator == null)
		{
			// Without this check, the WithAdapter call below would fail with a less specific null
			// dereference.
			throw new ArgumentNullException(nameof(initiator));
		}
		// The initiator binds the adapter and returns a type selector. Only its RelayCommand entry
		// point is kept, so every overload below builds through that adapter-bound chain.
		ICoreCommandFactoryCommandTypeSelector coreCommandFactoryCommandTypeSelector = initiator.WithAdapter(adapter);
		// The property is read-only after construction. Every later CreateRelayCommand call
		// therefore starts from this same selector instance.
		RelayCommand = coreCommandFactoryCommandTypeSelector.RelayCommand;
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecute, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This is the simplest path: parameterless Execute straight into options, with no
		// can-execute step. The five flags are packed into one CoreCommandOptions value in a fixed
		// order: weak events, dispatcher mode, custom dispatcher, validate, name.
		return RelayCommand.Execute(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecute, procCommandCanExecute1, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, procCommandCanExecute1 canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// The Execute step is held in a local so the can-execute step can be applied or skipped
		// depending on the argument.
		ICoreCommandFactoryRelayCanExecuteMethodSelector coreCommandFactoryRelayCanExecuteMethodSelector = RelayCommand.Execute(execute);
		// If canExecute is null, the Execute selector itself continues to WithOptions. A null
		// callback therefore means the CanExecute step is skipped rather than passed null. For
		// example, passing canExecute = null with name = "Save" builds Execute, then options with
		// name "Save", then Create.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(canExecute) : coreCommandFactoryRelayCanExecuteMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecute, procCommandCanExecute2, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, procCommandCanExecute2 canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This follows the same shape as the single-argument can-execute overload, but takes the
		// second can-execute delegate form.
		ICoreCommandFactoryRelayCanExecuteMethodSelector coreCommandFactoryRelayCanExecuteMethodSelector = RelayCommand.Execute(execute);
		// The null check picks between the CanExecute overload for this delegate type and the bare
		// Execute selector. Both branches then receive identical options built from the flags.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(canExecute) : coreCommandFactoryRelayCanExecuteMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecute{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null)
	{
		// WithParameter<TParameter>() without a callback fixes only the parameter type. This
		// generic path yields a stateless command. There is no validate argument here, so false is
		// passed in the validate position of CoreCommandOptions.Create.
		return RelayCommand.WithParameter<TParameter>().Execute(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, false, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecute{TParameter}, procCommandCanExecute1{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null)
	{
		// Typed by TParameter and ICoreStatelessCommand, the local lets the optional CanExecute
		// step keep the stateless result type through to Create.
		ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatelessCommand> coreCommandFactoryRelayCanExecuteMethodSelector = RelayCommand.WithParameter<TParameter>().Execute(execute);
		// A null canExecute skips the CanExecute step. Validation is always passed as false,
		// matching the other stateless overloads.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(canExecute) : coreCommandFactoryRelayCanExecuteMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, false, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecute{TParameter}, procCommandParameterOverride{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandParameterOverride<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// Supplying getParameter to WithParameter gives the builder a source for the parameter
		// value. This changes the result to a stateful command, which also accepts the validate
		// flag.
		return RelayCommand.WithParameter(getParameter).Execute(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecute{TParameter}, procCommandCanExecute1{TParameter}, procCommandParameterOverride{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute, procCommandParameterOverride<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// The getParameter callback is applied before Execute, so the parameter source is fixed
		// before the execute and can-execute delegates are attached.
		ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand> coreCommandFactoryRelayCanExecuteMethodSelector = RelayCommand.WithParameter(getParameter).Execute(execute);
		// Either branch feeds WithOptions the same CoreCommandOptions, including the caller's
		// validate flag, because this chain ends in a stateful command.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(canExecute) : coreCommandFactoryRelayCanExecuteMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecute{TParameter}, procCommandCanExecute2{TParameter}, procCommandParameterOverride{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute2<TParameter> canExecute, procCommandParameterOverride<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This uses the same order as the previous overload: parameter source first, then Execute,
		// then the optional can-execute step for the second delegate form.
		ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand> coreCommandFactoryRelayCanExecuteMethodSelector = RelayCommand.WithParameter(getParameter).Execute(execute);
		// If canExecute is null, this produces the same command as the getParameter overload
		// without a can-execute argument.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(canExecute) : coreCommandFactoryRelayCanExecuteMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecuteAsync, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This is the asynchronous counterpart of the first overload: ExecuteAsync replaces
		// Execute, and the rest of the chain and options are unchanged.
		return RelayCommand.ExecuteAsync(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecuteAsync, procCommandCanExecute1Async, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, procCommandCanExecute1Async canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// The async execute step returns an async can-execute selector, so only async can-execute
		// delegates can follow it.
		ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector coreCommandFactoryRelayCanExecuteAsyncMethodSelector = RelayCommand.ExecuteAsync(execute);
		// CanExecuteAsync is applied only for a non-null callback. Otherwise the ExecuteAsync
		// selector goes straight to WithOptions.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(canExecute) : coreCommandFactoryRelayCanExecuteAsyncMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand(procCommandExecuteAsync, procCommandCanExecute2Async, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, procCommandCanExecute2Async canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This follows the same flow as the async one-form overload, but takes the second async
		// can-execute delegate form.
		ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector coreCommandFactoryRelayCanExecuteAsyncMethodSelector = RelayCommand.ExecuteAsync(execute);
		// The options are built identically in both branches, so the null choice affects only
		// whether the async can-execute step is present.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(canExecute) : coreCommandFactoryRelayCanExecuteAsyncMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecuteAsync{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null)
	{
		// This is the async, type-only parameter path. Like its synchronous counterpart, it yields
		// a stateless command and passes false for validation.
		return RelayCommand.WithParameter<TParameter>().ExecuteAsync(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, false, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecuteAsync{TParameter}, procCommandCanExecute1Async{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter> canExecute, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null)
	{
		// The local keeps the stateless result type so the conditional on the next line can
		// continue the chain in either branch.
		ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand> coreCommandFactoryRelayCanExecuteAsyncMethodSelector = RelayCommand.WithParameter<TParameter>().ExecuteAsync(execute);
		// A null canExecute skips CanExecuteAsync. The validate slot is fixed at false because
		// this overload has no such argument.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(canExecute) : coreCommandFactoryRelayCanExecuteAsyncMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, false, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecuteAsync{TParameter}, procCommandParameterOverrideAsync{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// WithParameterAsync takes the async parameter source, which is paired with ExecuteAsync.
		// The result is stateful and honours the validate flag.
		return RelayCommand.WithParameterAsync(getParameter).ExecuteAsync(execute).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecuteAsync{TParameter}, procCommandCanExecute1Async{TParameter}, procCommandParameterOverrideAsync{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter> canExecute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// The async parameter source is attached first, then the async execute delegate, leaving
		// only the optional can-execute step.
		ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand> coreCommandFactoryRelayCanExecuteAsyncMethodSelector = RelayCommand.WithParameterAsync(getParameter).ExecuteAsync(execute);
		// With both callbacks supplied, the chain runs WithParameterAsync, ExecuteAsync,
		// CanExecuteAsync, WithOptions and Create. A null canExecute drops only the
		// CanExecuteAsync step.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(canExecute) : coreCommandFactoryRelayCanExecuteAsyncMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}

	/// <inheritdoc cref="ICoreCommandFactory.CreateRelayCommand{TParameter}(procCommandExecuteAsync{TParameter}, procCommandCanExecute2Async{TParameter}, procCommandParameterOverrideAsync{TParameter}, NCObject, bool, eCoreTriState, ICoreEnqueueOne{ICoreTask}, bool, string)"/>
	[Obsolete("Will be removed in a future release.")]
	public ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute2Async<TParameter> canExecute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject owner = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.False, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null)
	{
		// This mirrors the overload above, but accepts the second async can-execute delegate form.
		ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand> coreCommandFactoryRelayCanExecuteAsyncMethodSelector = RelayCommand.WithParameterAsync(getParameter).ExecuteAsync(execute);
		// Identical options reach WithOptions in both branches, so the created stateful command
		// differs only in whether the async can-execute step was applied.
		return ((canExecute != null) ? coreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(canExecute) : coreCommandFactoryRelayCanExecuteAsyncMethodSelector).WithOptions(CoreCommandOptions.Create(useWeakEvents, useDispatcher, customDispatcher, validate, name)).Create();
	}
}
