/*
 * Registers the pool of helper MemoryStream instances as a singleton and routes two generic
 * MemoryStream pool interfaces to it. The instance pool factory module is its only declared
 * dependency, and all three registrations run inside one step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkHelperStreamInstancePoolBootstrapperModule))]
    public class CoreFrameworkHelperStreamInstancePoolBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkHelperStreamInstancePoolBootstrapperModule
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
                ;
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterHelperStreamInstancePool);
        }

        public virtual void RegisterHelperStreamInstancePool(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // The concrete pool is bound first under ICoreHelperStreamInstancePool, because the
            // two routes below point at this interface.
            registry
                .TryRegister<ICoreHelperStreamInstancePool>()?
                .AsSingletonOf<CoreHelperStreamInstancePool>()
                ;

            // Requests for the disposable or base MemoryStream pool are sent to the
            // ICoreHelperStreamInstancePool registration instead of getting a separate pool. Each
            // route is skipped on its own if TryRegister returns null.
            registry
                .TryRegister<ICoreInstancePoolDisposable<MemoryStream>>()?
                .AsRouteTo<ICoreHelperStreamInstancePool>()
                ;

            registry
                .TryRegister<ICoreInstancePoolBase<MemoryStream>>()?
                .AsRouteTo<ICoreHelperStreamInstancePool>()
                ;
        }
    }
}
