using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Describes the bootstrapper module of the CollectionFactory package
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkCollectionFactoryBootstrapperModule))]
    public class CoreFrameworkCollectionFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkCollectionFactoryBootstrapperModule
    {
        /// <summary>
        /// Registers this module's dependency modules using the <see cref="ICoreCompositionRoot"/> of this module.
        /// If there are any dependencies, you should override this method and use the <paramref name="moduleRegistry"/> to register other bootstrapper modules.
        /// </summary>
        /// <param name="moduleRegistry">
        /// The registry to register this module's dependency modules to; may not be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// The <paramref name="moduleRegistry"/> argument is null.
        /// </exception>
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            // Checked before any registration so that a null registry fails without partially
            // registering dependencies.
            if (moduleRegistry == null)
                throw new System.ArgumentNullException(nameof(moduleRegistry));

            // Each registration returns the registry, so the CoreFramework() call is repeated to
            // reach the next extension in the chain. These four modules are the dependencies of
            // this module; removing one leaves it unregistered here.
            moduleRegistry.CoreFramework().RegisterEventFactoryModule()
                                          .CoreFramework().RegisterInstancePoolFactoryModule()
                                          .CoreFramework().RegisterReflectionHelperModule()
                                          .CoreFramework().RegisterSuspendableRelayFactoryModule();
        }

        /// <summary>
        /// Gets an enumerable of IOC registration steps for the <see cref="ICoreCompositionRoot"/> of this module
        /// </summary>
        /// <returns>
        /// an enumerable of IOC registration steps for the <see cref="ICoreCompositionRoot"/> of this module
        /// </returns>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            // The step wraps RegisterCollectionFactory, and since the method is an iterator it is
            // invoked only when the caller enumerates the steps. The step is virtual, so
            // overriding RegisterCollectionFactory changes what this step registers.
            yield return this.Step(RegisterCollectionFactory);
        }

        /// <summary>
        /// Registers the core collection factory module with the specified registry.
        /// </summary>
        /// <param name="registry">
        /// The registry to register the module with; may not be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// The <paramref name="registry"/> argument is null.
        /// </exception>
        public virtual void RegisterCollectionFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new System.ArgumentNullException(nameof(registry));

            // The null-conditional means AsSingletonOf runs only when TryRegister returns a
            // non-null builder; on null, nothing is registered and no error is raised. The search
            // includes the ancestors, so an ICoreCollectionFactory registered above is kept.
            registry.TryRegister<ICoreCollectionFactory>(eCoreIOCSearchScope.IncludeAncestors)?
                .AsSingletonOf<CoreCollectionFactory>();
        }
    }
}
