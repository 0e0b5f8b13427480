/*
 * Registers ICoreEventFactory as a CoreEventFactory singleton after naming three framework modules
 * it depends on: the event handler interrupt registry, the instance pool factory and the lock
 * factory. One registration step wraps the virtual RegisterEventFactory. The command factory
 * module lists this module among its own dependencies.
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
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkEventFactoryBootstrapperModule))]
    public class CoreFrameworkEventFactoryBootstrapperModule() : CoreBootstrapperModule, ICoreFrameworkEventFactoryBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
            {
                throw new System.ArgumentNullException(nameof(moduleRegistry));
            }

            // The three dependencies are chained in this order, each preceded by its own
            // CoreFramework() call; a null moduleRegistry is rejected before the chain runs.
            moduleRegistry
                .CoreFramework()
                .RegisterEventHandlerInterruptRegistryModule()
                .CoreFramework()
                .RegisterInstancePoolFactoryModule()
                .CoreFramework()
                .RegisterLockFactoryModule()
                ;
        }

    #region ICoreBootstrapperModule Members

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterEventFactory);
        }

    #endregion

    #region ICoreFrameworkEventFactoryBootstrapperModule Members

        public virtual void RegisterEventFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // When TryRegister returns null, the null-conditional skips the singleton binding
            // entirely.
            registry.TryRegister<ICoreEventFactory>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreEventFactory>();
        }

    #endregion
    }
}
