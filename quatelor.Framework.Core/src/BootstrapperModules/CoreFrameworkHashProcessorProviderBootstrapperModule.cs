/*
 * Registers a hash processor provider, each processor type that CoreHashProcessor reports as
 * supported, and a route from ICoreHashProcessor to the default processor type. The three
 * registrations are separate steps. SetupDependencies orders them so that the processors come
 * first, then the default route, then the provider. The instance pool factory and lock factory
 * modules are declared as dependencies.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkHashProcessorProviderBootstrapperModule))]
    public class CoreFrameworkHashProcessorProviderBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkHashProcessorProviderBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if(moduleRegistry == null)
            {
                throw new ArgumentNullException(nameof(moduleRegistry));
            }

            moduleRegistry
                .CoreFramework()
                .RegisterInstancePoolFactoryModule()
                .CoreFramework()
                .RegisterLockFactoryModule()
                ;
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // The order in which steps are yielded here is not the order in which they run; the
            // run order comes from SetupDependencies.
            yield return this.Step(RegisterHashProcessorProvider);
            yield return this.Step(RegisterHashProcessors);
            yield return this.Step(RegisterDefaultHashProcessor);
        }

        protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
        {
            if(dependencyTracker == null)
            {
                throw new ArgumentNullException(nameof(dependencyTracker));
            }

            // Places the default-route step after the processor step and before the provider step,
            // so the processor singletons are already in the registry when the route is added.
            dependencyTracker
                .Call(this.Step(RegisterDefaultHashProcessor))
                .After(this.Step(RegisterHashProcessors))
                .Before(this.Step(RegisterHashProcessorProvider))
                ;
        }

        public virtual void RegisterHashProcessorProvider(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            registry
                .TryRegister<ICoreHashProcessorProvider>()?
                .AsSingletonOf<CoreHashProcessorProvider>()
                ;
        }

        public virtual void RegisterHashProcessors(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // Each supported type is registered against itself as a singleton. A type for which
            // TryRegister returns null is skipped, and the loop moves on to the next type.
            foreach(Type processorType in CoreHashProcessor.GetSupportedProcessorTypes())
            {
                registry
                    .TryRegister(processorType)?
                    .AsSingleton()
                    ;
            }
        }

        public virtual void RegisterDefaultHashProcessor(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // Requests for ICoreHashProcessor are routed to whatever type GetDefaultProcessorType
            // returns, rather than getting a binding of their own.
            registry
                .TryRegister(typeof(ICoreHashProcessor))?
                .AsRouteTo(CoreHashProcessor.GetDefaultProcessorType())
                ;
        }
    }
}
