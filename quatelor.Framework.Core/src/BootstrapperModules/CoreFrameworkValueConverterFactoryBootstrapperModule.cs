/*
 * Declares the value converter module as a dependency of this module, then, in its single register
 * step, maps the multi-value and single-value converter factory interfaces to singleton
 * implementations.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkValueConverterFactoryBootstrapperModule))]
public class CoreFrameworkValueConverterFactoryBootstrapperModule :
    CoreBootstrapperModule
  , ICoreFrameworkValueConverterFactoryBootstrapperModule
{
    /// <summary>
    /// Hook to register sub-modules.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));

        // Auto registration:
        moduleRegistry
           .CoreFramework()
           .RegisterValueConverterModule();
    }

    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // Only one register step is yielded, and it runs RegisterValueConverterFactories with the
        // registry.
        yield return this.Step(RegisterValueConverterFactories);
    }

    public virtual void RegisterValueConverterFactories(ICoreIOCRegistry registry)
    {if(registry == null) throw new ArgumentNullException(nameof(registry));
        
        // TryRegister can yield null, in which case the ?. skips AsSingletonOf and no mapping is
        // added for that interface; each of the two registrations is tried independently.
        registry
           .TryRegister<ICoreMultiValueConverterFactory>()
          ?.AsSingletonOf<CoreMultiValueConverterFactory>();

        registry
           .TryRegister<ICoreValueConverterFactory>()
          ?.AsSingletonOf<CoreValueConverterFactory>();
    }
}
