/*
 * Registers the system time provider as a singleton and routes ICoreTimeProvider to it. The
 * process start time provider module is declared as a dependency, and the one register step binds
 * the concrete provider before the general interface.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkTimeProviderBootstrapperModule))]
    public class CoreFrameworkTimeProviderBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkTimeProviderBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            moduleRegistry
                .CoreFramework()
                .RegisterProcessStartTimeProviderModule();
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterTimeProvider);
        }

        public virtual void RegisterTimeProvider(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreSystemTimeProvider>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreSystemTimeProvider>();

            // ICoreTimeProvider is routed to ICoreSystemTimeProvider rather than bound to
            // CoreSystemTimeProvider directly, so it follows that interface's registration instead
            // of naming a class.
            registry.TryRegister<ICoreTimeProvider>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsRouteTo<ICoreSystemTimeProvider>();
        }
    }
}
