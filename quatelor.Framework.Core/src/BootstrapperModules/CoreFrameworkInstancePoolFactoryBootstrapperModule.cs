/*
 * Registers CoreInstancePoolFactory as the singleton behind ICoreInstancePoolFactory. It overrides
 * no dependency setup, and the helper stream pool, expression helper and hash processor provider
 * modules each declare it as a dependency.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkInstancePoolFactoryBootstrapperModule))]
    public class CoreFrameworkInstancePoolFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkInstancePoolFactoryBootstrapperModule
    {
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterInstancePoolFactory);
        }

        public virtual void RegisterInstancePoolFactory(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // As in the other modules, a null from TryRegister skips AsSingletonOf without error.
            registry
                .TryRegister<ICoreInstancePoolFactory>()?
                .AsSingletonOf<CoreInstancePoolFactory>()
                ;
        }
    }
}
