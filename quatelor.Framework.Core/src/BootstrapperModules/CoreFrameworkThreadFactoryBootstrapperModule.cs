using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Bootstrapper module that registers the thread factory used by the task scheduler module.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkThreadFactoryBootstrapperModule))]
public class CoreFrameworkThreadFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkThreadFactoryBootstrapperModule
{

    #region ICoreDelegateBootstrapperModule Members

    /// <summary>
    /// The thread factory relies on collections, the thread-pool tracker, locks, tasks and a time
    /// provider, so each of their modules is pulled in here.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));

        moduleRegistry
            .CoreFramework()
                .RegisterCollectionFactoryModule()
                .CoreFramework().RegisterIsThreadPoolThreadTrackerModule()
                .CoreFramework().RegisterLockFactoryModule()
                .CoreFramework().RegisterTaskFactoryModule()
                .CoreFramework().RegisterTimeProviderModule();
    }
    /// <summary>
    /// Returns and the registration steps for this module.
    /// </summary>
    /// <returns>An enumeration of registration steps representing all work needing to be done by this module .</returns>
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // One step only; no ordering between steps is declared.
        yield return this.Step(RegisterThreadFactory);
    }

    #endregion

    #region ICoreFrameworkThreadFactoryBootstrapperModule

    /// <summary>
    /// Registers the <see cref="ICoreThreadFactory"/> interface and any overrides necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to perform the registration.</param>
    public virtual void RegisterThreadFactory(ICoreIOCRegistry registry)
    {
        if(registry == null) throw new ArgumentNullException(nameof(registry));

        // Binds CoreThreadFactory as a singleton only when no ICoreThreadFactory is already
        // registered in this scope.
        registry
            .TryRegister<ICoreThreadFactory>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreThreadFactory>();
    }

    #endregion
}
