/*
 * Builds relay commands through a chain of small selector objects: WithAdapter, RelayCommand, an
 * optional parameter choice, an Execute or ExecuteAsync delegate, an optional CanExecute or
 * CanExecuteAsync delegate, optional options, and then Create. Each step checks its argument and
 * returns a new object that carries forward the adapter and every delegate chosen so far as
 * untyped Delegate values. Three tracks exist: parameterless stateful commands, stateful commands
 * with a parameter supplier, and stateless commands with a parameter type. Create hands the
 * gathered values to the matching CreateRelayCommand overload on the adapter.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Holds no state of its own; every WithAdapter call starts an independent chain.
    /// </summary>
    public sealed class CoreCommandFactoryInitiator : ICoreCommandFactoryInitiator
    {
        public ICoreCommandFactoryCommandTypeSelector WithAdapter(ICoreCommandFactoryAdapter adapter)
        {
            if (adapter is null)
                throw new ArgumentNullException(nameof(adapter));

            return new CommandTypeSelector(adapter);
        }

        /// <summary>
        /// The first object of each chain fills several roles. It is returned as its own
        /// RelayCommand result, and through its base class it is also the parameterless
        /// Execute/ExecuteAsync selector, so choosing RelayCommand allocates nothing.
        /// </summary>
        private sealed class CommandTypeSelector : RelayExecuteMethodSelector, ICoreCommandFactoryCommandTypeSelector, ICoreCommandFactoryRelayParameterSelector,
            ICoreCommandFactoryRelayExecuteMethodSelector, ICoreCommandFactoryRelayExecuteAsyncMethodSelector
        {
            ICoreCommandFactoryRelayParameterSelector ICoreCommandFactoryCommandTypeSelector.RelayCommand
            {
                // Returning this instance means the parameter selector reuses the adapter that was
                // already checked in WithAdapter.
                get { return this; }
            }

            internal CommandTypeSelector(ICoreCommandFactoryAdapter adapter)
                : base(adapter)
            {
            }

            /// <summary>
            /// Without a parameter supplier, the chain moves to the stateless track, whose Create
            /// calls the adapter overload that takes no getParameter delegate.
            /// </summary>
            ICoreCommandFactoryRelayExecuteMethodSelector<TParameter> ICoreCommandFactoryRelayParameterSelector.WithParameter<TParameter>()
            {
                return new StatelessRelayExecuteMethodSelector<TParameter>(Adapter);
            }

            /// <summary>
            /// With a supplier, the chain moves to the stateful track; the supplier is stored as a
            /// plain Delegate and reaches the adapter only at Create.
            /// </summary>
            ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatefulCommand> ICoreCommandFactoryRelayParameterSelector.WithParameter<TParameter>(procCommandParameterOverride<TParameter> getParameter)
            {
                if (getParameter is null)
                    throw new ArgumentNullException(nameof(getParameter));

                return new StatefulRelayExecuteMethodSelector<TParameter>(Adapter, getParameter);
            }

            /// <summary>
            /// The async supplier goes into the same selector class as the synchronous one, since
            /// that class implements both the Execute and ExecuteAsync interfaces; only the runtime
            /// type of the stored delegate differs.
            /// </summary>
            ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand> ICoreCommandFactoryRelayParameterSelector.WithParameterAsync<TParameter>(procCommandParameterOverrideAsync<TParameter> getParameter)
            {
                if (getParameter is null)
                    throw new ArgumentNullException(nameof(getParameter));

                return new StatefulRelayExecuteMethodSelector<TParameter>(Adapter, getParameter);
            }
        }

        /// <summary>
        /// Because this class is also a successor, Create can be called at once with default
        /// options. WithOptions instead returns a plain successor that copies the delegates and
        /// holds the given options, leaving this object unchanged for reuse.
        /// </summary>
        private class StatefulCommandOptionsSelector : StatefulCommandSuccessor, ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>, ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            /// <summary>
            /// default(CoreCommandOptions) is the value Create passes to the adapter when
            /// WithOptions is skipped.
            /// </summary>
            internal StatefulCommandOptionsSelector(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute)
                : base(adapter, execute, canExecute, default)
            {
            }

            /// <summary>
            /// The returned StatefulCommandSuccessor does not offer WithOptions, so options can be
            /// set only once per chain.
            /// </summary>
            public virtual ICoreCommandFactorySuccessor<ICoreStatefulCommand> WithOptions(CoreCommandOptions options)
            {
                return new StatefulCommandSuccessor(Adapter, Execute, CanExecute, options);
            }
        }

        /// <summary>
        /// Same pattern as the parameterless options selector, but it also carries the parameter
        /// supplier so that the supplier reaches the adapter's generic CreateRelayCommand.
        /// </summary>
        private class StatefulCommandOptionsSelector<TParameter> : StatefulCommandSuccessor<TParameter>, ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>, ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            internal StatefulCommandOptionsSelector(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute, Delegate getParameter)
                : base(adapter, execute, canExecute, getParameter, default)
            {
            }

            public ICoreCommandFactorySuccessor<ICoreStatefulCommand> WithOptions(CoreCommandOptions options)
            {
                return new StatefulCommandSuccessor<TParameter>(Adapter, Execute, CanExecute, GetParameter, options);
            }
        }

        /// <summary>
        /// Stateless counterpart of the options selector: no supplier is carried, and Create uses
        /// the stateless generic adapter overload.
        /// </summary>
        private class StatelessCommandOptionsSelector<TParameter> : StatelessCommandSuccessor<TParameter>, ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand>, ICoreCommandFactorySuccessor<ICoreStatelessCommand>
        {
            internal StatelessCommandOptionsSelector(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute)
                : base(adapter, execute, canExecute, default)
            {
            }

            public ICoreCommandFactorySuccessor<ICoreStatelessCommand> WithOptions(CoreCommandOptions options)
            {
                return new StatelessCommandSuccessor<TParameter>(Adapter, Execute, CanExecute, options);
            }
        }

        /// <summary>
        /// Returned after Execute or ExecuteAsync on the parameterless track. It starts with a null
        /// CanExecute, so calling Create or WithOptions right away builds a command without a
        /// can-execute delegate.
        /// </summary>
        private sealed class RelayCanExecuteMethodSelector : StatefulCommandOptionsSelector, ICoreCommandFactoryRelayCanExecuteMethodSelector, ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>,
            ICoreCommandFactorySuccessor<ICoreStatefulCommand>, ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector
        {
            internal RelayCanExecuteMethodSelector(ICoreCommandFactoryAdapter adapter, Delegate execute)
                : base(adapter, execute, null)
            {
            }

            /// <summary>
            /// All four overloads here behave alike. The given procCommandCanExecute1 or
            /// procCommandCanExecute2 delegate, sync or async, is stored as CanExecute in a new
            /// options selector. That selector no longer exposes CanExecute, so only one
            /// can-execute delegate can be set.
            /// </summary>
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(procCommandCanExecute1 canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector.CanExecute(procCommandCanExecute2 canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(procCommandCanExecute1Async canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector.CanExecuteAsync(procCommandCanExecute2Async canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector(Adapter, Execute, canExecute);
            }
        }

        /// <summary>
        /// Counterpart of the parameterless can-execute selector for the supplier track; it passes
        /// GetParameter unchanged into each options selector it creates.
        /// </summary>
        private sealed class StatefulRelayCanExecuteMethodSelector<TParameter> : StatefulCommandOptionsSelector<TParameter>, ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand>,
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>, ICoreCommandFactorySuccessor<ICoreStatefulCommand>, ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand>
        {
            internal StatefulRelayCanExecuteMethodSelector(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate getParameter)
                : base(adapter, execute, null, getParameter)
            {
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand>.CanExecute(procCommandCanExecute1<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute, GetParameter);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand>.CanExecute(procCommandCanExecute2<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute, GetParameter);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand>.CanExecuteAsync(procCommandCanExecute1Async<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute, GetParameter);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand>.CanExecuteAsync(procCommandCanExecute2Async<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatefulCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute, GetParameter);
            }
        }

        /// <summary>
        /// Stateless counterpart. Since it carries no supplier, each CanExecute overload builds its
        /// options selector from the adapter, the execute delegate and the new can-execute delegate
        /// alone.
        /// </summary>
        private sealed class StatelessRelayCanExecuteMethodSelector<TParameter> : StatelessCommandOptionsSelector<TParameter>, ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatelessCommand>,
            ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand>, ICoreCommandFactorySuccessor<ICoreStatelessCommand>, ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>
        {
            internal StatelessRelayCanExecuteMethodSelector(ICoreCommandFactoryAdapter adapter, Delegate execute)
                : base(adapter, execute, null)
            {
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatelessCommand>.CanExecute(procCommandCanExecute1<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatelessCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand> ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatelessCommand>.CanExecute(procCommandCanExecute2<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatelessCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>.CanExecuteAsync(procCommandCanExecute1Async<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatelessCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute);
            }

            ICoreCommandFactoryOptionsSelector<ICoreStatelessCommand> ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>.CanExecuteAsync(procCommandCanExecute2Async<TParameter> canExecute)
            {
                if (canExecute is null)
                    throw new ArgumentNullException(nameof(canExecute));

                return new StatelessCommandOptionsSelector<TParameter>(Adapter, Execute, canExecute);
            }
        }

        /// <summary>
        /// Abstract base that only CommandTypeSelector derives from; it owns the Adapter property
        /// shared by the first object of each chain.
        /// </summary>
        private abstract class RelayExecuteMethodSelector : ICoreCommandFactoryRelayExecuteMethodSelector, ICoreCommandFactoryRelayExecuteAsyncMethodSelector
        {
            protected ICoreCommandFactoryAdapter Adapter { get; }

            protected RelayExecuteMethodSelector(ICoreCommandFactoryAdapter adapter)
            {
                Adapter = adapter;
            }

            /// <summary>
            /// Execute and ExecuteAsync both lead to RelayCanExecuteMethodSelector and store the
            /// delegate untyped, so sync and async commands share the rest of the chain; only the
            /// runtime delegate type tells them apart.
            /// </summary>
            ICoreCommandFactoryRelayCanExecuteMethodSelector ICoreCommandFactoryRelayExecuteMethodSelector.Execute(procCommandExecute execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                return new RelayCanExecuteMethodSelector(Adapter, execute);
            }

            ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector ICoreCommandFactoryRelayExecuteAsyncMethodSelector.ExecuteAsync(procCommandExecuteAsync execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                return new RelayCanExecuteMethodSelector(Adapter, execute);
            }
        }

        /// <summary>
        /// Holds the parameter supplier chosen earlier until an execute delegate arrives. Each
        /// Execute or ExecuteAsync call returns a new can-execute selector, so this object can be
        /// reused to build several commands with the same supplier.
        /// </summary>
        private sealed class StatefulRelayExecuteMethodSelector<TParameter> : ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatefulCommand>,
            ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand>
        {
            private readonly ICoreCommandFactoryAdapter _adapter;
            private readonly Delegate _getParameter;

            internal StatefulRelayExecuteMethodSelector(ICoreCommandFactoryAdapter adapter, Delegate getParameter)
            {
                _adapter = adapter;
                _getParameter = getParameter;
            }

            ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatefulCommand> ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatefulCommand>.Execute(procCommandExecute<TParameter> execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                // The supplier is forwarded unchanged, so it ends up beside the execute delegate
                // in every later step of the chain.
                return new StatefulRelayCanExecuteMethodSelector<TParameter>(_adapter, execute, _getParameter);
            }

            ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand> ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand>.ExecuteAsync(procCommandExecuteAsync<TParameter> execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                return new StatefulRelayCanExecuteMethodSelector<TParameter>(_adapter, execute, _getParameter);
            }
        }

        /// <summary>
        /// Returned by WithParameter when no supplier is given. Its only state is the adapter, and
        /// each Execute or ExecuteAsync call starts a new stateless can-execute selector.
        /// </summary>
        private sealed class StatelessRelayExecuteMethodSelector<TParameter> : ICoreCommandFactoryRelayExecuteMethodSelector<TParameter>,
            ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatelessCommand>, ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>
        {
            private readonly ICoreCommandFactoryAdapter _adapter;

            internal StatelessRelayExecuteMethodSelector(ICoreCommandFactoryAdapter adapter)
            {
                _adapter = adapter;
            }

            ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, ICoreStatelessCommand> ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatelessCommand>.Execute(procCommandExecute<TParameter> execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                return new StatelessRelayCanExecuteMethodSelector<TParameter>(_adapter, execute);
            }

            ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand> ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>.ExecuteAsync(procCommandExecuteAsync<TParameter> execute)
            {
                if (execute is null)
                    throw new ArgumentNullException(nameof(execute));

                return new StatelessRelayCanExecuteMethodSelector<TParameter>(_adapter, execute);
            }
        }

        /// <summary>
        /// End point of the parameterless stateful track. All stored values are read-only, so
        /// Create can be called repeatedly, and each call goes to the adapter again with the same
        /// delegates and options.
        /// </summary>
        private class StatefulCommandSuccessor : ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            private readonly CoreCommandOptions _options;

            protected ICoreCommandFactoryAdapter Adapter { get; }

            protected Delegate Execute { get; }

            /// <summary>
            /// Null when the chain skipped the CanExecute step; it is passed to the adapter as null
            /// in that case.
            /// </summary>
            protected Delegate? CanExecute { get; }

            internal StatefulCommandSuccessor(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute, CoreCommandOptions options)
            {
                Adapter = adapter;
                Execute = execute;
                CanExecute = canExecute;
                _options = options;
            }

            public ICoreStatefulCommand Create()
            {
                return Adapter.CreateRelayCommand(Execute, CanExecute, _options);
            }
        }

        /// <summary>
        /// Adds the parameter supplier and calls the generic adapter overload. TParameter is passed
        /// only as a type argument, because the stored delegates themselves are untyped.
        /// </summary>
        private class StatefulCommandSuccessor<TParameter> : ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            private readonly CoreCommandOptions _options;

            protected ICoreCommandFactoryAdapter Adapter { get; }

            protected Delegate Execute { get; }

            protected Delegate? CanExecute { get; }

            protected Delegate GetParameter { get; }

            internal StatefulCommandSuccessor(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute, Delegate getParameter, CoreCommandOptions options)
            {
                Adapter = adapter;
                Execute = execute;
                CanExecute = canExecute;
                GetParameter = getParameter;
                _options = options;
            }

            public ICoreStatefulCommand Create()
            {
                return Adapter.CreateRelayCommand<TParameter>(Execute, CanExecute, GetParameter, _options);
            }
        }

        /// <summary>
        /// Stateless end point: passes the execute delegate, the optional can-execute delegate and
        /// the options to the generic adapter overload, without any supplier.
        /// </summary>
        private class StatelessCommandSuccessor<TParameter> : ICoreCommandFactorySuccessor<ICoreStatelessCommand>
        {
            private readonly CoreCommandOptions _options;

            protected ICoreCommandFactoryAdapter Adapter { get; }

            protected Delegate Execute { get; }

            protected Delegate? CanExecute { get; }

            internal StatelessCommandSuccessor(ICoreCommandFactoryAdapter adapter, Delegate execute, Delegate? canExecute, CoreCommandOptions options)
            {
                Adapter = adapter;
                Execute = execute;
                CanExecute = canExecute;
                _options = options;
            }

            public ICoreStatelessCommand Create()
            {
                return Adapter.CreateRelayCommand<TParameter>(Execute, CanExecute, _options);
            }
        }
    }
}
