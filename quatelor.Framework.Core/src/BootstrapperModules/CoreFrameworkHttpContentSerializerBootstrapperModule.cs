/*
 * Declares the modules this bootstrapper relies on and registers the HTTP content serializer
 * provider in the IoC registry. RegisterDependencyModules names four framework modules.
 * GetRegisterSteps yields a single step, which runs RegisterHttpContentSerializerProvider against
 * the registry.
 */
namespace quatelor.Framework.BootstrapperModules;

using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

using static quatelor.Framework.Enums.eCoreIOCSearchScope;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkHttpContentSerializerBootstrapperModule))]
public class CoreFrameworkHttpContentSerializerBootstrapperModule
    : CoreBootstrapperModule, ICoreFrameworkHttpContentSerializerBootstrapperModule
{
    #region Registrations
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry is null)
        {
            throw new ArgumentNullException(nameof(moduleRegistry));
        }

        // Each Register...Module call is preceded by CoreFramework(), so the four dependencies are
        // chained one after another on the same module registry.
        moduleRegistry.CoreFramework()
            .RegisterHelperStreamInstancePoolModule().CoreFramework()
            .RegisterOwnerTokenFactoryModule().CoreFramework()
            .RegisterSerializerModule().CoreFramework()
            .RegisterStreamSegmentInstancePoolModule();
    }

    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(this.RegisterHttpContentSerializerProvider);
    }
    #endregion

    #region Methods
    public virtual void RegisterHttpContentSerializerProvider(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        // When TryRegister yields null, the ?. skips AsSingletonOf and nothing is added. Otherwise
        // one shared CoreHttpContentSerializerProvider is bound to the interface.
        registry.TryRegister<ICoreHttpContentSerializerProvider>(IncludeAncestors)?
            .AsSingletonOf<CoreHttpContentSerializerProvider>();
    }
    #endregion
}
