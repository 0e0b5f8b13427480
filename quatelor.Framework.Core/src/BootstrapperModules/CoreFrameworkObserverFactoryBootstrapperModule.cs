/*
 * Registers the default observer factory as a singleton in the IOC registry through one
 * bootstrapper register step. GetRegisterSteps hands RegisterObserverFactory to the bootstrapper,
 * which later calls it with the registry. The method is virtual, so a subclass can replace the
 * registration.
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
    /// Represents a default implementation of <see cref="ICoreFrameworkObserverFactoryBootstrapperModule"/>.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkObserverFactoryBootstrapperModule))]
    public class CoreFrameworkObserverFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkObserverFactoryBootstrapperModule
    {
        #region CoreBootstrapperModule Members

        /// <inheritdoc cref="CoreBootstrapperModule.GetRegisterSteps()"/>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return Step(RegisterObserverFactory);
        }

        #endregion
        #region ICoreFrameworkObserverFactoryBootstrapperModule Members

        /// <inheritdoc cref="ICoreFrameworkObserverFactoryBootstrapperModule.RegisterObserverFactory(ICoreIOCRegistry)"/>
        public virtual void RegisterObserverFactory(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            // The search scope includes ancestor registries. When TryRegister returns null, the
            // null-conditional skips AsSingletonOf, so CoreObserverFactory is not bound and the
            // method ends without error.
            registry.TryRegister<ICoreObserverFactory>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CoreObserverFactory>();
        }

        #endregion
    }
}
