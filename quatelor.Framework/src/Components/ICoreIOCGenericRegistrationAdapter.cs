/*
 * Contract for adding open generic registrations, such as a definition like IRepository<>, to a
 * container under an optional instance name. CanRegister tells, for a search scope, whether that
 * name is still free for the definition. RegisterRoute points the interface at another
 * registration, identified by type and reference instance name. The scoped, singleton and
 * transient families each accept either a class type or a factory.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Adds open generic registrations to a container; the factories get the requested closed type or
/// its type arguments.
/// </summary>
public interface ICoreIOCGenericRegistrationAdapter
{
	/// <summary>
	/// False when the generic type definition is already registered under that name in the
	/// searched levels.
	/// </summary>
	bool CanRegister(Type typeOfInterface, string? instanceName, eCoreIOCSearchScope searchScope);

	void RegisterRoute(Type typeOfInterface, Type typeOfReference, string? instanceName, string? referenceInstanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode);

	/// <summary>
	/// Scoped overloads all carry CoreIOCScopeOptions. The first two also hand a parameter
	/// dictionary to the factory, in the single-type and the type-array form.
	/// </summary>
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory, CoreIOCScopeOptions options);
	void RegisterScoped(Type typeOfInterface, string? instanceName, Type typeOfClass, CoreIOCScopeOptions options);

	/// <summary>
	/// Singleton factories receive no parameter dictionary, unlike the first scoped and transient
	/// overloads.
	/// </summary>
	void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory);
	void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory);
	void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory);
	void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory);
	/// <summary>
	/// Like the last scoped and transient overloads, this takes a class type instead of a factory.
	/// </summary>
	void RegisterSingleton(Type typeOfInterface, string? instanceName, Type typeOfClass);

	/// <summary>
	/// Transient overloads match the scoped ones one for one, without the options.
	/// </summary>
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory);
	void RegisterTransient(Type typeOfInterface, string? instanceName, Type typeOfClass);
}
