/*
 * Scoped generic registration record: Filter and Lifetime both report Scoped. Like the per-call
 * form, it keeps an implementation type and a caller-factory resolver that are set once at
 * construction.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;



internal sealed class CoreIOCGenericInstancePerScopeRegistration : CoreIOCGenericRegistration
{
	public override Type TypeOfInstance { get; }

	public override eCoreIOCMappingFilter Filter => eCoreIOCMappingFilter.Scoped;
	public override eCoreIOCLifetime Lifetime => eCoreIOCLifetime.Scoped;

	internal CoreIOCGenericCallerFactoryScopeResolver Resolver { get; }

	/// <summary>
	/// Stores arguments without checks and passes instanceName to the base class.
	/// </summary>
	internal CoreIOCGenericInstancePerScopeRegistration(String instanceName, Type typeOfInstance, CoreIOCGenericCallerFactoryScopeResolver resolver)
		: base(instanceName)
	{
		this.TypeOfInstance = typeOfInstance;
		this.Resolver = resolver;
	}
}
