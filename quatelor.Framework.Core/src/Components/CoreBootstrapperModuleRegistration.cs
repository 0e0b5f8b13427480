/*
 * Creates module instances for one module class. The non-generic base lets callers holding only a
 * base reference reach the protected CreateModule through the static helper. The generic subclass
 * builds a fresh instance with the parameterless constructor on every call.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

internal abstract class CoreBootstrapperModuleRegistration
{
    protected abstract ICoreBootstrapperModule CreateModule();

    internal static ICoreBootstrapperModule CreateModule(CoreBootstrapperModuleRegistration registration)
    {
        return registration.CreateModule();
    }
}

internal sealed class CoreBootstrapperModuleRegistration<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TModuleClass> :
    CoreBootstrapperModuleRegistration
        where TModuleClass : class, ICoreBootstrapperModule, new()
{
    protected override ICoreBootstrapperModule CreateModule()
    {
        return new TModuleClass();
    }
}
