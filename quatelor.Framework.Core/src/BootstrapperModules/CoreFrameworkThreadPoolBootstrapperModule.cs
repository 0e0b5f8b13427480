using System;
using System.Collections.Generic;

using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

using quatelor.Framework.Attributes;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Bootstrapper module that registers the system thread pool and routes the default thread pool to it.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkThreadPoolBootstrapperModule))]
    public class CoreFrameworkThreadPoolBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkThreadPoolBootstrapperModule
    {
        /// <summary>
        /// Registers the bootstrapper modules that supply the thread-pool dependencies.
        /// </summary>
        /// <param name="moduleRegistry">The module registry used to declare the dependency modules.</param>
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            // A null registry cannot declare the dependency modules, so the call fails at once
            // with the parameter name rather than partway through the chain.
            if (moduleRegistry == null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            // Each CoreFramework() call returns to the framework scope so the next module can be
            // chained; together these make collection, thread-tracking, lock and task modules
            // available before the thread pool registrations run.
            moduleRegistry.CoreFramework().RegisterCollectionFactoryModule()
                          .CoreFramework().RegisterIsThreadPoolThreadTrackerModule()
                          .CoreFramework().RegisterLockFactoryModule()
                          .CoreFramework().RegisterTaskFactoryModule();
        }

        /// <summary>
        /// Gets the register steps emitted by this bootstrapper module.
        /// </summary>
        /// <returns>The ordered bootstrapper registration steps provided by the module.</returns>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // Both steps are created from this module's own methods; their order here is not what
            // decides execution, SetupDependencies does.
            yield return this.Step(RegisterThreadPools);
            yield return this.Step(RegisterDefaultThreadPool);
        }

        /// <summary>
        /// Orders the register steps of this bootstrapper module.
        /// </summary>
        /// <param name="dependencyTracker">The bootstrapper dependency tracker used to record the step order.</param>
        protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
        {
            if (dependencyTracker == null)
                throw new ArgumentNullException(nameof(dependencyTracker));

            // The route to ICoreSystemThreadPool only resolves if that service is registered, so
            // the default pool step must run after the system pool step.
            dependencyTracker.Call(this.Step(RegisterDefaultThreadPool)).After(this.Step(RegisterThreadPools));
        }
        /// <summary>
        /// Registers thread pools into the Core IOC registry.
        /// </summary>
        /// <param name="registry">The Core IOC registry to populate.</param>
        public virtual void RegisterThreadPools(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            // TryRegister yields null when ICoreSystemThreadPool cannot be registered here, and
            // the null-conditional then skips the singleton binding instead of throwing.
            registry.TryRegister<ICoreSystemThreadPool>()?.AsSingletonOf<CoreSystemThreadPool>();
        }
        /// <summary>
        /// Registers the default thread pool into the Core IOC registry.
        /// </summary>
        /// <param name="registry">The Core IOC registry to populate.</param>
        public virtual void RegisterDefaultThreadPool(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            // ICoreThreadPool is routed, not bound to a separate instance, so resolving the
            // default pool gives whatever ICoreSystemThreadPool resolves to; the null-conditional
            // again skips this when TryRegister yields null.
            registry.TryRegister<ICoreThreadPool>()?.AsRouteTo<ICoreSystemThreadPool>();
        }
    }
}
