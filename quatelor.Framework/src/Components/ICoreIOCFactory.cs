/*
 * Gathers the container's operations into one interface by inheriting the method-group interfaces
 * declared under MemberTemplates. These cover scopes, overlay registries, registrations,
 * instances, instance providers, instance factories, custom instances and lifetimes. Most groups
 * come as a plain form and an Of form, and many add a Try form. Both the ICoreIOC and the ICore
 * versions of the get and try-get instance groups are inherited, so the factory can be passed
 * wherever only the ICore forms are expected. Its only member of its own is ServiceProvider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreIOCFactory
	: ICoreContainerVersionProperty,
		ICoreIOCCreateScopeMethod,
		ICoreIOCIsScopeProperty,
		ICoreIOCCreateOverlayRegistryMethod,
		ICoreIOCCanGetInstanceMethods,
		ICoreIOCCanGetInstanceOfMethods,
		ICoreIOCCanCreateInstanceMethods,
		ICoreIOCCanCreateInstanceOfMethods,
		ICoreIOCGetRegistrationsMethods,
		ICoreIOCGetRegistrationsOfMethods,
		ICoreIOCGetGenericRegistrationsMethods,
		ICoreIOCTryGetRegistrationMethods,
		ICoreIOCTryGetRegistrationOfMethods,
		ICoreIOCCreateCustomInstanceMethods,
		ICoreIOCCreateCustomInstanceOfMethods,
		ICoreIOCGetInstanceMethods,
		ICoreGetInstanceMethods,
		ICoreIOCGetInstanceOfMethods,
		ICoreGetInstanceOfMethods,
		ICoreIOCTryGetInstanceMethods,
		ICoreTryGetInstanceMethods,
		ICoreIOCTryGetInstanceOfMethods,
		ICoreTryGetInstanceOfMethods,
		ICoreIOCGetInstanceProviderMethods,
		ICoreIOCGetInstanceProviderOfMethods,
		ICoreIOCCreateInstanceMethods,
		ICoreIOCCreateInstanceOfMethods,
		ICoreIOCTryCreateInstanceMethods,
		ICoreIOCTryCreateInstanceOfMethods,
		ICoreIOCGetInstanceFactoryMethods,
		ICoreIOCGetInstanceFactoryOfMethods,
		ICoreIOCTryGetInstanceFactoryMethods,
		ICoreIOCTryGetInstanceFactoryOfMethods,
		ICoreIOCGetCustomInstanceFactoryMethods,
		ICoreIOCGetCustomInstanceFactoryOfMethods,
		ICoreIOCResolveRegistrationMethods,
		ICoreIOCTryResolveRegistrationMethods,
		ICoreIOCTryGetContainerServiceMethods,
		ICoreIOCGetLifetimeMethods,
		ICoreIOCGetLifetimeOfMethods,
		ICoreIOCTryGetLifetimeMethods,
		ICoreIOCTryGetLifetimeOfMethods
{
	// Exposes the base-library IServiceProvider, so code that knows only that interface can be
	// handed a provider from this factory.
	IServiceProvider ServiceProvider { get; }
}
