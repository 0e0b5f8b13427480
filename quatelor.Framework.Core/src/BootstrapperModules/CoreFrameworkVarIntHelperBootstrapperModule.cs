/*
 * Declares the instance pool factory module as a dependency of this module, then, in its single
 * register step, maps ICoreVarIntHelper to a CoreVarIntHelper singleton.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkVarIntHelperBootstrapperModule))]
public class CoreFrameworkVarIntHelperBootstrapperModule :
    CoreBootstrapperModule
  , ICoreFrameworkVarIntHelperBootstrapperModule
{
    /// <summary>
    /// Hook to register sub-modules.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));

        // Auto registration:
        moduleRegistry
           .CoreFramework()
           .RegisterInstancePoolFactoryModule();
    }

    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(RegisterVarIntHelper);
    }

    /// <summary>
    /// Virtual, so a derived module can replace or extend the VarIntHelper registration; a null
    /// registry throws ArgumentNullException.
    /// </summary>
    public virtual void RegisterVarIntHelper(ICoreIOCRegistry registry)
    {if(registry == null) throw new ArgumentNullException(nameof(registry));
        
        // If TryRegister yields null, the ?. skips AsSingletonOf, so this call adds no mapping.
        registry
           .TryRegister<ICoreVarIntHelper>()
          ?.AsSingletonOf<CoreVarIntHelper>();
    }
}
