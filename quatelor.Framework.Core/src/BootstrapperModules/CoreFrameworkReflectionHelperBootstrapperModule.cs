using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Represents an implicit bootstrapper module for <see cref="ICoreFrameworkReflectionHelperBootstrapperModule" />.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkReflectionHelperBootstrapperModule))]
public class CoreFrameworkReflectionHelperBootstrapperModule : CoreBootstrapperModule,
    ICoreFrameworkReflectionHelperBootstrapperModule
{
    /// <inheritdoc />
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
            throw new ArgumentNullException(nameof(moduleRegistry));

        // The collection helper module is the only dependency, and it is registered before the
        // reflection helper.
        moduleRegistry
            .CoreFramework()
            .RegisterCollectionHelperModule();
    }

    /// <inheritdoc />
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // The single step registers one component, so this module adds only the reflection helper.
        yield return this.Step(RegisterReflectionHelper);
    }

    /// <summary>
    /// Registers all components of the module to the specified registry.
    /// </summary>
    /// <param name="registry">The registry to register the module components into.</param>
    public virtual void RegisterReflectionHelper(ICoreIOCRegistry registry)
    {
        if (registry == null)
            throw new ArgumentNullException(nameof(registry));

        // When TryRegister returns null, the null-conditional skips the singleton binding without
        // throwing.
        registry
            .TryRegister<ICoreReflectionHelper>()?
            .AsSingletonOf<CoreReflectionHelper>();
    }
}
