/*
 * Declares a relay-command factory, in addition to what it inherits from
 * ICoreCommandFactoryCommandTypeSelector. Each overload wraps an execute delegate into a command,
 * optionally with a can-execute delegate and a parameter-supplying delegate. The return type
 * follows parameter handling: non-generic overloads, and TParameter overloads with getParameter,
 * return ICoreStatefulCommand and accept validate. TParameter overloads without getParameter
 * return ICoreStatelessCommand and have no validate parameter. Every overload is marked Obsolete,
 * so each call compiles with a warning, and a separate adapter interface covers the same three
 * shapes with untyped delegates.
 */
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreCommandFactory : ICoreCommandFactoryCommandTypeSelector
    {
        /// <summary>
        /// The defaults shared across these overloads are useWeakEvents true, useDispatcher
        /// eCoreTriState.UseDefault, customDispatcher null, validate false and name null.
        /// canExecute comes as procCommandCanExecute1 or procCommandCanExecute2, and the delegate
        /// type passed selects the overload.
        /// </summary>
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, NCObject p1 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, procCommandCanExecute1 canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecute execute, procCommandCanExecute2 canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);

        /// <summary>
        /// Without getParameter these TParameter overloads return ICoreStatelessCommand and drop
        /// validate; passing a procCommandParameterOverride&lt;TParameter&gt; instead selects a
        /// stateful overload.
        /// </summary>
        [Obsolete("Will be removed in a future release.")] ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, NCObject p1 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null);
        /// <summary>
        /// Adding getParameter switches the result to ICoreStatefulCommand and brings validate
        /// back; when canExecute is present, it comes before getParameter.
        /// </summary>
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandParameterOverride<TParameter> getParameter, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute1<TParameter> canExecute, procCommandParameterOverride<TParameter> getParameter, NCObject p3 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecute<TParameter> execute, procCommandCanExecute2<TParameter> canExecute, procCommandParameterOverride<TParameter> getParameter, NCObject p3 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);

        /// <summary>
        /// The asynchronous overloads repeat the synchronous shapes. Their canExecute and
        /// getParameter delegates use the Async types too, so no overload mixes synchronous and
        /// asynchronous delegates.
        /// </summary>
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, NCObject p1 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, procCommandCanExecute1Async canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand(procCommandExecuteAsync execute, procCommandCanExecute2Async canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);

        [Obsolete("Will be removed in a future release.")] ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, NCObject p1 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatelessCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter> canExecute, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, string name = null);

        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject p2 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute1Async<TParameter> canExecute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject p3 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
        [Obsolete("Will be removed in a future release.")] ICoreStatefulCommand CreateRelayCommand<TParameter>(procCommandExecuteAsync<TParameter> execute, procCommandCanExecute2Async<TParameter> canExecute, procCommandParameterOverrideAsync<TParameter> getParameter, NCObject p3 = null, bool useWeakEvents = true, eCoreTriState useDispatcher = eCoreTriState.UseDefault, ICoreEnqueueOne<ICoreTask> customDispatcher = null, bool validate = false, string name = null);
    }

    /// <summary>
    /// Takes every callback as a plain Delegate and all settings through one CoreCommandOptions, so
    /// the compiler does not check delegate signatures at the call. Its three methods match the
    /// three result shapes: non-generic stateful, generic stateless, and generic stateful with
    /// getParameter.
    /// </summary>
    public interface ICoreCommandFactoryAdapter
    {
        /// <summary>
        /// Unlike the factory above, no parameter has a default, so canExecute and options are
        /// passed explicitly on every call.
        /// </summary>
        ICoreStatefulCommand CreateRelayCommand(Delegate execute, Delegate canExecute, CoreCommandOptions options);
        ICoreStatelessCommand CreateRelayCommand<TParameter>(Delegate execute, Delegate canExecute, CoreCommandOptions options);
        ICoreStatefulCommand CreateRelayCommand<TParameter>(Delegate execute, Delegate canExecute, Delegate getParameter, CoreCommandOptions options);
    }
}
