/*
 * Binds ICoreDataSizeHelper to a CoreDataSizeHelper singleton through one registration step, with
 * no dependency modules declared.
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
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkDataSizeHelperBootstrapperModule))]
    public class CoreFrameworkDataSizeHelperBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkDataSizeHelperBootstrapperModule
    {
    #region ICoreBootstrapperModule Members

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterDataSizeHelper);
        }

    #endregion

    #region ICoreFrameworkDataSizeHelperBootstrapperModule Members

        /// <summary>
        /// Virtual, so a derived module can substitute another helper type; it throws
        /// ArgumentNullException for a null registry before any registration.
        /// </summary>
        public virtual void RegisterDataSizeHelper(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // If TryRegister returns null, the null-conditional skips AsSingletonOf; otherwise the
            // singleton is bound using the CurrentLevelOnly search scope.
            registry.TryRegister<ICoreDataSizeHelper>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreDataSizeHelper>();
        }

    #endregion
    }
}
