/*
 * Runs bootstrapper startup in two phases. Register builds a module set from the template registry
 * and lets each module add its dependency modules. It then collects register and initialize steps
 * in module sequence order, sets up dependencies, and runs the register steps. Init later runs the
 * initialize steps against a factory and hands the collected lifetime objects to an owner token.
 * Register must come before Init, or the step lists are null and a CoreInvalidOperationException
 * is thrown. On any failure the lifetime container is disposed and the exception rethrown.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace quatelor.Framework.Components
{
    internal sealed class CoreBootstrapperStartupState : IDisposable
        , ICoreClear
    {
        /// <summary>
        /// Created once, on first use, through Lazy with its default thread-safe mode; Init uses it
        /// when the factory resolves no ICoreOwnerTokenFactory.
        /// </summary>
        private static readonly Lazy<CoreOwnerTokenFactory> _fallbackTokenFactory =
            new Lazy<CoreOwnerTokenFactory>(GetTokenFactory);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static CoreOwnerTokenFactory FallbackTokenFactory
        {
            get => _fallbackTokenFactory.Value;
        }

        private readonly CoreBootstrapperModuleRegistry _templateModuleRegistry;
        private IReadOnlyList<ICoreIOCRegisterStep>? _registerSteps;
        private IReadOnlyList<ICoreIOCInitializeStep>? _initializeSteps;
        /// <summary>
        /// Read without a lock and replaced only through Interlocked calls; null means no container
        /// was created yet or it was already popped or disposed.
        /// </summary>
        private volatile CoreBootstrapperLifetimeObjectsContainer? _lifetimeObjectsContainer;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CoreBootstrapperLifetimeObjectsContainer LifetimeObjectsContainer
            => GetLifetimeObjectsContainer();

        /// <summary>
        /// Each access goes through GetLifetimeObjectsContainer, so merely touching this property
        /// creates the container when none exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CoreBootstrapperLifetimeObjectsRelay LifetimeObjects
            => LifetimeObjectsContainer.PushRelay;

        internal CoreBootstrapperStartupState(CoreBootstrapperModuleRegistry templateModuleRegistry)
        {
            if (templateModuleRegistry is null)
                throw new ArgumentNullException(nameof(templateModuleRegistry));

            _templateModuleRegistry = templateModuleRegistry;
            _registerSteps = null;
            _initializeSteps = null;
            _lifetimeObjectsContainer = null;
        }

        /// <summary>
        /// Reached only if Dispose was never called, since Dispose suppresses finalization; any
        /// exception from Clear is swallowed so it cannot escape the finalizer.
        /// </summary>
        ~CoreBootstrapperStartupState()
        {
            try
            {
                Dispose();
            }
            catch
            {
            }
        }

        private static CoreOwnerTokenFactory GetTokenFactory()
            => new CoreOwnerTokenFactory(new CoreOwnerTokenFactoryInitiator(), new CoreOwnerTokenFactoryAdapter());

        public void Dispose()
        {
            Clear();
            GC.SuppressFinalize(this);
        }

        public void Clear()
        {
            DisposeLifetimeObjectsContainer();
            _registerSteps = null;
            _initializeSteps = null;
        }

        internal void Register(ICoreIOCRegistry registry)
        {
            var moduleSet = new CoreBootstrapperModuleSet(registry, _templateModuleRegistry);

            // Each registered module declares its dependency modules through a relay bound to the
            // shared module set and to that module.
            foreach (var module in moduleSet.GetRegisteredModules())
            {
                var relay = new CoreBootstrapperModuleRegistryRelay(moduleSet, module);
                module.RegisterDependencyModules(relay);
            }

            var moduleSequence = moduleSet.GetModuleSequence();
            var moduleCount = moduleSequence.Count;

            // Steps are appended module by module in sequence order, so the step lists later
            // follow the module sequence.
            for (int i = 0; i < moduleCount; ++i)
            {
                var module = moduleSequence[i];
                moduleSet.AddRegisterSteps(module);
                moduleSet.AddInitializeSteps(module);
            }

            var dependencyTracker = new CoreBootstrapperDependencyTracker(moduleSet);

            // Runs only after every module's steps were added, in the same sequence order.
            for (int i = 0; i < moduleCount; ++i)
                moduleSequence[i].SetupDependencies(dependencyTracker);

            _registerSteps = moduleSet.GetRegisterSteps();
            _initializeSteps = moduleSet.GetInitializeSteps();

            // If a register step throws, disposables pushed so far are released, while the step
            // lists stay set.
            try
            {
                InvokeRegisterSteps(registry);
            }
            catch
            {
                DisposeLifetimeObjectsContainer();
                throw;
            }
        }

        internal ICoreOwnerToken Init(ICoreIOCFactory factory)
        {
            var lifetimeObjectsContainer = Init(factory, out var tokenFactory);

            // The container holds disposables pushed by both register and initialize steps,
            // because Register leaves it in place until Init pops it; the token now owns its
            // disposal.
            if (lifetimeObjectsContainer is not null)
                return tokenFactory.DisposeToken.Dispose(lifetimeObjectsContainer).Create();

            return tokenFactory.DummyToken.Create();
        }

        internal ICoreOwnerToken<TInstance> Init<TInstance>(ICoreIOCFactory factory, TInstance instance, bool tryDisposeInstance)
        {
            var lifetimeObjectsContainer = Init(factory, out var tokenFactory);
            // A host token exists only for a non-null instance when the factory resolves a host
            // provider, and TrySetHost may still return null.
            ICoreOwnerToken? hostToken = instance is not null
                && factory.TryGetInstanceOf<ICoreBootstrapperHostProvider>(out var hostProvider)
                    ? hostProvider.TrySetHost(instance)
                    : null;

            // Case order matters: an instance implementing both interfaces is disposed
            // asynchronously, and with tryDisposeInstance false no case matches.
            switch (instance)
            {
                case IAsyncDisposable asyncInstance when tryDisposeInstance
                && lifetimeObjectsContainer is not null:
                    return tokenFactory.DisposeToken.WithInstance(instance).DisposeAsync(lifetimeObjectsContainer.AsAsyncDisposable(), hostToken, asyncInstance).Create();

                case IAsyncDisposable asyncInstance when tryDisposeInstance:
                    return tokenFactory.DisposeToken.WithInstance(instance).DisposeAsync(hostToken, asyncInstance).Create();

                case IDisposable disposableInstance when tryDisposeInstance
                && lifetimeObjectsContainer is not null:
                    return tokenFactory.DisposeToken.WithInstance(instance).Dispose(lifetimeObjectsContainer, hostToken, disposableInstance).Create();

                case IDisposable disposableInstance when tryDisposeInstance:
                    return tokenFactory.DisposeToken.WithInstance(instance).Dispose(hostToken, disposableInstance).Create();
            }

            // For example, with tryDisposeInstance false but a container present, the token
            // disposes the container and host token while leaving the instance alone.
            if (lifetimeObjectsContainer is not null || hostToken is not null)
                return tokenFactory.DisposeToken.WithInstance(instance).Dispose(lifetimeObjectsContainer, hostToken).Create();

            // Nothing needs releasing, so the instance is wrapped in a dummy token.
            return tokenFactory.DummyToken.WithInstance(instance).Create();
        }

        private CoreBootstrapperLifetimeObjectsContainer? Init(ICoreIOCFactory factory, out ICoreOwnerTokenFactory tokenFactory)
        {
            try
            {
                InvokeInitializeSteps(factory);

                // The token factory is looked up only after all initialize steps ran, so a step
                // may have supplied one.
                if (!factory.TryGetInstanceOf(out tokenFactory))
                    tokenFactory = FallbackTokenFactory;
            }
            catch
            {
                DisposeLifetimeObjectsContainer();
                throw;
            }

            // Returns null when neither phase ever touched LifetimeObjects; otherwise ownership
            // moves to the caller.
            return PopLifetimeObjectsContainer();
        }

        private void InvokeRegisterSteps(ICoreIOCRegistry registry)
        {
            var registerSteps = _registerSteps
                ?? throw new CoreInvalidOperationException(this, nameof(InvokeRegisterSteps));

            // Deduplicates callback targets, so a disposable shared by several steps is pushed
            // only once.
            var disposables = new HashSet<IDisposable>();
            var stepCount = registerSteps.Count;

            for (int i = 0; i < stepCount; ++i)
            {
                var step = registerSteps[i];

                // Only steps whose callback target is disposable contribute; the target is pushed
                // before its step runs, so it is still released if that step throws.
                if (step.Callback.Target is IDisposable disposable && disposables.Add(disposable))
                    LifetimeObjects.Push(disposable);

                step.Invoke(registry);
            }

            // Ensure an essential singleton exists at the very end of the registration step execution.
            registry.TryRegister<ICoreBootstrapperHostProvider>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreBootstrapperHostProvider>();
        }

        private void InvokeInitializeSteps(ICoreIOCFactory factory)
        {
            var initializeSteps = _initializeSteps
                ?? throw new CoreInvalidOperationException(this, nameof(InvokeInitializeSteps));

            var stepCount = initializeSteps.Count;

            // LifetimeObjects is passed to each step, creating the shared container on first use.
            for (int i = 0; i < stepCount; ++i)
                initializeSteps[i].Invoke(factory, LifetimeObjects);
        }

        /// <summary>
        /// Lock-free lazy creation: the fast path returns an existing container without allocating.
        /// </summary>
        private CoreBootstrapperLifetimeObjectsContainer GetLifetimeObjectsContainer()
        {
            var lifetimeObjectsContainer = _lifetimeObjectsContainer;

            if (lifetimeObjectsContainer is not null)
                return lifetimeObjectsContainer;

            var newLifetimeObjectsContainer = new CoreBootstrapperLifetimeObjectsContainer();

            // Installs the new container only if the field is still null and returns the prior
            // value.
            lifetimeObjectsContainer = Interlocked.CompareExchange(
                ref _lifetimeObjectsContainer,
                newLifetimeObjectsContainer,
                null
            );

            if (lifetimeObjectsContainer is null)
                return newLifetimeObjectsContainer;

            // Another thread won the race, so this spare container is disposed and the winner's is
            // returned.
            newLifetimeObjectsContainer.Dispose();

            return lifetimeObjectsContainer;
        }

        /// <summary>
        /// Leaves the field null, so a later Clear or Dispose will not dispose a container already
        /// handed to a token.
        /// </summary>
        private CoreBootstrapperLifetimeObjectsContainer? PopLifetimeObjectsContainer()
            => Interlocked.Exchange(ref _lifetimeObjectsContainer, null);

        /// <summary>
        /// The atomic swap lets only one caller obtain and dispose a given container.
        /// </summary>
        private void DisposeLifetimeObjectsContainer()
            => Interlocked.Exchange(ref _lifetimeObjectsContainer, null)?.Dispose();
    }
}
