/*
 * Registry view handed to one calling module. Each registration goes into the module set's shared
 * registry, the set's module for the resulting registration is fetched, and a dependency from the
 * caller to that module is recorded. Implicit-interface and self-mapped requests are routed
 * through the explicit-type overloads, so each successful request records one dependency.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

internal sealed class CoreBootstrapperModuleRegistryRelay : ICoreBootstrapperModuleRegistry
{
    private readonly CoreBootstrapperModuleSet _moduleSet;

    private readonly ICoreBootstrapperModule _caller;

    internal CoreBootstrapperModuleRegistryRelay(CoreBootstrapperModuleSet moduleSet, ICoreBootstrapperModule caller)
    {
        _moduleSet = moduleSet;

        _caller = caller;

        // Done in the constructor so the caller is in the set even if it registers nothing.
        _moduleSet.AddModule(caller);
    }

    public ICoreBootstrapperModuleRegistry RegisterModule
        <
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModuleClass,
            TModuleInterface
        >
        (NCObject? _ = null, bool force = false)
            where TModuleClass : class, TModuleInterface, ICoreBootstrapperModule, new()
            where TModuleInterface : class
    {
        // The force rules and first-wins mapping come from the shared registry; if that call
        // throws, no dependency is recorded.
        CoreBootstrapperModuleRegistration registration = _moduleSet.ModuleRegistry.RegisterModule<TModuleClass, TModuleInterface>(force);

        // Looked up by registration, so two interfaces mapped to one class lead to whatever module
        // the set holds for that single registration.
        ICoreBootstrapperModule module = _moduleSet.GetModule(registration);

        _moduleSet.AddModuleDependency(_caller, module);

        return this;
    }

    public ICoreBootstrapperModuleRegistry RegisterModule
        <
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModule
        >
        (NCObject? _ = null, bool force = false)
            where TModule : class, ICoreBootstrapperModule, new()
    {
        Type typeOfModule = typeof(TModule);

        if (CoreBootstrapperModuleRegistry.TryGetImplicitTypeOfBootstrapperModuleInterface(typeOfModule, out Type? typeOfModuleInterface))
        {
            RegisterModule(typeOfModule, typeOfModuleInterface, _, force);
        }
        else
        {
            // A type without a valid implicit interface is mapped as its own interface.
            RegisterModule<TModule, TModule>(_, force);
        }

        return this;
    }

    public ICoreBootstrapperModuleRegistry RegisterModule
        (
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfModuleClass,
            Type typeOfModuleInterface,
            NCObject? _ = null,
            bool force = false
        )
    {
        CoreBootstrapperModuleRegistration registration = _moduleSet.ModuleRegistry.RegisterModule(typeOfModuleClass, typeOfModuleInterface, force);

        ICoreBootstrapperModule module = _moduleSet.GetModule(registration);

        _moduleSet.AddModuleDependency(_caller, module);

        return this;
    }

    public ICoreBootstrapperModuleRegistry RegisterModule
        (
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfModule,
            NCObject? _ = null,
            bool force = false
        )
    {
        if (!CoreBootstrapperModuleRegistry.TryGetImplicitTypeOfBootstrapperModuleInterface(typeOfModule, out Type? typeOfModuleInterface))
        {
            // Same fallback as the generic overload, after which the request goes through the
            // two-type overload so the dependency is recorded there.
            typeOfModuleInterface = typeOfModule;
        }

        RegisterModule(typeOfModule, typeOfModuleInterface, _, force);

        return this;
    }
}
