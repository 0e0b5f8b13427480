/*
 * Registers the logging services in the IoC registry and wires logging into the lifetime of the
 * bootstrapped objects. RegisterDependencyModules declares the helper, pool, lock, time,
 * random-data and IoC modules it relies on. GetRegisterSteps yields seven register steps.
 * SetupDependencies adds two ordering rules: the default formatter comes after the concrete
 * formatters, and InitLoggingTargets runs after the IoC module's InitIocHelper. The single
 * initialize step resolves the logging context and pushes a relay token bound to its Flush method
 * into the lifetime objects.
 */
namespace quatelor.Framework.BootstrapperModules;

using System;
using System.Collections.Generic;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

using static quatelor.Framework.Enums.eCoreIOCSearchScope;

[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkLoggingBootstrapperModule))]
public class CoreFrameworkLoggingBootstrapperModule
    : CoreBootstrapperModule, ICoreFrameworkLoggingBootstrapperModule
{
    #region Registrations
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry is null)
        {
            throw new ArgumentNullException(nameof(moduleRegistry));
        }

        moduleRegistry.CoreFramework()
            .RegisterBinaryOperationsHelperModule().CoreFramework()
            .RegisterDataSizeHelperModule().CoreFramework()
            .RegisterHashProcessorProviderModule().CoreFramework()
            .RegisterInstancePoolFactoryModule().CoreFramework()
            .RegisterIocModule().CoreFramework()
            .RegisterLockFactoryModule().CoreFramework()
            .RegisterOwnerTokenFactoryModule().CoreFramework()
            .RegisterRandomDataProviderModule().CoreFramework()
            .RegisterTimeFormatProviderModule().CoreFramework()
            .RegisterTimeProviderModule();
    }

    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // The yield order alone is not relied on for ordering; the constraints that matter are
        // declared in SetupDependencies.
        yield return this.Step(this.RegisterLoggingContext);
        yield return this.Step(this.RegisterLoggingEntryTextFormatters);
        yield return this.Step(this.RegisterDefaultLoggingEntryTextFormatter);
        yield return this.Step(this.RegisterLoggingEventCodeProvider);
        yield return this.Step(this.RegisterLoggingLevelFilter);
        yield return this.Step(this.RegisterLoggingScoreProvider);
        yield return this.Step(this.RegisterLoggingSessionIdProvider);
    }

    protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
    {
        yield return this.Step(this.InitLoggingTargets);
    }

    protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
    {
        if (dependencyTracker is null)
        {
            throw new ArgumentNullException(nameof(dependencyTracker));
        }

        // RegisterDefaultLoggingEntryTextFormatter routes to ICoreLoggingEntryFixedTextFormatter,
        // so the fixed formatter's registration is made to come first.
        _ = dependencyTracker.Call(this.Step(this.RegisterDefaultLoggingEntryTextFormatter))
            .After(this.Step(this.RegisterLoggingEntryTextFormatters));

        // The After overload picks InitIocHelper from the ICoreFrameworkIocBootstrapperModule
        // instance, which is the module added by RegisterIocModule above.
        _ = dependencyTracker.Call(this.Step(this.InitLoggingTargets))
            .After<ICoreFrameworkIocBootstrapperModule>(
                x => this.Step(x.InitIocHelper));
    }
    #endregion

    #region Methods
    public virtual void RegisterLoggingContext(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        // Both interfaces use the same class. ICoreLoggingContext is shared as one singleton,
        // while every resolution of ICoreDedicatedLoggingContext creates a new CoreLoggingContext.
        registry.TryRegister<ICoreLoggingContext>(IncludeAncestors)?.AsSingletonOf<CoreLoggingContext>();
        registry.TryRegister<ICoreDedicatedLoggingContext>(IncludeAncestors)?.AsTransientOf<CoreLoggingContext>();
    }

    public virtual void RegisterLoggingEntryTextFormatters(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        registry.TryRegister<ICoreLoggingEntryFixedTextFormatter>(IncludeAncestors)?
            .AsSingletonOf<CoreLoggingEntryFixedTextFormatter>();

        registry.TryRegister<ICoreLoggingEntryFloatingTextFormatter>(IncludeAncestors)?
            .AsSingletonOf<CoreLoggingEntryFloatingTextFormatter>();
    }

    public virtual void RegisterDefaultLoggingEntryTextFormatter(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        // As a route, resolving ICoreLoggingEntryTextFormatter returns whatever
        // ICoreLoggingEntryFixedTextFormatter resolves to, rather than a separate instance.
        registry.TryRegister<ICoreLoggingEntryTextFormatter>(IncludeAncestors)?
            .AsRouteTo<ICoreLoggingEntryFixedTextFormatter>();
    }

    public virtual void RegisterLoggingEventCodeProvider(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        registry.TryRegister<ICoreLoggingEventCodeProvider>(IncludeAncestors)?
            .AsSingletonOf<CoreLoggingEventCodeProvider>();
    }

    public virtual void RegisterLoggingLevelFilter(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        // The registration result is kept so that its target can be chosen below, depending on
        // whether an editable filter already exists.
        var loggingLevelFilterSuccessor = registry.TryRegister<ICoreLoggingLevelFilter>(IncludeAncestors);

        // A null result means the registration is skipped, and so is the editable-filter wiring.
        if (loggingLevelFilterSuccessor is null)
        {
            return;
        }

        // If an editable filter is already resolvable, the plain filter interface is routed to it,
        // so both interfaces reach one object.
        if (registry.CanGetInstanceOf<ICoreEditableLoggingLevelFilter>())
        {
            loggingLevelFilterSuccessor.AsRouteTo<ICoreEditableLoggingLevelFilter>();
        }
        else
        {
            // Otherwise CoreLoggingLevelFilter becomes a singleton and both interfaces route to
            // it. A level changed through ICoreEditableLoggingLevelFilter is therefore seen
            // through ICoreLoggingLevelFilter.
            registry.TryRegister<CoreLoggingLevelFilter>(IncludeAncestors)?.AsSingleton();
            loggingLevelFilterSuccessor.AsRouteTo<CoreLoggingLevelFilter>();
            // This uses Register rather than TryRegister; this branch is reached only when
            // CanGetInstanceOf reported no editable filter.
            registry.Register<ICoreEditableLoggingLevelFilter>()
                .AsRouteTo<CoreLoggingLevelFilter>();
        }
    }

    public virtual void RegisterLoggingScoreProvider(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        registry.TryRegister<ICoreLoggingScoreProvider>(IncludeAncestors)?
            .AsSingletonOf<CoreLoggingScoreProvider>();
    }

    public virtual void RegisterLoggingSessionIdProvider(ICoreIOCRegistry registry)
    {
        if (registry is null)
        {
            throw new ArgumentNullException(nameof(registry));
        }

        registry.TryRegister<ICoreLoggingSessionIdProvider>(IncludeAncestors)?
            .AsSingletonOf<CoreLoggingSessionIdProvider>();
    }

    /// <summary>
    /// Both arguments are required. The method is ordered after InitIocHelper by SetupDependencies.
    /// </summary>
    public virtual void InitLoggingTargets(
        ICoreIOCFactory factory,
        ICorePushOne<IDisposable> lifetimeObjects)
    {
        if (factory is null)
        {
            throw new ArgumentNullException(nameof(factory));
        }

        if (lifetimeObjects is null)
        {
            throw new ArgumentNullException(nameof(lifetimeObjects));
        }

        var ownerTokenFactory = factory.GetInstanceOf<ICoreOwnerTokenFactory>();
        var loggingContext = factory.GetInstanceOf<ICoreLoggingContext>();

        // The relay token built to call loggingContext.Flush is pushed into lifetimeObjects, which
        // ties the flush to the disposal of those lifetime objects.
        lifetimeObjects.Push(
            ownerTokenFactory.RelayToken.Call(loggingContext.Flush).Create());
    }
    #endregion
}
