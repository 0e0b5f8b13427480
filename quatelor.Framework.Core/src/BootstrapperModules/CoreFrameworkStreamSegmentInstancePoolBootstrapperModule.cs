/*
 * Declares a bootstrapper module that depends on the instance pool factory and stream factory
 * modules. It registers CoreStreamSegmentInstancePool as a singleton for
 * ICoreStreamSegmentInstancePool. Two further pool interfaces over ICoreStreamSegment are routed
 * to that registration instead of naming a type of their own.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// Represents an implicit bootstrapper module for
/// <see cref="ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule" />.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule))]
public class CoreFrameworkStreamSegmentInstancePoolBootstrapperModule : CoreBootstrapperModule,
    ICoreFrameworkStreamSegmentInstancePoolBootstrapperModule
{
    /// <inheritdoc />
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
            throw new ArgumentNullException(nameof(moduleRegistry));

        // Both dependency modules are declared in one chain, with CoreFramework() repeated before
        // each Register call.
        moduleRegistry
            .CoreFramework()
            .RegisterInstancePoolFactoryModule()
            .CoreFramework()
            .RegisterStreamFactoryModule();
    }

    /// <inheritdoc />
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        yield return this.Step(RegisterStreamSegmentInstancePool);
    }

    /// <summary>
    /// Registers all components of the module to the specified registry.
    /// </summary>
    /// <param name="registry">The registry to register the module components into.</param>
    public virtual void RegisterStreamSegmentInstancePool(ICoreIOCRegistry registry)
    {
        if (registry == null)
            throw new ArgumentNullException(nameof(registry));

        // Only registration here that names a concrete type; the two routes below point at it. A
        // null result from TryRegister makes the ?. skip the call.
        registry
            .TryRegister<ICoreStreamSegmentInstancePool>()?
            .AsSingletonOf<CoreStreamSegmentInstancePool>();

        // Routes the disposable pool interface for stream segments to the pool registration above.
        registry
            .TryRegister<ICoreInstancePoolDisposable<ICoreStreamSegment>>()?
            .AsRouteTo<ICoreStreamSegmentInstancePool>();

        // Same routing for the base pool interface; like the line above, it adds nothing when
        // TryRegister returns null.
        registry
            .TryRegister<ICoreInstancePoolBase<ICoreStreamSegment>>()?
            .AsRouteTo<ICoreStreamSegmentInstancePool>();
    }
}
