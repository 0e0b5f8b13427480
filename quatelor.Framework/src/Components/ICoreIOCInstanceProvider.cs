/*
 * Describes a provider bound to one instance type in the container. The base interface adds an
 * instance name, name-resolving and mapping-filter settings, the list of registrations and a
 * default-registration lookup. The untyped and generic providers add resolve and get methods from
 * the member templates.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreIOCInstanceProviderBase
	: ICoreInstanceProviderBase,
		ICoreContainerVersionProperty,
		ICoreIOCFactoryProperty
{
	string InstanceName { get; }

	eCoreIOCNameResolving NameResolving { get; }
	eCoreIOCMappingFilter Filter { get; }

	IReadOnlyList<ICoreIOCRegistration> GetRegistrations();

	/// <summary>
	/// When this returns false, the out registration may be null.
	/// </summary>
	bool TryGetDefaultRegistration([MaybeNullWhen(false)] out ICoreIOCRegistration registration);
}

/// <summary>
/// Untyped provider for callers that only have a Type.
/// </summary>
public interface ICoreIOCInstanceProvider
	: ICoreIOCInstanceProviderBase,
		ICoreInstanceProvider,
		ICoreIOCResolveRegistrationMethods,
		ICoreIOCTryResolveRegistrationMethods,
		ICoreIOCGetInstanceMethods,
		ICoreIOCTryGetInstanceMethods
{
}

public interface ICoreIOCInstanceProvider<TInstance>
	: ICoreIOCInstanceProviderBase,
		ICoreInstanceProvider<TInstance>,
		ICoreIOCResolveRegistrationMethods<TInstance>,
		ICoreIOCTryResolveRegistrationMethods<TInstance>,
		ICoreIOCGetInstanceOfMethods<TInstance>,
		ICoreIOCTryGetInstanceOfMethods<TInstance>
	where TInstance : class
{
	/// <summary>
	/// Hides the inherited NonGeneric, which is typed as the plain ICoreInstanceProvider, with the
	/// container-specific untyped provider.
	/// </summary>
	new ICoreIOCInstanceProvider NonGeneric { get; }
}
