/*
 * Declares one dependency module and one registration step that binds ICoreBinaryOperationsHelper
 * to a CoreBinaryOperationsHelper singleton. RegisterDependencyModules asks for the instance pool
 * factory module. GetRegisterSteps wraps the public virtual registration method as a step, so a
 * subclass can swap the bound type without touching the step list.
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
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkBinaryOperationsHelperBootstrapperModule))]
    public class CoreFrameworkBinaryOperationsHelperBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkBinaryOperationsHelperBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if (moduleRegistry == null)
            {
                throw new System.ArgumentNullException(nameof(moduleRegistry));
            }

            // The chain starts at CoreFramework(), and the instance pool factory module is the
            // only dependency requested here.
            moduleRegistry
                .CoreFramework()
                .RegisterInstancePoolFactoryModule()
                ;
        }

    #region ICoreBootstrapperModule Members

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterBinaryOperationsHelper);
        }

    #endregion

    #region ICoreFrameworkBinaryOperationsHelperBootstrapperModule Members

        public virtual void RegisterBinaryOperationsHelper(ICoreIOCRegistry registry)
        {
            if (registry == null)
            {
                throw new System.ArgumentNullException(nameof(registry));
            }

            // When TryRegister returns null, the null-conditional operator skips AsSingletonOf and
            // nothing is bound.
            registry.TryRegister<ICoreBinaryOperationsHelper>(eCoreIOCSearchScope.CurrentLevelOnly)?.AsSingletonOf<CoreBinaryOperationsHelper>();
        }

    #endregion
    }
}
