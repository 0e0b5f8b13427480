/*
 * Supplies a single registration step that binds ICoreBootstrapperHostProvider to a
 * CoreBootstrapperHostProvider singleton, and declares no dependency modules.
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
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkBootstrapperHostProviderBootstrapperModule))]
    public class CoreFrameworkBootstrapperHostProviderBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkBootstrapperHostProviderBootstrapperModule
    {
    #region ICoreBootstrapperModule Members

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterBootstrapperHostProvider);
        }

    #endregion

    #region ICoreFrameworkBootstrapperHostProviderBootstrapperModule Members

        /// <summary>
        /// Public and virtual, so a derived module can bind another host provider type while
        /// reusing the step that GetRegisterSteps yields.
        /// </summary>
        public virtual void RegisterBootstrapperHostProvider(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // A null from TryRegister, called with the CurrentLevelOnly search scope, makes the
            // null-conditional skip AsSingletonOf, so no binding is added.
            registry.TryRegister<ICoreBootstrapperHostProvider>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreBootstrapperHostProvider>();
        }

    #endregion
    }
}
