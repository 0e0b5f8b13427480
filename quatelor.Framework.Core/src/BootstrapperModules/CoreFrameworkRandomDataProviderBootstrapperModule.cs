/*
 * Declares a bootstrapper module that first pulls in the binary operations helper, lock factory
 * and owner token factory modules. It then supplies one register step, which maps
 * ICoreRandomDataProvider to a singleton CoreRandomDataProvider and routes
 * ICoreRandomDataGenerator to that same registration. The step wraps the virtual
 * RegisterRandomDataProvider, so a subclass override changes what the step registers.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Represents an implicit bootstrapper module for <see cref="ICoreFrameworkRandomDataProviderBootstrapperModule" />.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkRandomDataProviderBootstrapperModule))]
public class CoreFrameworkRandomDataProviderBootstrapperModule : CoreBootstrapperModule,
    ICoreFrameworkRandomDataProviderBootstrapperModule
{
    /// <inheritdoc />
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
            throw new ArgumentNullException(nameof(moduleRegistry));

        // Each dependency is declared by calling CoreFramework() again before its Register call in
        // the chain.
        moduleRegistry
            .CoreFramework()
            .RegisterBinaryOperationsHelperModule()
            .CoreFramework()
            .RegisterLockFactoryModule()
            .CoreFramework()
            .RegisterOwnerTokenFactoryModule();
    }

    /// <inheritdoc />
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(RegisterRandomDataProvider);
    }

    /// <summary>
    /// Registers all components of the module to the specified registry.
    /// </summary>
    /// <param name="registry">The registry to register the module components into.</param>
    public virtual void RegisterRandomDataProvider(ICoreIOCRegistry registry)
    {
        if (registry == null)
            throw new ArgumentNullException(nameof(registry));

        // When TryRegister returns null, the ?. skips AsSingletonOf, so this line adds no mapping
        // in that case.
        registry
            .TryRegister<ICoreRandomDataProvider>()?
            .AsSingletonOf<CoreRandomDataProvider>();

        // Routes to the provider interface rather than naming a concrete type, so it relies on the
        // registration made just above.
        registry
            .TryRegister<ICoreRandomDataGenerator>()?
            .AsRouteTo<ICoreRandomDataProvider>();
    }
}
