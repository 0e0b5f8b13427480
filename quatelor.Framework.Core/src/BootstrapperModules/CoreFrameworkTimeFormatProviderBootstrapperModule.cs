/*
 * Registers CoreTimeFormatProvider as the singleton behind ICoreTimeFormatProvider through one
 * register step, and declares no dependency modules.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkTimeFormatProviderBootstrapperModule))]
    public class CoreFrameworkTimeFormatProviderBootstrapperModule : CoreBootstrapperModule,
        ICoreFrameworkTimeFormatProviderBootstrapperModule
    {
        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterTimeFormatProvider);
        }

        /// <summary>
        /// The method is virtual, so a subclass can replace the binding. A null registry throws
        /// ArgumentNullException, and a null result from TryRegister leaves the interface unbound
        /// by this module.
        /// </summary>
        public virtual void RegisterTimeFormatProvider(ICoreIOCRegistry registry)
        {
            if (registry == null)
                throw new ArgumentNullException(nameof(registry));

            registry.TryRegister<ICoreTimeFormatProvider>(eCoreIOCSearchScope.CurrentLevelOnly)
                ?.AsSingletonOf<CoreTimeFormatProvider>();
        }
    }
}
