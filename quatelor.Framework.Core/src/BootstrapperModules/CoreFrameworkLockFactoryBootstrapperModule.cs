using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Bootstrapper module that registers the lock factory used by the scheduler and thread factory
/// modules.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkLockFactoryBootstrapperModule))]
public class CoreFrameworkLockFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkLockFactoryBootstrapperModule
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
        yield return this.Step(RegisterLockFactory);
    }

    #endregion

    #region ICoreFrameworkLockFactoryBootstrapperModule

    /// <summary>
    /// Registers the <see cref="ICoreLockFactory"/> interface and any overrides necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to perform the registration.</param>
    public virtual void RegisterLockFactory(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // Null from TryRegister means an existing registration stays in place and no singleton is
        // bound.
        registry
            .TryRegister<ICoreLockFactory>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreLockFactory>();
    }

    #endregion
}
