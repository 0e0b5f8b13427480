using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components;

/// <summary>
/// Registration side of the IoC container: registers plain and open generic types, and answers
/// what can be resolved or created before the factory is used.
/// </summary>
public interface ICoreIOCRegistry
	: ICoreContainerVersionProperty,
		ICoreIOCIsScopeProperty,
		ICoreIOCFactoryProperty,
		ICoreIOCRegistrationInitiator,
		ICoreIOCGenericRegistrationInitiator,
		ICoreIOCTryGetFactoryMethod,
		ICoreIOCCreateOverlayRegistryMethod,
		ICoreIOCCanGetInstanceRegistryMethods,
		ICoreIOCCanGetInstanceOfRegistryMethods,
		ICoreIOCCanCreateInstanceRegistryMethods,
		ICoreIOCCanCreateInstanceOfRegistryMethods,
		ICoreIOCTryGetContainerServiceMethods,
		ICoreIOCGetLifetimeMethods,
		ICoreIOCGetLifetimeOfMethods,
		ICoreIOCTryGetLifetimeMethods,
		ICoreIOCTryGetLifetimeOfMethods
{
}
