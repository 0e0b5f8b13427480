/*
 * Registers the event handler interrupt registry as a container singleton, and declares the lock
 * factory and owner token factory modules as dependencies of this module.
 * RegisterDependencyModules pulls those modules in, and the registration itself runs as the single
 * step that GetRegisterSteps yields.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkEventHandlerInterruptRegistryBootstrapperModule))]
    public class CoreFrameworkEventHandlerInterruptRegistryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkEventHandlerInterruptRegistryBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if(moduleRegistry == null)
            {
                throw new ArgumentNullException(nameof(moduleRegistry));
            }

            // Each CoreFramework() call returns to the framework module group so that the next
            // Register call chains onto it.
            moduleRegistry
                .CoreFramework()
                .RegisterLockFactoryModule()
                .CoreFramework()
                .RegisterOwnerTokenFactoryModule()
                ;
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterEventHandlerInterruptRegistry);
        }

        public virtual void RegisterEventHandlerInterruptRegistry(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // When TryRegister returns null, the null-conditional skips AsSingletonOf, so no
            // binding is made and nothing throws.
            registry
                .TryRegister<ICoreEventHandlerInterruptRegistry>()?
                .AsSingletonOf<CoreEventHandlerInterruptRegistry>()
                ;
        }
    }
}
