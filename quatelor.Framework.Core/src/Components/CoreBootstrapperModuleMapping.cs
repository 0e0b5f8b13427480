/*
 * Ties a module interface type to the registration of the class that implements it. The
 * non-generic base lets the registry keep mappings of any class and interface pair in one
 * dictionary. The generic subclass hides Registration with a typed property and returns that same
 * object through GetRegistration, so base and typed access agree.
 */
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Components;

internal abstract class CoreBootstrapperModuleMapping
{
    internal abstract Type TypeOfModuleClass { get; }

    protected abstract CoreBootstrapperModuleRegistration GetRegistration();

    internal CoreBootstrapperModuleRegistration Registration => GetRegistration();
}

internal sealed class CoreBootstrapperModuleMapping<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModuleClass, TModuleInterface> :
    CoreBootstrapperModuleMapping
        where TModuleClass : class, TModuleInterface, ICoreBootstrapperModule, new()
        where TModuleInterface : class
{
    internal override Type TypeOfModuleClass => typeof(TModuleClass);

    internal new CoreBootstrapperModuleRegistration<TModuleClass> Registration { get; }

    internal CoreBootstrapperModuleMapping(CoreBootstrapperModuleRegistration<TModuleClass> registration)
    {
        Registration = registration;
    }

    protected override CoreBootstrapperModuleRegistration GetRegistration()
    {
        return Registration;
    }
}
