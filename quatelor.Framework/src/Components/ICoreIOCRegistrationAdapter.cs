/*
 * Contract for adding closed-type registrations to a container. CanRegister checks whether an
 * instance name is still free in the searched levels. RegisterRoute points TInterface at a TClass
 * registration. The Register methods add scoped, singleton or transient registrations, either from
 * a factory or from TClass alone. The constraint TClass : class, TInterface makes the compiler
 * reject a class that does not implement the interface.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Adds the registrations that the fluent registration API describes to a container. A null
/// instance name is the default registration of the type.
/// </summary>
public interface ICoreIOCRegistrationAdapter
{
	/// <summary>
	/// False when the type is already registered under that name in the searched levels.
	/// </summary>
	bool CanRegister(Type typeOfInterface, string? instanceName, eCoreIOCSearchScope searchScope);

	void RegisterRoute<TInterface, TClass>(string? instanceName, string? referenceInstanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode)
		where TInterface : class
		where TClass : class, TInterface;

	/// <summary>
	/// Scoped overloads range from a factory that takes both the container's factory and a
	/// parameter dictionary down to no factory at all. Every one of them carries
	/// CoreIOCScopeOptions.
	/// </summary>
	void RegisterScoped<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterScoped<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterScoped<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterScoped<TInterface, TClass>(string? instanceName, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface;

	void RegisterSingleton<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterSingleton<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface;
	/// <summary>
	/// Only singletons can be registered from a Lazy&lt;TClass&gt; or a finished instance. The
	/// scoped and transient families take factories or the class alone.
	/// </summary>
	void RegisterSingleton<TInterface, TClass>(string? instanceName, Lazy<TClass> encapsulatedInstance)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterSingleton<TInterface, TClass>(string? instanceName, TClass instance)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterSingleton<TInterface, TClass>(string? instanceName)
		where TInterface : class
		where TClass : class, TInterface;

	/// <summary>
	/// Transient overloads match the scoped ones one for one, without the options.
	/// </summary>
	void RegisterTransient<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterTransient<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterTransient<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface;
	void RegisterTransient<TInterface, TClass>(string? instanceName)
		where TInterface : class
		where TClass : class, TInterface;
}
