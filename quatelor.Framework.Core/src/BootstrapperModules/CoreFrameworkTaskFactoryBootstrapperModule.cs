using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Bootstrapper module that registers the task factory; the thread factory module depends on it.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkTaskFactoryBootstrapperModule))]
public class CoreFrameworkTaskFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkTaskFactoryBootstrapperModule
{

    #region ICoreDelegateBootstrapperModule Members

    /// <summary>
    /// Only the instance pool factory module is required by this module.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));

        moduleRegistry
            .CoreFramework()
                .RegisterInstancePoolFactoryModule();
    }
    /// <summary>
    /// Returns and the registration steps for this module.
    /// </summary>
    /// <returns>An enumeration of registration steps representing all work needing to be done by this module .</returns>
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // One step only; no ordering between steps is declared.
        yield return this.Step(RegisterTaskFactory);
    }

    #endregion

    #region ICoreFrameworkTaskFactoryBootstrapperModule

    /// <summary>
    /// Registers the <see cref="ICoreTaskFactory"/> interface and any overrides necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to perform the registration.</param>
    public virtual void RegisterTaskFactory(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // A prior registration of ICoreTaskFactory makes TryRegister return null, so this default
        // is skipped.
        registry
            .TryRegister<ICoreTaskFactory>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreTaskFactory>();
    }

    #endregion
}
