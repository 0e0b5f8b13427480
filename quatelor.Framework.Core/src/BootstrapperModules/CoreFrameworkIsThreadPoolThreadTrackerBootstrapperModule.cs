using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Bootstrapper module that registers the thread-pool-thread tracker; other modules pull it in
/// through RegisterIsThreadPoolThreadTrackerModule.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule))]
public class CoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule
{

    #region ICoreDelegateBootstrapperModule Members

    /// <summary>
    /// Declares the modules that must be registered alongside this one; the tracker itself needs
    /// only the instance pool factory module.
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
        // Single step, so this module needs no SetupDependencies ordering.
        yield return this.Step(RegisterIsThreadPoolThreadTracker);
    }

    #endregion

    #region ICoreFrameworkIsThreadPoolThreadTrackerBootstrapperModule

    /// <summary>
    /// Registers the <see cref="ICoreIsThreadPoolThreadTracker"/> interface and any overrides necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to perform the registration.</param>
    public virtual void RegisterIsThreadPoolThreadTracker(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // TryRegister returns null when the service is already registered in this scope, and the
        // null-conditional then skips the binding, so an earlier override wins.
        registry
            .TryRegister<ICoreIsThreadPoolThreadTracker>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreIsThreadPoolThreadTracker>();
    }

    #endregion
}
