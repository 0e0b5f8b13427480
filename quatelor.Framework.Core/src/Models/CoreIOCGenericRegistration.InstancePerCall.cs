/*
 * Transient generic registration record: Filter and Lifetime both report Transient. It stores the
 * implementation type and a caller-factory resolver, both supplied at construction and read-only
 * afterward. It contains no resolving logic itself.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;



internal sealed class CoreIOCGenericInstancePerCallRegistration : CoreIOCGenericRegistration
{
	public override Type TypeOfInstance { get; }

	public override eCoreIOCMappingFilter Filter => eCoreIOCMappingFilter.Transient;
	public override eCoreIOCLifetime Lifetime => eCoreIOCLifetime.Transient;

	internal CoreIOCGenericCallerFactoryScopeResolver Resolver { get; }



	/// <summary>
	/// Stores its arguments without checks; instanceName is passed to the base class.
	/// </summary>
	internal CoreIOCGenericInstancePerCallRegistration(String instanceName, Type typeOfInstance, CoreIOCGenericCallerFactoryScopeResolver resolver)
		: base(instanceName)
	{
		this.TypeOfInstance = typeOfInstance;
		this.Resolver = resolver;
	}
}
