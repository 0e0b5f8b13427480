/*
 * Registers a process start time provider as a singleton and, in a later initialize phase,
 * resolves and initializes it. GetRegisterSteps supplies the registration step and
 * GetInitializeSteps supplies the initialization step. The provider must therefore be registered
 * before InitProcessStartTimeProvider can find it through the factory. If no provider can be
 * resolved at that point, initialization is skipped without error.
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
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    /// <summary>
    /// Represents a default implementation of <see cref="ICoreFrameworkProcessStartTimeProviderBootstrapperModule"/>.
    /// </summary>
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkProcessStartTimeProviderBootstrapperModule))]
    public class CoreFrameworkProcessStartTimeProviderBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkProcessStartTimeProviderBootstrapperModule
    {
        #region CoreBootstrapperModule Members

        /// <inheritdoc cref="CoreBootstrapperModule.GetRegisterSteps()"/>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterProcessStartTimeProvider);
        }

        /// <inheritdoc cref="CoreBootstrapperModule.GetInitializeSteps()"/>
        protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
        {
            // An initialize step takes the IOC factory and a lifetime collection rather than a
            // registry, so it can resolve instances from the earlier registrations.
            yield return this.Step(InitProcessStartTimeProvider);
        }

        #endregion
        #region ICoreFrameworkProcessStartTimeProviderBootstrapperModule Members

        /// <inheritdoc cref="ICoreFrameworkProcessStartTimeProviderBootstrapperModule.RegisterProcessStartTimeProvider(ICoreIOCRegistry)"/>
        public virtual void RegisterProcessStartTimeProvider(ICoreIOCRegistry registry)
        {
            if (registry is null)
                throw new ArgumentNullException(nameof(registry));

            // When TryRegister returns null, AsSingletonOf is not called and this module does not
            // bind CoreProcessStartTimeProvider.
            registry.TryRegister<ICoreProcessStartTimeProvider>(eCoreIOCSearchScope.IncludeAncestors)?.AsSingletonOf<CoreProcessStartTimeProvider>();
        }

        /// <summary>
        /// Initializes the process start time provider, if one is registered.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="lifetimeObjects">The lifetime objects.</param>
        public virtual void InitProcessStartTimeProvider(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
        {
            if (factory is null)
                throw new ArgumentNullException(nameof(factory));

            if(lifetimeObjects is null) 
                throw new ArgumentNullException(nameof(lifetimeObjects));

            // Initialize is called only when TryGetInstanceOf succeeds; otherwise the method
            // returns without doing anything.
            if (factory.TryGetInstanceOf<ICoreProcessStartTimeProvider>(out ICoreProcessStartTimeProvider provider))
            {
                provider.Initialize();
            }
        }

        #endregion
    }
}
