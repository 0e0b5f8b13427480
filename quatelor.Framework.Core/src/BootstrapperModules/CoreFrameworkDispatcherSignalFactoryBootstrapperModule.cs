/*
 * Registers a singleton dispatcher signal factory in the IOC container after registering the
 * modules it depends on. It has a single register step and sets no ordering rules.
 */
using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkDispatcherSignalFactoryBootstrapperModule))]
    public class CoreFrameworkDispatcherSignalFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkDispatcherSignalFactoryBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if(moduleRegistry == null)
                throw new ArgumentNullException("moduleRegistry");

            // Registers the modules this module depends on before its own step runs.
            moduleRegistry
                .CoreFramework().RegisterInstancePoolFactoryModule()
                .CoreFramework().RegisterLockFactoryModule()
                .CoreFramework().RegisterReflectionHelperModule()
                .CoreFramework().RegisterTupleComparerFactoryModule()
                ;
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterDispatcherSignalFactory);
        }

        /// <summary>
        /// Binds ICoreDispatcherSignalFactory to one shared CoreDispatcherSignalFactory. If
        /// TryRegister yields null, the ?. skips the binding and the method returns without
        /// registering anything.
        /// </summary>
        public virtual void RegisterDispatcherSignalFactory(ICoreIOCRegistry registry)
        {
            if(registry == null)
                throw new ArgumentNullException("registry");

            registry.TryRegister<ICoreDispatcherSignalFactory>()?.AsSingletonOf<CoreDispatcherSignalFactory>();
        }
    }
}
