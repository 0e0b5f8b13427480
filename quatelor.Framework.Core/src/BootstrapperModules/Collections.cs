/*
 * Declares three bootstrapper modules that follow one pattern. RegisterDependencyModules asks the
 * module registry for the framework modules a service needs. GetRegisterSteps yields one step
 * wrapping a public virtual register method. That method binds one service interface to a
 * singleton implementation. The three services are the collection helper, the collection observer
 * factory and the collection sort specification factory.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Helpers;

#endregion

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// The attribute links this module to ICoreFrameworkCollectionHelperBootstrapperModule, the
/// interface it also implements.
/// </summary>
[Attributes.CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkCollectionHelperBootstrapperModule))]
public class CoreFrameworkCollectionHelperBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkCollectionHelperBootstrapperModule
{
    /// <summary>
    /// Only the instance pool factory module is requested; a null registry throws before anything
    /// is requested.
    /// </summary>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));
        // The chain's result is discarded with _ =, since only the registration side effect is
        // used.
        _ = moduleRegistry.CoreFramework()
                          .RegisterInstancePoolFactoryModule();
    }

    protected override IEnumerable<Models.ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // Being an iterator, nothing here runs until the caller enumerates the sequence, which
        // then holds exactly one step.
        yield return this.Step(this.RegisterCollectionHelper);
    }

    /// <summary>
    /// Public and virtual, so a derived module can override which ICoreCollectionHelper
    /// implementation gets bound.
    /// </summary>
    public virtual void RegisterCollectionHelper(ICoreIOCRegistry registry)
    {
        if(registry == null) throw new ArgumentNullException(nameof(registry));
        // When TryRegister yields null, the ?. operator skips AsSingletonOf, so no binding is made
        // and no exception is raised.
        registry.TryRegister<ICoreCollectionHelper>()
                    ?.AsSingletonOf<CoreCollectionHelper>();
    }
}

[Attributes.CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkCollectionObserverFactoryBootstrapperModule))]
public class CoreFrameworkCollectionObserverFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkCollectionObserverFactoryBootstrapperModule
{
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));
        // CoreFramework() is called again on each result to reach the next Register...Module
        // method; this observer factory module requests eight modules, the most in this file.
        _ = moduleRegistry.CoreFramework()
                          .RegisterCollectionFactoryModule().CoreFramework()
                          .RegisterCollectionHelperModule().CoreFramework()
                          .RegisterCollectionSortSpecificationFactoryModule().CoreFramework()
                          .RegisterEventFactoryModule().CoreFramework()
                          .RegisterExpressionHelperModule().CoreFramework()
                          .RegisterInstancePoolFactoryModule().CoreFramework()
                          .RegisterOwnerTokenFactoryModule().CoreFramework()
                          .RegisterReflectionHelperModule();
    }

    protected override IEnumerable<Models.ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(this.RegisterCollectionObserverFactory);
    }

    public virtual void RegisterCollectionObserverFactory(ICoreIOCRegistry registry)
    {
        if(registry == null) throw new ArgumentNullException(nameof(registry));
        registry.TryRegister<ICoreCollectionObserverFactory>()
                    ?.AsSingletonOf<CoreCollectionObserverFactory>();
    }
}

[Attributes.CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule))]
public class CoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkCollectionSortSpecificationFactoryBootstrapperModule
{
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if(moduleRegistry == null) throw new ArgumentNullException(nameof(moduleRegistry));
        // The sort specification factory needs three modules: event factory, expression helper and
        // suspendable relay factory.
        _ = moduleRegistry.CoreFramework()
                          .RegisterEventFactoryModule().CoreFramework()
                          .RegisterExpressionHelperModule().CoreFramework()
                          .RegisterSuspendableRelayFactoryModule();
    }

    protected override IEnumerable<Models.ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(this.RegisterCollectionSortSpecificationFactory);
    }

    public virtual void RegisterCollectionSortSpecificationFactory(ICoreIOCRegistry registry)
    {
        if(registry == null) throw new ArgumentNullException(nameof(registry));
        // Binds ICoreCollectionSortSpecifictaionFactory as a singleton only when TryRegister
        // returns a registration.
        registry.TryRegister<ICoreCollectionSortSpecifictaionFactory>()
                    ?.AsSingletonOf<CoreCollectionSortSpecifictaionFactory>();
    }
}
