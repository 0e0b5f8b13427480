/*
 * Declares a bootstrapper module that depends on the collection helper and instance pool factory
 * modules. Through a single register step it maps ICoreSequenceDependencyTrackerFactory to a
 * singleton CoreSequenceDependencyTrackerFactory. The step wraps the virtual
 * RegisterSequenceDependencyTrackerFactory, so a subclass override replaces the registration.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Represents an implicit bootstrapper module for
/// <see cref="ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule" />.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule))]
public class CoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule : CoreBootstrapperModule,
    ICoreFrameworkSequenceDependencyTrackerFactoryBootstrapperModule
{
    /// <inheritdoc />
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
            throw new ArgumentNullException(nameof(moduleRegistry));

        // Dependency modules are declared here, apart from the register step, with CoreFramework()
        // repeated before each Register call.
        moduleRegistry
            .CoreFramework()
            .RegisterCollectionHelperModule()
            .CoreFramework()
            .RegisterInstancePoolFactoryModule();
    }

    /// <inheritdoc />
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // Iterator yielding one step; the delegate binds to the virtual method, so an override
        // runs when the step is executed.
        yield return this.Step(RegisterSequenceDependencyTrackerFactory);
    }

    /// <summary>
    /// Registers all components of the module to the specified registry.
    /// </summary>
    /// <param name="registry">The registry to register the module components into.</param>
    public virtual void RegisterSequenceDependencyTrackerFactory(ICoreIOCRegistry registry)
    {
        if (registry == null)
            throw new ArgumentNullException(nameof(registry));

        // If TryRegister returns null, the ?. skips AsSingletonOf and nothing is added here.
        registry
            .TryRegister<ICoreSequenceDependencyTrackerFactory>()?
            .AsSingletonOf<CoreSequenceDependencyTrackerFactory>();
    }
}
