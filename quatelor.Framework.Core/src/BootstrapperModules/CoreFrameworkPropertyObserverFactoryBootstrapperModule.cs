/*
 * Registers the property observer factory as a singleton and declares the other core framework
 * modules it depends on. RegisterDependencyModules adds the owner token, expression helper,
 * reflection helper, event factory, collection observer factory and suspendable relay factory
 * modules to the module registry. GetRegisterSteps contributes the single registration step.
 */
#nullable enable

using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Represents a default implementation of <see cref="ICoreFrameworkPropertyObserverFactoryBootstrapperModule"/>.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkPropertyObserverFactoryBootstrapperModule))]
    public class CoreFrameworkPropertyObserverFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkPropertyObserverFactoryBootstrapperModule
    {
        #region CoreBootstrapperModule Members

        /// <inheritdoc cref="CoreBootstrapperModule.RegisterDependencyModules(ICoreBootstrapperModuleRegistry)"/>
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry is null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            // Each registration goes back through CoreFramework() before the next one, chaining
            // six dependency module registrations in one expression. Removing a link here removes
            // that module from this module's dependencies.
            moduleRegistry.CoreFramework().RegisterOwnerTokenFactoryModule().CoreFramework()
                          .RegisterExpressionHelperModule().CoreFramework()
                          .RegisterReflectionHelperModule().CoreFramework()
                          .RegisterEventFactoryModule().CoreFramework()
                          .RegisterCollectionObserverFactoryModule().CoreFramework()
                          .RegisterSuspendableRelayFactoryModule();
        }

        /// <inheritdoc cref="CoreBootstrapperModule.GetRegisterSteps()"/>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return Step(RegisterPropertyObserverFactory);
        }

        #endregion
        #region ICoreFrameworkPropertyObserverFactoryBootstrapperModule Members

        /// <inheritdoc cref="ICoreFrameworkPropertyObserverFactoryBootstrapperModule.RegisterPropertyObserverFactory(ICoreIOCRegistry)"/>
        public virtual void RegisterPropertyObserverFactory(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            // No binding is made when TryRegister returns null. Otherwise
            // CorePropertyObserverFactory becomes the singleton behind
            // ICorePropertyObserverFactory.
            registry.TryRegister<ICorePropertyObserverFactory>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CorePropertyObserverFactory>();
        }

        #endregion
    }
}
