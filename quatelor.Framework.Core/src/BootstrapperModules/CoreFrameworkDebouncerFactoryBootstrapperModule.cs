/*
 * Registers the debouncer factory in the IOC registry through one register step, so
 * ICoreDebouncerFactory resolves to a single shared CoreDebouncerFactory.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkDebouncerFactoryBootstrapperModule))]
public class CoreFrameworkDebouncerFactoryBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkDebouncerFactoryBootstrapperModule
{
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(RegisterDebouncerFactory);
    }

    public virtual void RegisterDebouncerFactory(ICoreIOCRegistry registry)
    {
        if (registry == null)
        {
            throw new ArgumentNullException("registry");
        }
        // When TryRegister returns null, the null-conditional call skips the singleton binding and
        // leaves the registry unchanged.
        registry.TryRegister<ICoreDebouncerFactory>()?.AsSingletonOf<CoreDebouncerFactory>();
    }
}
