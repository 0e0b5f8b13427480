/*
 * Each public method maps one fluent call onto a container registration. The lifetime picks the
 * registration class (singleton, per scope or per call), and the overload's argument picks the
 * resolver that produces instances. Each resolver is built first, with the container and the
 * interface type, plus a mapping filter that matches the lifetime for scoped and transient. The
 * private Add helpers then wrap it and pass it to the container's AddRegistration. CanRegister
 * lets a caller check beforehand whether the interface and name are already taken in a given
 * search scope.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Turns each fluent open generic registration into a generic registration with its resolver and
/// adds it to the container.
/// </summary>
internal sealed class CoreIOCGenericRegistrationAdapter : ICoreIOCGenericRegistrationAdapter
{
	/// <summary>
	/// The container that is queried by CanRegister, passed to every resolver built here, and that
	/// receives every registration.
	/// </summary>
	private readonly CoreIOCContainer _container;

	internal CoreIOCGenericRegistrationAdapter(CoreIOCContainer container)
	{
		_container = container;
	}

	/// <summary>
	/// The result is the negation of the container's IsRegistered for this interface, name and
	/// searchScope. Nothing is added or changed.
	/// </summary>
	public bool CanRegister(Type typeOfInterface, string? instanceName, eCoreIOCSearchScope searchScope)
		=> !_container.IsRegistered(typeOfInterface, instanceName, searchScope);

	/// <summary>
	/// Auto routes as singleton: an open generic reference has no single registration whose
	/// lifetime could be taken.
	/// </summary>
	public void RegisterRoute(Type typeOfInterface, Type typeOfReference, string? instanceName, string? referenceInstanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode)
	{
		// Example: with Auto, IFoo<> and Foo<>, control falls through to the Singleton case.
		// IFoo<> is then registered as a singleton whose route resolver is given Foo<>,
		// referenceInstanceName and nameResolving.
		switch (routeMode)
		{
			case eCoreIOCRouteMode.Auto:
			case eCoreIOCRouteMode.Singleton:
				// The singleton route resolver takes no mapping filter and no route mode, unlike
				// the factory route resolver used for Transient and Scoped.
				_container.AddRegistration(new CoreIOCGenericSingletonRegistration(instanceName!, typeOfInterface, new CoreIOCGenericSingletonRouteResolver(_container, typeOfInterface, typeOfReference, referenceInstanceName!, nameResolving)));
				break;
			case eCoreIOCRouteMode.Transient:
				// Transient and Scoped share CoreIOCGenericFactoryRouteResolver and differ only in
				// mapping filter and registration class. The resolver also receives routeMode, and
				// it receives referenceInstanceName without the null-forgiving operator.
				_container.AddRegistration(new CoreIOCGenericInstancePerCallRegistration(instanceName!, typeOfInterface, new CoreIOCGenericFactoryRouteResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, typeOfReference, referenceInstanceName, nameResolving, routeMode)));
				break;
			case eCoreIOCRouteMode.Scoped:
				_container.AddRegistration(new CoreIOCGenericInstancePerScopeRegistration(instanceName!, typeOfInterface, new CoreIOCGenericFactoryRouteResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, typeOfReference, referenceInstanceName, nameResolving, routeMode)));
				break;
			default:
				// Any value outside the four listed modes, for example an integer cast to the
				// enum, throws here before anything reaches the container.
				throw new CoreArgumentOutOfRangeException(nameof(routeMode), routeMode);
		}
	}

	/// <summary>
	/// The scoped overloads differ only in delegate shape: with or without the factory, with a
	/// single Type or a Type array, and with or without a parameter dictionary. Each is wrapped in
	/// the same relay resolver with the Scoped filter, and options are wrapped in
	/// CoreIOCCallerFactoryScopeResolverOptions.
	/// </summary>
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, instanceFactory, new CoreIOCCallerFactoryScopeResolverOptions(options)));
	/// <summary>
	/// Without a delegate, the resolver is given typeOfClass and builds the instance from that
	/// class type instead.
	/// </summary>
	public void RegisterScoped(Type typeOfInterface, string? instanceName, Type typeOfClass, CoreIOCScopeOptions options)
		=> AddScoped(typeOfInterface, instanceName, new CoreIOCGenericFactoryInstanceCreatorResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Scoped, typeOfClass, new CoreIOCCallerFactoryScopeResolverOptions(options)));

	/// <summary>
	/// Singleton resolvers take neither a mapping filter nor scope options. They accept the same
	/// delegate shapes as scoped ones, except those with a parameter dictionary.
	/// </summary>
	public void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory)
		=> AddSingleton(typeOfInterface, instanceName, new CoreIOCGenericSingletonRelayInstanceResolver(_container, typeOfInterface, instanceFactory));
	public void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory)
		=> AddSingleton(typeOfInterface, instanceName, new CoreIOCGenericSingletonRelayInstanceResolver(_container, typeOfInterface, instanceFactory));
	public void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory)
		=> AddSingleton(typeOfInterface, instanceName, new CoreIOCGenericSingletonRelayInstanceResolver(_container, typeOfInterface, instanceFactory));
	public void RegisterSingleton(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory)
		=> AddSingleton(typeOfInterface, instanceName, new CoreIOCGenericSingletonRelayInstanceResolver(_container, typeOfInterface, instanceFactory));
	public void RegisterSingleton(Type typeOfInterface, string? instanceName, Type typeOfClass)
		=> AddSingleton(typeOfInterface, instanceName, new CoreIOCGenericSingletonInstanceCreatorResolver(_container, typeOfInterface, typeOfClass));

	/// <summary>
	/// The transient overloads mirror the scoped ones, but use the Transient filter and pass
	/// default for the options, since there are no caller-supplied options.
	/// </summary>
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type, object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<ICoreIOCFactory, Type[], object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<Type, object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Func<Type[], object> instanceFactory)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryRelayInstanceResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, instanceFactory, default));
	/// <summary>
	/// Same class-type creator resolver as the scoped overload, with the Transient filter and
	/// default options.
	/// </summary>
	public void RegisterTransient(Type typeOfInterface, string? instanceName, Type typeOfClass)
		=> AddTransient(typeOfInterface, instanceName, new CoreIOCGenericFactoryInstanceCreatorResolver(_container, typeOfInterface, eCoreIOCMappingFilter.Transient, typeOfClass, default));

	/// <summary>
	/// The resolver parameter types set which resolvers each lifetime can take. Singletons accept
	/// CoreIOCGenericExplicitFactoryScopeResolver; scoped and transient both accept
	/// CoreIOCGenericCallerFactoryScopeResolver.
	/// </summary>
	private void AddSingleton(Type typeOfInterface, string? instanceName, CoreIOCGenericExplicitFactoryScopeResolver resolver)
		=> _container.AddRegistration(new CoreIOCGenericSingletonRegistration(instanceName!, typeOfInterface, resolver));

	/// <summary>
	/// The null-forgiving operator only silences the compiler, so a null instanceName reaches the
	/// registration unchanged.
	/// </summary>
	private void AddScoped(Type typeOfInterface, string? instanceName, CoreIOCGenericCallerFactoryScopeResolver resolver)
		=> _container.AddRegistration(new CoreIOCGenericInstancePerScopeRegistration(instanceName!, typeOfInterface, resolver));

	/// <summary>
	/// The resolver type is the same as for scoped; only the per-call registration class differs.
	/// </summary>
	private void AddTransient(Type typeOfInterface, string? instanceName, CoreIOCGenericCallerFactoryScopeResolver resolver)
		=> _container.AddRegistration(new CoreIOCGenericInstancePerCallRegistration(instanceName!, typeOfInterface, resolver));
}
