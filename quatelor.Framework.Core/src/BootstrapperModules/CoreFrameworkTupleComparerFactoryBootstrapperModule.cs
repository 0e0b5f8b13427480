/*
 * Registers CoreTupleComparerFactory as the singleton for ICoreTupleComparerFactory, after
 * declaring the reflection helper module as a dependency.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkTupleComparerFactoryBootstrapperModule))]
    public class CoreFrameworkTupleComparerFactoryBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkTupleComparerFactoryBootstrapperModule
    {
        /// <summary>
        /// The argument is checked first, so a null module registry throws ArgumentNullException;
        /// otherwise only the reflection helper module from the CoreFramework group is added.
        /// </summary>
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
                throw new ArgumentNullException(nameof(moduleRegistry));

            moduleRegistry
                .CoreFramework()
                .RegisterReflectionHelperModule();
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterTupleComparerFactory);
        }

        public virtual void RegisterTupleComparerFactory(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            // Because of the ?., AsSingletonOf runs only when TryRegister returns an object; a
            // null result leaves this interface without a binding from this module.
            registry.TryRegister<ICoreTupleComparerFactory>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreTupleComparerFactory>();
        }
    }
}
