/*
 * Turns fluent lifetime calls for one open generic service type into registrations on an adapter.
 * The service type and an optional name are fixed at construction, and each public call makes
 * exactly one adapter call. Calls that take a class type first run ValidateClassType and throw the
 * exception it returns. Route targets may be interfaces or abstract types, while scoped, singleton
 * and transient class targets must be concrete generic type definitions. Factory overloads only
 * reject a null delegate. The AsInstancePerScope and AsInstancePerCall members forward to AsScoped
 * and AsTransient, so they behave the same way.
 */
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models;







internal sealed class CoreIOCGenericRegistrationSuccessor : ICoreIOCGenericRegistrationSuccessor
{
	/// <summary>
	/// Trimming annotation for every Type that flows through this class: constructors, fields,
	/// properties and implemented interfaces. It appears on the field, the constructor parameter
	/// and each Type parameter, so annotated types pass through to the adapter without
	/// trim-analysis mismatches.
	/// </summary>
	private const DynamicallyAccessedMemberTypes COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES = DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces;

	/// <summary>
	/// Receives every registration this object makes; nothing is cached here, so each call is
	/// independent of the others.
	/// </summary>
	private readonly ICoreIOCGenericRegistrationAdapter _adapter;
	private readonly ICoreReflectionHelper _reflectionHelper;
	/// <summary>
	/// May be null and is passed unchanged as the registration name on every adapter call.
	/// </summary>
	private readonly string? _instanceName;
	[DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)]
	private readonly Type _typeOfInterface;

	/// <summary>
	/// Stores its arguments without null checks, so adapter, reflectionHelper and typeOfInterface
	/// must be non-null for the later calls to work.
	/// </summary>
	internal CoreIOCGenericRegistrationSuccessor(ICoreIOCGenericRegistrationAdapter adapter, ICoreReflectionHelper reflectionHelper, string? instanceName, [DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfInterface)
	{
		_adapter = adapter;
		_reflectionHelper = reflectionHelper;
		_instanceName = instanceName;
		_typeOfInterface = typeOfInterface;
	}




	/// <summary>
	/// Returns the first failing rule as an exception instead of throwing it, so each caller
	/// decides to throw. The order of the checks decides which error is reported. A generic struct
	/// definition gets the value-type error, not a later one. requiresFiniteInstance set to false
	/// lets interface and abstract definitions through. Returns null when every check passes.
	/// </summary>
	private Exception? ValidateClassType(Type typeOfClass, NCObject? context = null, Boolean requiresFiniteInstance = true, Boolean requiresSameGenericArgumentsCount = true)
	{
		if (typeOfClass.IsValueType) return new CoreValueTypesNotSupportedException(typeOfClass);
		// Only open definitions such as List<> pass; a closed type such as List<int> is rejected
		// here.
		if (!typeOfClass.IsGenericTypeDefinition) return new CoreGenericTypeDefinitionExpectedException();
		if (requiresFiniteInstance && typeOfClass.IsInterface) return new CoreInterfaceTypesNotSupportedException(typeOfClass);
		if (requiresFiniteInstance && typeOfClass.IsAbstract) return new CoreAbstractClassTypesNotSupportedException(typeOfClass);
		// The reflection helper must relate the candidate to the service type; an empty result
		// means no usable relation, and the type is rejected.
		if (_reflectionHelper.GetGenericTypeArguments(typeOfClass, _typeOfInterface).Count == 0) return new CoreTypeNotSupportedException(typeOfClass, _typeOfInterface);
		// The parameter counts must match exactly. A class with two type parameters against a
		// service with one (2 vs 1) is rejected, even when it implements the service.
		if (requiresSameGenericArgumentsCount && _typeOfInterface.GetGenericArguments().Length != typeOfClass.GetGenericArguments().Length) return new CoreTypeNotSupportedException(typeOfClass, _typeOfInterface);

		return null;
	}




	/// <summary>
	/// Registers a route from the service type to another open generic type. It validates with
	/// requiresFiniteInstance false, so interface and abstract definitions are accepted as targets.
	/// The parameter-count rule still applies.
	/// </summary>
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		// Leaves out the target name, and passes default for name resolving and route mode, which
		// are the enum values of zero.
		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, null, default, default);
	}
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference, eCoreIOCRouteMode routeMode)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, null, default, routeMode);
	}
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference, String instanceName)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		// Two names go to the adapter: the name captured at construction for the source, and
		// instanceName for the route target.
		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, instanceName, default, default);
	}
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference, String instanceName, eCoreIOCRouteMode routeMode)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, instanceName, default, routeMode);
	}
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference, String instanceName, eCoreIOCNameResolving nameResolving)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		// Same as the named route above, but with explicit name resolving; the route mode stays at
		// its default.
		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, instanceName, nameResolving, default);
	}
	public void AsRouteTo([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfReference, String instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode)
	{
		if (typeOfReference is null) throw new ArgumentNullException(nameof(typeOfReference));
		var exception = ValidateClassType(typeOfReference, null, false, true);
		if (exception is not null) throw exception;

		_adapter.RegisterRoute(_typeOfInterface, typeOfReference, _instanceName, instanceName, nameResolving, routeMode);
	}


	/// <summary>
	/// Each scoped factory overload only rejects a null delegate. The delegate's signature picks
	/// the matching RegisterScoped overload at compile time. No type validation happens, because no
	/// class type is known here.
	/// </summary>
	public void AsScoped(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	public void AsScoped(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	public void AsScoped(Func<ICoreIOCFactory, Type, Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	public void AsScoped(Func<ICoreIOCFactory, Type[], Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	public void AsScoped(Func<Type, Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	public void AsScoped(Func<Type[], Object> instanceFactory, CoreIOCScopeOptions options = default)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, instanceFactory, options);
	}
	/// <summary>
	/// Full validation, with requiresFiniteInstance true, so the class must be a concrete,
	/// non-value generic type definition whose parameter count matches the service type.
	/// </summary>
	public void AsScoped([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfClass, CoreIOCScopeOptions options = default)
	{
		if (typeOfClass is null) throw new ArgumentNullException(nameof(typeOfClass));
		var exception = ValidateClassType(typeOfClass);
		if (exception is not null) throw exception;

		_adapter.RegisterScoped(_typeOfInterface, _instanceName, typeOfClass, options);
	}
	/// <summary>
	/// Registers the service type as its own implementation. It runs full validation on the service
	/// type itself, so it fails when that type is an interface or abstract.
	/// </summary>
	public void AsScoped(CoreIOCScopeOptions options = default)
	{
		var exception = ValidateClassType(_typeOfInterface);
		if (exception is not null) throw exception;

		// The service type is passed as both the key and the type to construct.
		_adapter.RegisterScoped(_typeOfInterface, _instanceName, _typeOfInterface, options);
	}

	/// <summary>
	/// The parameterless base-interface member maps to AsScoped(options), so it carries the same
	/// self-registration validation.
	/// </summary>
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerScope(CoreIOCScopeOptions options) => AsScoped(options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<ICoreIOCFactory, Type, Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<ICoreIOCFactory, Type[], Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<Type, Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope(Func<Type[], Object> instanceFactory, CoreIOCScopeOptions options) => AsScoped(instanceFactory, options);
	/// <summary>
	/// Keeps the trimming annotation on the explicit member so it matches AsScoped's annotated
	/// parameter.
	/// </summary>
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerScope([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfClass, CoreIOCScopeOptions options) => AsScoped(typeOfClass, options);


	/// <summary>
	/// Singleton factory overloads take no options and have no parameter-dictionary form. Otherwise
	/// they follow the same null check and direct adapter call as the scoped ones.
	/// </summary>
	public void AsSingleton(Func<ICoreIOCFactory, Type, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsSingleton(Func<ICoreIOCFactory, Type[], Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsSingleton(Func<Type, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsSingleton(Func<Type[], Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, instanceFactory);
	}
	/// <summary>
	/// Same validation as AsScoped(Type); only the adapter method differs.
	/// </summary>
	public void AsSingleton([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfClass)
	{
		if (typeOfClass is null) throw new ArgumentNullException(nameof(typeOfClass));
		var exception = ValidateClassType(typeOfClass);
		if (exception is not null) throw exception;

		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, typeOfClass);
	}
	/// <summary>
	/// Self-registration as a singleton; it throws when the service type is not a concrete generic
	/// class definition.
	/// </summary>
	public void AsSingleton()
	{
		var exception = ValidateClassType(_typeOfInterface);
		if (exception is not null) throw exception;

		_adapter.RegisterSingleton(_typeOfInterface, _instanceName, _typeOfInterface);
	}


	/// <summary>
	/// Transient factory overloads mirror the scoped ones, including the parameter-dictionary
	/// forms, but take no options.
	/// </summary>
	public void AsTransient(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsTransient(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsTransient(Func<ICoreIOCFactory, Type, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsTransient(Func<ICoreIOCFactory, Type[], Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsTransient(Func<Type, Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	public void AsTransient(Func<Type[], Object> instanceFactory)
	{
		if (instanceFactory is null) throw new ArgumentNullException(nameof(instanceFactory));
		_adapter.RegisterTransient(_typeOfInterface, _instanceName, instanceFactory);
	}
	/// <summary>
	/// Validates like the other class-type overloads before registering.
	/// </summary>
	public void AsTransient([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfClass)
	{
		if (typeOfClass is null) throw new ArgumentNullException(nameof(typeOfClass));
		var exception = ValidateClassType(typeOfClass);
		if (exception is not null) throw exception;

		_adapter.RegisterTransient(_typeOfInterface, _instanceName, typeOfClass);
	}
	/// <summary>
	/// Registers the service type as its own transient implementation after full validation of that
	/// type.
	/// </summary>
	public void AsTransient()
	{
		var exception = ValidateClassType(_typeOfInterface);
		if (exception is not null) throw exception;

		_adapter.RegisterTransient(_typeOfInterface, _instanceName, _typeOfInterface);
	}

	/// <summary>
	/// The parameterless base-interface member maps to AsTransient(), so it needs the service type
	/// itself to be a concrete generic definition.
	/// </summary>
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerCall() => AsTransient();
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<ICoreIOCFactory, Type, Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<ICoreIOCFactory, Type[], Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<Type, Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall(Func<Type[], Object> instanceFactory) => AsTransient(instanceFactory);
	void ICoreIOCGenericRegistrationSuccessor.AsInstancePerCall([DynamicallyAccessedMembers(COREIOC_DYNAMICALLYACCESSEDMEMBERTYPES)] Type typeOfClass) => AsTransient(typeOfClass);
}
