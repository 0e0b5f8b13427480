/*
 * Registers the suspendable relay factory as a singleton after declaring two dependency modules:
 * the instance pool factory and the lock factory.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkSuspendableRelayFactoryBootstrapperModule))]
    public class CoreFrameworkSuspendableRelayFactoryBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkSuspendableRelayFactoryBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            // CoreFramework() is called a second time on the value that
            // RegisterInstancePoolFactoryModule returns, which is how the chain reaches the lock
            // factory module; the two modules are added in this order.
            moduleRegistry
                .CoreFramework()
                .RegisterInstancePoolFactoryModule()
                .CoreFramework()
                .RegisterLockFactoryModule();
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterSuspendableRelayFactory);
        }

        public virtual void RegisterSuspendableRelayFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            // If TryRegister yields null, the ?. skips AsSingletonOf and this module makes no
            // binding.
            registry.TryRegister<ICoreSuspendableRelayFactory>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreSuspendableRelayFactory>();
        }
    }
}
