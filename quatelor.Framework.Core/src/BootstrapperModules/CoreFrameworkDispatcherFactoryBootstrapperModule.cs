/*
 * Registers the framework's dispatcher services in the IOC container and chooses which dispatcher
 * is the default. Registration runs as steps whose order SetupDependencies pins down. The system
 * and synchronization-context factories come first, and the thread dispatcher factory is then
 * routed to the system one. RegisterDefaultDispatcher fills in ICoreDispatcher,
 * ICoreThreadDispatcher and ICoreUIDispatcher, building whichever of the last two is missing as a
 * relay over the other. An initialize step afterwards hands any fallback thread dispatcher
 * provider to the lifetime objects.
 */
using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkDispatcherFactoryBootstrapperModule))]
    public class CoreFrameworkDispatcherFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkDispatcherFactoryBootstrapperModule
    {
        /// <summary>
        /// Resolves the relay factory and the UI dispatcher when the instance is first built, then
        /// wraps the UI dispatcher as an ICoreThreadDispatcher. It is used when
        /// TryRegister&lt;ICoreUIDispatcher&gt; yielded null.
        /// </summary>
        private static ICoreThreadDispatcher CreateFallbackDispatcherFromUIDispatcher(ICoreIOCFactory factory)
        {
            var relayFactory = factory.GetInstanceOf<ICoreDispatcherRelayFactory>();
            var uiDispatcher = factory.GetInstanceOf<ICoreUIDispatcher>();
            return relayFactory.CreateThreadDispatcherRelay(uiDispatcher);
        }

        /// <summary>
        /// Works the other way round from the method above: it wraps the resolved
        /// ICoreThreadDispatcher in a UI dispatcher relay. It fills the UI registration handle that
        /// RegisterDefaultDispatcher obtained.
        /// </summary>
        private static ICoreUIDispatcher CreateFallbackDispatcherFromThreadDispatcher(ICoreIOCFactory factory)
        {
            var relayFactory = factory.GetInstanceOf<ICoreDispatcherRelayFactory>();
            var uiDispatcher = factory.GetInstanceOf<ICoreThreadDispatcher>();
            return relayFactory.CreateUIDispatcherRelay(uiDispatcher);
        }

        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if(moduleRegistry == null)
                throw new ArgumentNullException("moduleRegistry");

            // These are the modules this module depends on, registered through the fluent chain.
            moduleRegistry
                .CoreFramework().RegisterCollectionFactoryModule()
                .CoreFramework().RegisterDispatcherSignalFactoryModule()
                .CoreFramework().RegisterInstancePoolFactoryModule()
                .CoreFramework().RegisterLockFactoryModule()
                .CoreFramework().RegisterOwnerTokenFactoryModule()
                .CoreFramework().RegisterReflectionHelperModule()
                .CoreFramework().RegisterTaskFactoryModule()
                .CoreFramework().RegisterTaskSchedulerModule()
                .CoreFramework().RegisterThreadFactoryModule()
                .CoreFramework().RegisterThreadPoolModule()
                .CoreFramework().RegisterTimeProviderModule()
                .CoreFramework().RegisterTupleComparerFactoryModule()
                ;
        }

        /// <summary>
        /// The steps are yielded in listing order, and the rules in SetupDependencies further
        /// constrain the order in which they run.
        /// </summary>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterDispatcherFactories);
            yield return this.Step(RegisterDispatcherRelayFactory);
            yield return this.Step(RegisterDefaultDispatcherFactory);
            yield return this.Step(RegisterThreadDispatcher);
            yield return this.Step(RegisterUiDispatcher);
            yield return this.Step(RegisterDefaultDispatcher);
        }

        /// <summary>
        /// Runs after registration and receives a factory, so it can resolve instances.
        /// </summary>
        protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
        {
            yield return this.Step(InitDefaultDispatcher);
        }

        protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
        {
            if(dependencyTracker == null)
                throw new ArgumentNullException("dependencyTracker");

            // RegisterDefaultDispatcherFactory routes to ICoreSystemDispatcherFactory, so that
            // target has to be registered first.
            dependencyTracker
                .Call(this.Step(RegisterDefaultDispatcherFactory))
                    .After(this.Step(RegisterDispatcherFactories))
                ;

            // The thread and UI steps sit between the factory and relay registrations and
            // RegisterDefaultDispatcher. Anything they register is therefore in place when
            // RegisterDefaultDispatcher checks what exists.
            dependencyTracker
                .Call(this.Step(RegisterThreadDispatcher))
                    .After(this.Step(RegisterDefaultDispatcherFactory), this.Step(RegisterDispatcherRelayFactory))
                    .Before(this.Step(RegisterDefaultDispatcher))
                ;

            dependencyTracker
                .Call(this.Step(RegisterUiDispatcher))
                    .After(this.Step(RegisterDefaultDispatcherFactory), this.Step(RegisterDispatcherRelayFactory))
                    .Before(this.Step(RegisterDefaultDispatcher))
                ;
        }

        public virtual void RegisterDispatcherFactories(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");

            // When TryRegister yields null, the ?. skips the singleton binding.
            registry.TryRegister<ICoreSystemDispatcherFactory>()?.AsSingletonOf<CoreSystemDispatcherFactory>();
            registry.TryRegister<ICoreSynchronizationContextDispatcherFactory>()?.AsSingletonOf<CoreSynchronizationContextDispatcherFactory>();
        }

        public virtual void RegisterDispatcherRelayFactory(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");

            registry.TryRegister<ICoreDispatcherRelayFactory>()?.AsSingletonOf<CoreDispatcherRelayFactory>();
        }

        public virtual void RegisterDefaultDispatcherFactory(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");

            // ICoreThreadDispatcherFactory resolves to whatever ICoreSystemDispatcherFactory
            // resolves to.
            registry.TryRegister<ICoreThreadDispatcherFactory>()?.AsRouteTo<ICoreSystemDispatcherFactory>();
        }

        /// <summary>
        /// Only checks its argument. Because it is virtual and ordered before
        /// RegisterDefaultDispatcher, a derived module can register a thread dispatcher here for
        /// CanGetInstanceOf to find.
        /// </summary>
        public virtual void RegisterThreadDispatcher(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");
        }

        /// <summary>
        /// Only checks its argument. It is virtual and ordered before RegisterDefaultDispatcher in
        /// the same way as the thread step.
        /// </summary>
        public virtual void RegisterUiDispatcher(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");
        }

        public virtual void RegisterDefaultDispatcher(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");

            var uiRegistration = registry.TryRegister<ICoreUIDispatcher>();
            // Null means no UI registration handle was obtained. The UI dispatcher then becomes
            // the default ICoreDispatcher, and the thread dispatcher becomes a relay over it.
            if(uiRegistration == null)
            {
                registry.TryRegister<ICoreDispatcher>()?.AsRouteTo<ICoreUIDispatcher>();
                registry.TryRegister<ICoreThreadDispatcher>()?.AsSingletonOf(CreateFallbackDispatcherFromUIDispatcher);
            }
            else
            {
                // A UI handle was obtained, so the UI dispatcher will be derived from the thread
                // dispatcher. If no thread dispatcher can be resolved yet, a fallback provider
                // supplies one.
                if(!registry.CanGetInstanceOf<ICoreThreadDispatcher>())
                {
                    registry.TryRegister<CoreFallbackThreadDispatcherProvider>()?.AsSingleton();
                    // The lambda resolves the provider singleton only when the thread dispatcher
                    // is first requested.
                    registry.TryRegister<ICoreThreadDispatcher>()?.AsSingletonOf(factory => factory.GetInstanceOf<CoreFallbackThreadDispatcherProvider>().GetThreadDispatcher());
                }

                registry.TryRegister<ICoreDispatcher>()?.AsRouteTo<ICoreThreadDispatcher>();
                // Completes the handle from the TryRegister call above, so the UI slot becomes a
                // relay over the thread dispatcher.
                uiRegistration.AsSingletonOf(CreateFallbackDispatcherFromThreadDispatcher);
            }
        }

        public virtual void InitDefaultDispatcher(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
        {
            if(factory == null)
                throw new ArgumentNullException("factory");
            if(lifetimeObjects == null)
                throw new ArgumentNullException("lifetimeObjects");

            CoreFallbackThreadDispatcherProvider threadDispatcherProvider;
            // The provider resolves when RegisterDefaultDispatcher took its fallback branch.
            // Pushing it into lifetimeObjects, which holds IDisposable values, ties it to their
            // lifetime.
            if(factory.TryGetInstanceOf(out threadDispatcherProvider))
            {
                lifetimeObjects.Push(threadDispatcherProvider);
            }
        }
    }
}
