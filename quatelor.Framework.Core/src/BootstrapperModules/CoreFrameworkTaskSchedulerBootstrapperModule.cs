using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Registers the system task scheduler and its operator factory, plus the default interfaces that
/// route to them.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkTaskSchedulerBootstrapperModule))]
public class CoreFrameworkTaskSchedulerBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkTaskSchedulerBootstrapperModule
{

    #region ICoreDelegateBootstrapperModule Members

    /// <summary>
    /// The scheduler stack needs locks, owner tokens, threads, the thread pool and a time provider
    /// registered first.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));

        moduleRegistry
            .CoreFramework()
                .RegisterLockFactoryModule()
                .CoreFramework().RegisterOwnerTokenFactoryModule()
                .CoreFramework().RegisterThreadFactoryModule()
                .CoreFramework().RegisterThreadPoolModule()
                .CoreFramework().RegisterTimeProviderModule();
    }
    /// <summary>
    /// Returns and the registration steps for this module.
    /// </summary>
    /// <returns>An enumeration of registration steps representing all work needing to be done by this module .</returns>
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // The yield order here does not fix execution order; SetupDependencies does.
        yield return this.Step(RegisterTaskSchedulerOperatorFactories);
        yield return this.Step(RegisterDefaultTaskSchedulerOperatorFactory);
        yield return this.Step(RegisterTaskSchedulers);
        yield return this.Step(RegisterDefaultTaskScheduler);
    }
    /// <summary>
    /// Sets up the <see cref="ICoreBootstrapperDependencyTracker"/> to track bootstrapper and IOC Registration dependencies.
    /// </summary>
    /// <param name="dependencyTracker">A <see cref="CoreBootstrapperDependencyTracker"/> that manages dependencies between steps in the IOC container initialization process.</param>
    protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
    {
        if (dependencyTracker == null) throw new ArgumentNullException(nameof(dependencyTracker));

        // Order of initialization :
        // - Setup Task Scheduler Operator Factories
        //      => Setup default Task Scheduler Operator Factory
        //              => Setup Task Schedulers
        //                      => Setup default Task Scheduler

        dependencyTracker
            .Call(this.Step(RegisterDefaultTaskSchedulerOperatorFactory))
            .After(this.Step(RegisterTaskSchedulerOperatorFactories));

        // The default scheduler routes to ICoreSystemTaskScheduler, so that registration must
        // exist before the route is added.
        dependencyTracker
            .Call(this.Step(RegisterDefaultTaskScheduler))
            .After(this.Step(RegisterTaskSchedulers));

        // Together with the first rule this gives a full chain: operator factories, default
        // operator factory, schedulers, default scheduler.
        dependencyTracker
            .Call(this.Step(RegisterDefaultTaskSchedulerOperatorFactory))
            .Before(this.Step(RegisterTaskSchedulers));
    }

    #endregion

    #region ICoreTaskSchedulerBootstrapperModule Members

    /// <summary>
    /// Registers all <see cref="ICoreSystemTaskSchedulerOperatorFactory"/> used by the framework and any override necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to register the <see cref="ICoreSystemTaskSchedulerOperatorFactory"/>.</param>
    public virtual void RegisterTaskSchedulerOperatorFactories(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // Skipped when an operator factory is already registered, which keeps a replacement from
        // being overwritten.
        registry
            .TryRegister<ICoreSystemTaskSchedulerOperatorFactory>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreSystemTaskSchedulerOperatorFactory>();
    }
    /// <summary>
    /// Registers the default <see cref="ICoreTaskSchedulerOperatorFactory"/> used when no specific operator factory is replaced.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to register the <see cref="ICoreTaskSchedulerOperatorFactory"/>.</param>
    public virtual void RegisterDefaultTaskSchedulerOperatorFactory(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // Routes the general interface to the system one, so both resolve to the same
        // registration; it is not a second singleton.
        registry
            .TryRegister<ICoreTaskSchedulerOperatorFactory>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsRouteTo<ICoreSystemTaskSchedulerOperatorFactory>();
    }
    /// <summary>
    /// Registers all core <see cref="ICoreTaskScheduler"/> used by the framework and any override necessary.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to register the <see cref="ICoreTaskScheduler"/>.</param>
    public virtual void RegisterTaskSchedulers(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // Null from TryRegister leaves an existing scheduler registration untouched.
        registry
            .TryRegister<ICoreSystemTaskScheduler>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsSingletonOf<CoreSystemTaskScheduler>();
    }
    /// <summary>
    /// Registers the default <see cref="ICoreTaskScheduler"/> used when no specific scheduler is replaced.
    /// </summary>
    /// <param name="registry">The <see cref="ICoreIOCRegistry"/> in which to register the <see cref="ICoreTaskScheduler"/>.</param>
    public virtual void RegisterDefaultTaskScheduler(ICoreIOCRegistry registry)
    {
        if (registry == null) throw new ArgumentNullException(nameof(registry));

        // Requests for ICoreTaskScheduler resolve through ICoreSystemTaskScheduler, whichever
        // implementation is registered for it.
        registry
            .TryRegister<ICoreTaskScheduler>(eCoreIOCSearchScope.IncludeAncestors)?
            .AsRouteTo<ICoreSystemTaskScheduler>();
    }

    #endregion
}
