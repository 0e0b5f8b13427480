using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;


namespace quatelor.Framework.BootstrapperModules;


/// <summary>
///   This class implements the bootstrapper module for the
///   core code generator.</summary>
internal sealed class CoreCodeGeneratorBootstrapperModule : CoreBootstrapperModule
{
    /// <summary>
    ///   Registers the code generator state in the instance pool.</summary>
    /// <param name="registry">
    ///   The <see cref="ICoreIOCRegistry"/> instance to register the
    ///   factory in.</param>
    private static void RegisterCodeGeneratorState(ICoreIOCRegistry registry)
    {
        // The state is registered as transient so that the pool below can ask the container for a
        // fresh instance each time it grows; sharing one instance here would let states of
        // different class candidates mix.
        registry
            .Register<CoreCodeGeneratorState>()
            .AsTransient();
    }

    /// <summary>
    ///   Registers the code generator state instance pool.</summary>
    /// <param name="registry">
    ///   The <see cref="ICoreIOCRegistry"/> instance to register the
    ///   factory in.</param>
    private static void RegisterCodeGeneratorStatePool(ICoreIOCRegistry registry)
    {
        // A single pool is shared for the whole container lifetime, so states are reused across
        // candidates and must be reset by the cleanup callback before reuse.
        registry
            .Register<ICoreInstancePool<CoreCodeGeneratorState>>()
            .AsSingletonOf(CreateCodeGeneratorStatePool);
    }

    /// <summary>
    ///   Registers the declarations analyzers.</summary>
    /// <param name="registry">
    ///   The <see cref="ICoreIOCRegistry"/> instance to register the
    ///   factory in.</param>
    private static void RegisterDeclarationAnalyzers(ICoreIOCRegistry registry)
    {
        // The analyzers are singletons and are shared by every candidate, so any per-class data
        // has to live in the passed generator state rather than in analyzer fields.
        registry
            .Register<ICoreLoggerDeclarationAnalyzer>()
            .AsSingletonOf<CoreLoggerDeclarationAnalyzer>();

        registry
            .Register<ICoreInjectorDeclarationAnalyzer>()
            .AsSingletonOf<CoreInjectorDeclarationAnalyzer>();
    }

    /// <summary>
    ///   Registers the source output generator.</summary>
    /// <param name="registry">
    ///   The <see cref="ICoreIOCRegistry"/> instance to register the
    ///   factory in.</param>
    private static void RegisterSourceOutputGenerator(ICoreIOCRegistry registry)
    {
        // Registered as a singleton like the analyzers, so it must keep no per-call data between
        // generated outputs.
        registry
            .Register<ICoreSourceOutputGenerator>()
            .AsSingletonOf<CoreSourceOutputGenerator>();
    }

    /// <summary>
    ///   Registers the declarations.</summary>
    /// <param name="registry">
    ///   The <see cref="ICoreIOCRegistry"/> instance to register the
    ///   factory in.</param>
    private static void RegisterGeneratorDeclarations(ICoreIOCRegistry registry)
    {
        // Declarations are transient because each one is filled with data for a single member or
        // attribute; a shared instance would be overwritten by the next candidate.
        registry
            .Register<ICoreGenerateLoggerAttributeDeclaration>()
            .AsTransientOf<CoreGenerateLoggerAttributeDeclaration>();

        registry
            .Register<ICoreGenerateLoggerPropertyDeclaration>()
            .AsTransientOf<CoreGenerateLoggerPropertyDeclaration>();

        registry
            .Register<ICoreGenerateGetLoggerProductNameMethodDeclaration>()
            .AsTransientOf<CoreGenerateGetLoggerProductNameMethodDeclaration>();

        registry
            .Register<ICoreGenerateGetLoggerProductCodeMethodDeclaration>()
            .AsTransientOf<CoreGenerateGetLoggerProductCodeMethodDeclaration>();

        registry
            .Register<ICoreGenerateInjectorAttributeDeclaration>()
            .AsTransientOf<CoreGenerateInjectorAttributeDeclaration>();

        registry
            .Register<ICoreGenerateInjectorPropertyDeclaration>()
            .AsTransientOf<CoreGenerateInjectorPropertyDeclaration>();

        registry
            .Register<ICoreGenerateInjectorFieldDeclaration>()
            .AsTransientOf<CoreGenerateInjectorFieldDeclaration>();

        registry
            .Register<ICoreConstructorParameterDeclaration>()
            .AsTransientOf<CoreConstructorParameterDeclaration>();
    }

    /// <summary>
    ///   Creates the code generator state pool.</summary>
    /// <param name="factory">
    ///   The <see cref="ICoreIOCFactory"/> instance, used to create the
    ///   instance pool.</param>
    /// <returns>
    ///   The created <see cref="ICoreInstancePool{TContent}"/> instance.</returns>
    private static ICoreInstancePool<CoreCodeGeneratorState> CreateCodeGeneratorStatePool(ICoreIOCFactory factory)
    {
        // The pool factory comes from the instance pool module registered in
        // RegisterDependencyModules; without that module this lookup has nothing to resolve.
        var poolFactory = factory.GetInstanceOf<ICoreInstancePoolFactory>();
        // Resolving the instance factory rather than one instance lets the pool create as many
        // states as it needs, each through the transient registration above.
        var instanceFactory = factory.GetInstanceFactoryOf<CoreCodeGeneratorState>();

        // Cleanup runs when a state goes back to the pool, so a reused state starts without
        // attributes or declarations from the previous class.
        return poolFactory.CreateInstancePool(instanceFactory, cleanup: CoreCodeGeneratorState.Cleanup);
    }

    /// <summary>
    ///   Overridden. Gets the collection of <see cref="ICoreIOCRegisterStep"/>
    ///   instances provided by this <see cref="ICoreBootstrapperModule"/>.</summary>
    /// <returns>
    ///   An <see cref="IEnumerable{CoreIOCRegisterStep}"/> containing the provided
    ///   <see cref="ICoreIOCRegisterStep"/> instances.</returns>
    protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
    {
        // The state is registered before its pool, matching the pool factory's need for the
        // state's instance factory; the other steps have no dependency on each other.
        yield return this.Step(RegisterCodeGeneratorState);
        yield return this.Step(RegisterCodeGeneratorStatePool);
        yield return this.Step(RegisterDeclarationAnalyzers);
        yield return this.Step(RegisterSourceOutputGenerator);
        yield return this.Step(RegisterGeneratorDeclarations);
    }

    /// <summary>
    ///   Overridden. Registers the modules this <see cref="ICoreBootstrapperModule"/>
    ///   depends on.</summary>
    /// <param name="moduleRegistry">
    ///   The <see cref="ICoreBootstrapperModuleRegistry"/> to register the
    ///   modules in.</param>
    protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        //IOC container module (required, as it provides the factories to
        //create the factories for the instance pool and the owner token):
        moduleRegistry
            .CoreFramework()
            .RegisterInstancePoolFactoryModule()
            .CoreFramework()
            .RegisterOwnerTokenFactoryModule();
    }
}
