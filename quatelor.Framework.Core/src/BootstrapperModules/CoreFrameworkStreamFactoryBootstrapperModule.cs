using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Represents an implicit bootstrapper module for <see cref="ICoreFrameworkStreamFactoryBootstrapperModule" />.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkStreamFactoryBootstrapperModule))]
public class CoreFrameworkStreamFactoryBootstrapperModule : CoreBootstrapperModule,
    ICoreFrameworkStreamFactoryBootstrapperModule
{
    /// <inheritdoc />
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // This module does not override RegisterDependencyModules, so it pulls in no other modules
        // here; its only step is the stream factory registration.
        yield return this.Step(RegisterStreamFactory);
    }

    /// <summary>
    /// Registers all components of the module to the specified registry.
    /// </summary>
    /// <param name="registry">The registry to register the module components into.</param>
    public virtual void RegisterStreamFactory(ICoreIOCRegistry registry)
    {
        if (registry == null)
            throw new ArgumentNullException(nameof(registry));

        // If TryRegister returns null, the null-conditional skips the binding; otherwise the
        // stream factory is registered as a single shared instance.
        registry
            .TryRegister<ICoreStreamFactory>()?
            .AsSingletonOf<CoreStreamFactory>();
    }
}
