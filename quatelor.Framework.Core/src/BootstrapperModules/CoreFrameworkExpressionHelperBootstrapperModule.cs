/*
 * Registers the expression helper as a container singleton, and declares the helper stream
 * instance pool and instance pool factory modules as its dependencies. The dependencies are
 * declared in RegisterDependencyModules, and the one registration runs as the step that
 * GetRegisterSteps yields.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
    [CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkExpressionHelperBootstrapperModule))]
    public class CoreFrameworkExpressionHelperBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkExpressionHelperBootstrapperModule
    {
        protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
        {
            if(moduleRegistry == null)
            {
                throw new ArgumentNullException(nameof(moduleRegistry));
            }

            // Declares the helper stream pool module, which itself depends on the instance pool
            // factory module. It also declares that factory module directly.
            moduleRegistry
                .CoreFramework()
                .RegisterHelperStreamInstancePoolModule()
                .CoreFramework()
                .RegisterInstancePoolFactoryModule()
                ;
        }

        protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
        {
            yield return this.Step(RegisterExpressionsHelper);
        }

        public virtual void RegisterExpressionsHelper(ICoreIOCRegistry registry)
        {
            if(registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // ICoreExpressionHelper resolves to one shared CoreExpressionHelper; if TryRegister
            // returns null, the binding is skipped.
            registry
                .TryRegister<ICoreExpressionHelper>()?
                .AsSingletonOf<CoreExpressionHelper>()
                ;
        }
    }
}
