/*
 * Singleton generic registration record reporting Singleton for Filter and Lifetime. Unlike the
 * per-call and per-scope forms, its resolver is an explicit-factory resolver. It holds only values
 * set at construction.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;



internal sealed class CoreIOCGenericSingletonRegistration : CoreIOCGenericRegistration
{
	public override Type TypeOfInstance { get; }

	public override eCoreIOCMappingFilter Filter => eCoreIOCMappingFilter.Singleton;
	public override eCoreIOCLifetime Lifetime => eCoreIOCLifetime.Singleton;

	internal CoreIOCGenericExplicitFactoryScopeResolver Resolver { get; }

	internal CoreIOCGenericSingletonRegistration(String instanceName, Type typeOfInstance, CoreIOCGenericExplicitFactoryScopeResolver resolver)
		: base(instanceName)
	{
		this.TypeOfInstance = typeOfInstance;
		this.Resolver = resolver;
	}
}
