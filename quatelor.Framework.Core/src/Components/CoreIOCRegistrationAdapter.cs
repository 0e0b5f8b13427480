/*
 * Counterpart of the open generic adapter for closed types. Each method builds a resolver typed by
 * TInterface and TClass, wraps it through a private Add helper in the singleton, per-scope or
 * per-call registration class, and passes it to the container's AddRegistration. The constraints
 * require TClass to be a class assignable to TInterface. Here, Auto routing is settled against the
 * container before the switch, and singleton resolvers get the container's Factory, the container
 * itself, a Lazy or a fixed instance, depending on the overload.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Turns each fluent registration into a registration with its resolver and adds it to the
/// container; a name already taken throws the container's "is registered as" exception.
/// </summary>
internal sealed class CoreIOCRegistrationAdapter : ICoreIOCRegistrationAdapter
{
	/// <summary>
	/// Checked by CanRegister and by route resolving, and the receiver of every registration built
	/// here.
	/// </summary>
	private readonly CoreIOCContainer _container;

	internal CoreIOCRegistrationAdapter(CoreIOCContainer container)
	{
		_container = container;
	}

	/// <summary>
	/// Returns false once a registration for the interface and name exists in searchScope; nothing
	/// is added.
	/// </summary>
	public bool CanRegister(Type typeOfInterface, string? instanceName, eCoreIOCSearchScope searchScope)
		=> !_container.IsRegistered(typeOfInterface, instanceName, searchScope);

	/// <summary>
	/// Auto takes the lifetime of the referenced registration, which must then already exist.
	/// </summary>
	public void RegisterRoute<TInterface, TClass>(string? instanceName, string? referenceInstanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode)
		where TInterface : class
		where TClass : class, TInterface
	{
		// routeMode is passed by ref, so the container can replace it before the switch. A false
		// result means no TClass registration was found for referenceInstanceName, and the unknown
		// type exception is thrown before anything is added.
		if (!_container.TryResolveRouteMode(typeof(TClass), referenceInstanceName, nameResolving, ref routeMode))
			throw new CoreUnknownTypeException(typeof(TClass), referenceInstanceName);

		// Auto has no case of its own; if it is still Auto after TryResolveRouteMode, it falls to
		// default and throws.
		switch (routeMode)
		{
			case eCoreIOCRouteMode.Singleton:
				// The singleton route resolver gets the container and the reference name, but no
				// mapping filter or route mode.
				_container.AddRegistration(new CoreIOCSingletonRegistration<TInterface, TClass>(instanceName!, new CoreIOCSingletonRouteResolver<TInterface, TClass>(_container, referenceInstanceName!, nameResolving)));
				break;
			case eCoreIOCRouteMode.Transient:
				// Transient and Scoped differ only in mapping filter and registration class; the
				// route resolver receives the routeMode as resolved above.
				_container.AddRegistration(new CoreIOCInstancePerCallRegistration<TInterface, TClass>(instanceName!, new CoreIOCFactoryRouteResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, referenceInstanceName!, nameResolving, routeMode)));
				break;
			case eCoreIOCRouteMode.Scoped:
				_container.AddRegistration(new CoreIOCInstancePerScopeRegistration<TInterface, TClass>(instanceName!, new CoreIOCFactoryRouteResolver<TInterface, TClass>(eCoreIOCMappingFilter.Scoped, referenceInstanceName!, nameResolving, routeMode)));
				break;
			default:
				throw new CoreArgumentOutOfRangeException(nameof(routeMode), routeMode);
		}
	}

	/// <summary>
	/// Scoped overloads differ in delegate shape: factory plus parameter dictionary, factory only,
	/// no argument, or none at all. Each uses the Scoped filter and wraps options in
	/// CoreIOCCallerFactoryScopeResolverOptions.
	/// </summary>
	public void RegisterScoped<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface
		=> AddScoped(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Scoped, instanceFactory!, new CoreIOCCallerFactoryScopeResolverOptions(options)));

	public void RegisterScoped<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface
		=> AddScoped(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));

	public void RegisterScoped<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface
		=> AddScoped(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));

	/// <summary>
	/// With no delegate, the creator resolver gets only the filter and options, not the container,
	/// unlike the singleton creator below.
	/// </summary>
	public void RegisterScoped<TInterface, TClass>(string? instanceName, CoreIOCScopeOptions options)
		where TInterface : class
		where TClass : class, TInterface
		=> AddScoped(instanceName, new CoreIOCFactoryInstanceCreatorResolver<TInterface, TClass>(eCoreIOCMappingFilter.Scoped, new CoreIOCCallerFactoryScopeResolverOptions(options)));

	/// <summary>
	/// Relay singleton resolvers are built with the container's Factory rather than the container
	/// itself.
	/// </summary>
	public void RegisterSingleton<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface
		=> AddSingleton(instanceName, new CoreIOCSingletonRelayInstanceResolver<TInterface, TClass>(_container.Factory, instanceFactory));

	public void RegisterSingleton<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface
		=> AddSingleton(instanceName, new CoreIOCSingletonRelayInstanceResolver<TInterface, TClass>(_container.Factory, instanceFactory));

	/// <summary>
	/// Lazy and fixed instance resolvers get no container; the instance comes from
	/// encapsulatedInstance or from instance.
	/// </summary>
	public void RegisterSingleton<TInterface, TClass>(string? instanceName, Lazy<TClass> encapsulatedInstance)
		where TInterface : class
		where TClass : class, TInterface
		=> AddSingleton(instanceName, new CoreIOCSingletonLazyInstanceResolver<TInterface, TClass>(encapsulatedInstance));

	public void RegisterSingleton<TInterface, TClass>(string? instanceName, TClass instance)
		where TInterface : class
		where TClass : class, TInterface
		=> AddSingleton(instanceName, new CoreIOCSingletonFixedInstanceResolver<TInterface, TClass>(instance));

	/// <summary>
	/// The singleton creator resolver is the one resolver in this class that receives the container
	/// itself.
	/// </summary>
	public void RegisterSingleton<TInterface, TClass>(string? instanceName)
		where TInterface : class
		where TClass : class, TInterface
		=> AddSingleton(instanceName, new CoreIOCSingletonInstanceCreatorResolver<TInterface, TClass>(_container));

	/// <summary>
	/// Transient overloads mirror the scoped ones, with the Transient filter and default for the
	/// options.
	/// </summary>
	public void RegisterTransient<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface
		=> AddTransient(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, instanceFactory!, default));

	public void RegisterTransient<TInterface, TClass>(string? instanceName, Func<ICoreIOCFactory, TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface
		=> AddTransient(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, instanceFactory, default));

	public void RegisterTransient<TInterface, TClass>(string? instanceName, Func<TClass> instanceFactory)
		where TInterface : class
		where TClass : class, TInterface
		=> AddTransient(instanceName, new CoreIOCFactoryRelayInstanceResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, instanceFactory, default));

	public void RegisterTransient<TInterface, TClass>(string? instanceName)
		where TInterface : class
		where TClass : class, TInterface
		=> AddTransient(instanceName, new CoreIOCFactoryInstanceCreatorResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, default));

	/// <summary>
	/// Singletons accept only explicit factory scope resolvers, while scoped and transient share
	/// the caller factory scope resolver type.
	/// </summary>
	private void AddSingleton<TInterface, TClass>(string? instanceName, CoreIOCExplicitFactoryScopeResolver<TInterface, TClass> resolver)
		where TInterface : class
		where TClass : class, TInterface
		=> _container.AddRegistration(new CoreIOCSingletonRegistration<TInterface, TClass>(instanceName!, resolver));

	private void AddScoped<TInterface, TClass>(string? instanceName, CoreIOCCallerFactoryScopeResolver<TInterface, TClass> resolver)
		where TInterface : class
		where TClass : class, TInterface
		=> _container.AddRegistration(new CoreIOCInstancePerScopeRegistration<TInterface, TClass>(instanceName!, resolver));

	/// <summary>
	/// The per-call registration class takes the same resolver type as the per-scope one used by
	/// AddScoped.
	/// </summary>
	private void AddTransient<TInterface, TClass>(string? instanceName, CoreIOCCallerFactoryScopeResolver<TInterface, TClass> resolver)
		where TInterface : class
		where TClass : class, TInterface
		=> _container.AddRegistration(new CoreIOCInstancePerCallRegistration<TInterface, TClass>(instanceName!, resolver));
}
