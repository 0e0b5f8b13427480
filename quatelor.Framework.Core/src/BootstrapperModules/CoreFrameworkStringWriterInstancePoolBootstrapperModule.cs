/*
 * Registers a singleton pool of ICoreStringWriter instances and exposes it under three interfaces.
 * RegisterDependencyModules declares the instance pool factory module as a dependency. The single
 * register step binds the concrete pool first and then routes the two general pool interfaces to
 * it.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkStringWriterInstancePoolBootstrapperModule))]
    public class CoreFrameworkStringWriterInstancePoolBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkStringWriterInstancePoolBootstrapperModule
    {
        /// <summary>
        /// A null module registry throws ArgumentNullException; otherwise the only module added is
        /// the instance pool factory module, reached through the CoreFramework group.
        /// </summary>
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            moduleRegistry
                .CoreFramework()
                .RegisterInstancePoolFactoryModule();
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterStringWriterInstancePool);
        }

        public virtual void RegisterStringWriterInstancePool(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreStringWriterInstancePool>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreStringWriterInstancePool>();

            // Both general pool interfaces route to ICoreStringWriterInstancePool instead of
            // naming CoreStringWriterInstancePool, so they depend on that interface's registration
            // rather than on a concrete class.
            registry.TryRegister<ICoreInstancePoolDisposable<ICoreStringWriter>>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsRouteTo<ICoreStringWriterInstancePool>();

            registry.TryRegister<ICoreInstancePoolBase<ICoreStringWriter>>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsRouteTo<ICoreStringWriterInstancePool>();
        }
    }
}
