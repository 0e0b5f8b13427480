/*
 * Registers the command factory and its two companion services after naming five framework modules
 * it depends on: the dispatcher, event, lock and owner-token factories and the time provider.
 * GetRegisterSteps yields three steps: adapter, then initiator, then factory. Each step wraps a
 * public virtual method that binds one interface to a singleton in the given registry. Every
 * method rejects a null registry with ArgumentNullException before touching it.
 */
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
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkCommandFactoryBootstrapperModule))]
    public class CoreFrameworkCommandFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkCommandFactoryBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
            {
                throw new System.ArgumentNullException(nameof(moduleRegistry));
            }

            // CoreFramework() is called again before each Register...Module call, and the chain
            // adds the five dependencies in the order listed.
            moduleRegistry
                .CoreFramework()
                .RegisterDispatcherFactoryModule()
                .CoreFramework()
                .RegisterEventFactoryModule()
                .CoreFramework()
                .RegisterLockFactoryModule()
                .CoreFramework()
                .RegisterOwnerTokenFactoryModule()
                .CoreFramework()
                .RegisterTimeProviderModule()
                ;
        }

    #region ICoreBootstrapperModule Members

        /// <summary>
        /// The iterator is lazy, so each step is created only when the caller advances. The yield
        /// order fixes adapter, initiator, factory as the order in which the steps are produced.
        /// </summary>
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterCommandFactoryAdapter);
            yield return this.Step(RegisterCommandFactoryInitiator);
            yield return this.Step(RegisterCommandFactory);
        }

    #endregion

    #region ICoreFrameworkCommandFactoryBootstrapperModule Members

        public virtual void RegisterCommandFactoryAdapter(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // A null from TryRegister skips the binding through the null-conditional operator; the
            // two methods below repeat the same pattern.
            registry.TryRegister<ICoreCommandFactoryAdapter>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreCommandFactoryAdapter>();
        }

        public virtual void RegisterCommandFactoryInitiator(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            registry.TryRegister<ICoreCommandFactoryInitiator>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreCommandFactoryInitiator>();
        }

        public virtual void RegisterCommandFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            registry.TryRegister<ICoreCommandFactory>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreCommandFactory>();
        }

    #endregion
    }
}
