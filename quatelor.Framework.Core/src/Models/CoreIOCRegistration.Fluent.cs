/*
 * Implements both steps of a fluent registration. An initiator picks the interface, either as a
 * type parameter or as a Type, and an optional instance name. A successor then picks the lifetime,
 * class, factory, instance or route, and passes it to a CoreIOCRegistrationAdapterInvocator built
 * for the interface and class pair. The typed successor closes that invocator at compile time, and
 * the Type-based one closes it through reflection at runtime. Only an As... call on a successor
 * reaches the adapter, and the Try forms return null instead of a successor when CanRegister
 * refuses.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <summary>
/// First step of a fluent registration; TryRegister returns null when the type is already
/// registered under that name in the searched levels.
/// </summary>
internal sealed class CoreIOCRegistrationInitiator : ICoreIOCRegistrationInitiator
{
	/// <summary>
	/// Shared with every successor this initiator creates.
	/// </summary>
	private readonly ICoreIOCRegistrationAdapter _adapter;

	internal CoreIOCRegistrationInitiator(ICoreIOCRegistrationAdapter adapter)
	{
		_adapter = adapter;
	}

	public ICoreIOCRegistrationSuccessor<TInterface> Register<TInterface>(string instanceName) where TInterface : class
		=> new CoreIOCRegistrationSuccessor<TInterface>(_adapter, instanceName);

	/// <summary>
	/// Forms without a name pass null, which the successor keeps as its instance name.
	/// </summary>
	public ICoreIOCRegistrationSuccessor<TInterface> Register<TInterface>() where TInterface : class
		=> new CoreIOCRegistrationSuccessor<TInterface>(_adapter, null);

	public ICoreIOCRegistrationSuccessor Register(Type typeOfInterface, string instanceName)
		=> new CoreIOCRegistrationSuccessor(_adapter, instanceName, typeOfInterface);

	public ICoreIOCRegistrationSuccessor Register(Type typeOfInterface)
		=> new CoreIOCRegistrationSuccessor(_adapter, null, typeOfInterface);

	/// <summary>
	/// The check uses typeof(TInterface), the same interface key the typed successor later
	/// registers under.
	/// </summary>
	public ICoreIOCRegistrationSuccessor<TInterface> TryRegister<TInterface>(string instanceName, eCoreIOCSearchScope searchScope) where TInterface : class
		=> _adapter.CanRegister(typeof(TInterface), instanceName, searchScope) ? Register<TInterface>(instanceName) : null!;

	public ICoreIOCRegistrationSuccessor<TInterface> TryRegister<TInterface>(eCoreIOCSearchScope searchScope) where TInterface : class
		=> _adapter.CanRegister(typeof(TInterface), null, searchScope) ? Register<TInterface>() : null!;

	public ICoreIOCRegistrationSuccessor TryRegister(Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope)
		=> _adapter.CanRegister(typeOfInterface, instanceName, searchScope) ? Register(typeOfInterface, instanceName) : null!;

	/// <summary>
	/// Returns null when CanRegister refuses, so callers must test the result before calling an
	/// As... method on it.
	/// </summary>
	public ICoreIOCRegistrationSuccessor TryRegister(Type typeOfInterface, eCoreIOCSearchScope searchScope)
		=> _adapter.CanRegister(typeOfInterface, null, searchScope) ? Register(typeOfInterface) : null!;
}

/// <summary>
/// Second step of a typed registration: each As... method picks the lifetime and hands the
/// registration to the adapter.
/// </summary>
internal sealed class CoreIOCRegistrationSuccessor<TInterface> : ICoreIOCRegistrationSuccessor<TInterface>
	where TInterface : class
{
	private readonly ICoreIOCRegistrationAdapter _adapter;
	/// <summary>
	/// Null when the registration is unnamed; it is kept as is and handed to every invocator this
	/// successor builds.
	/// </summary>
	private readonly string? _instanceName;

	internal CoreIOCRegistrationSuccessor(ICoreIOCRegistrationAdapter adapter, string? instanceName)
	{
		_adapter = adapter;
		_instanceName = instanceName;
	}

	/// <summary>
	/// Builds a fresh invocator on each call for the TInterface and TClass pair. The null-forgiving
	/// operator only silences the nullable warning, so an unnamed registration still reaches the
	/// invocator with a null name.
	/// </summary>
	private CoreIOCRegistrationAdapterInvocator<TInterface, TClass> Invocator<TClass>() where TClass : class, TInterface
		=> new(_adapter, _instanceName!);

	/// <summary>
	/// Without an Of form, the interface type is also passed as the class, so TInterface fills both
	/// type arguments of the invocator.
	/// </summary>
	public void AsSingleton() => Invocator<TInterface>().RegisterSingleton();
	public void AsScoped(CoreIOCScopeOptions options = default) => Invocator<TInterface>().RegisterScoped(options);
	public void AsTransient() => Invocator<TInterface>().RegisterTransient();
	/// <summary>
	/// The InstancePer... members exist only as explicit interface implementations and forward to
	/// AsScoped and AsTransient, so both names produce the same registration.
	/// </summary>
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerScope(CoreIOCScopeOptions options) => AsScoped(options);
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerCall() => AsTransient();

	/// <summary>
	/// Each Of overload narrows the class to TClass, which the constraint forces to be TInterface
	/// or derive from it. It picks the invocator overload by what it is given: a factory, a lazy
	/// value or an instance.
	/// </summary>
	public void AsSingletonOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) where TClass : class, TInterface => Invocator<TClass>().RegisterSingleton(instanceFactory);
	public void AsSingletonOf<TClass>(Func<TClass> instanceFactory) where TClass : class, TInterface => Invocator<TClass>().RegisterSingleton(instanceFactory);
	public void AsSingletonOf<TClass>(Lazy<TClass> encapsulatedInstance) where TClass : class, TInterface => Invocator<TClass>().RegisterSingleton(encapsulatedInstance);
	public void AsSingletonOf<TClass>(TClass instance) where TClass : class, TInterface => Invocator<TClass>().RegisterSingleton(instance);
	public void AsSingletonOf<TClass>() where TClass : class, TInterface => Invocator<TClass>().RegisterSingleton();

	/// <summary>
	/// Scoped factories may take the factory and a parameter dictionary, the factory alone, or
	/// nothing; options fall back to the default CoreIOCScopeOptions value.
	/// </summary>
	public void AsScopedOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface => Invocator<TClass>().RegisterScoped(instanceFactory, options);
	public void AsScopedOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface => Invocator<TClass>().RegisterScoped(instanceFactory, options);
	public void AsScopedOf<TClass>(Func<TClass> instanceFactory, CoreIOCScopeOptions options = default) where TClass : class, TInterface => Invocator<TClass>().RegisterScoped(instanceFactory, options);
	public void AsScopedOf<TClass>(CoreIOCScopeOptions options = default) where TClass : class, TInterface => Invocator<TClass>().RegisterScoped(options);
	/// <summary>
	/// Explicit aliases that forward to the matching AsScopedOf overload with the arguments
	/// unchanged.
	/// </summary>
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerScopeOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory, CoreIOCScopeOptions options) => AsScopedOf(instanceFactory, options);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerScopeOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory, CoreIOCScopeOptions options) => AsScopedOf(instanceFactory, options);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerScopeOf<TClass>(Func<TClass> instanceFactory, CoreIOCScopeOptions options) => AsScopedOf(instanceFactory, options);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerScopeOf<TClass>(CoreIOCScopeOptions options) => AsScopedOf<TClass>(options);

	/// <summary>
	/// The transient overloads mirror the scoped ones, without scope options.
	/// </summary>
	public void AsTransientOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory) where TClass : class, TInterface => Invocator<TClass>().RegisterTransient(instanceFactory);
	public void AsTransientOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) where TClass : class, TInterface => Invocator<TClass>().RegisterTransient(instanceFactory);
	public void AsTransientOf<TClass>(Func<TClass> instanceFactory) where TClass : class, TInterface => Invocator<TClass>().RegisterTransient(instanceFactory);
	public void AsTransientOf<TClass>() where TClass : class, TInterface => Invocator<TClass>().RegisterTransient();
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerCallOf<TClass>(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory) => AsTransientOf(instanceFactory);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerCallOf<TClass>(Func<ICoreIOCFactory, TClass> instanceFactory) => AsTransientOf(instanceFactory);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerCallOf<TClass>(Func<TClass> instanceFactory) => AsTransientOf(instanceFactory);
	void ICoreIOCRegistrationSuccessor<TInterface>.AsInstancePerCallOf<TClass>() => AsTransientOf<TClass>();

	/// <summary>
	/// Overloads that omit a part use null for the target name and the default enum value for name
	/// resolving and route mode, then end in the full form below.
	/// </summary>
	public void AsRouteTo<TReference>() where TReference : class, TInterface => AsRouteTo<TReference>(null!, default, default);
	public void AsRouteTo<TReference>(eCoreIOCRouteMode routeMode) where TReference : class, TInterface => AsRouteTo<TReference>(null!, default, routeMode);
	public void AsRouteTo<TReference>(string instanceName) where TReference : class, TInterface => AsRouteTo<TReference>(instanceName, default, default);
	public void AsRouteTo<TReference>(string instanceName, eCoreIOCRouteMode routeMode) where TReference : class, TInterface => AsRouteTo<TReference>(instanceName, default, routeMode);
	public void AsRouteTo<TReference>(string instanceName, eCoreIOCNameResolving nameResolving) where TReference : class, TInterface => AsRouteTo<TReference>(instanceName, nameResolving, default);
	/// <summary>
	/// The invocator is built for TReference as its class. The routing itself is left to
	/// AsRouteToObject, which gets the target name and both modes.
	/// </summary>
	public void AsRouteTo<TReference>(string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode) where TReference : class, TInterface
		=> Invocator<TReference>().AsRouteToObject(instanceName, nameResolving, routeMode);
}

/// <summary>
/// Second step of a registration by Type: the class type is closed over at runtime and the
/// registration goes through the same invocator as the typed one.
/// </summary>
internal sealed class CoreIOCRegistrationSuccessor : ICoreIOCRegistrationSuccessor
{
	private readonly ICoreIOCRegistrationAdapter _adapter;
	private readonly string? _instanceName;
	private readonly Type _typeOfInterface;

	internal CoreIOCRegistrationSuccessor(ICoreIOCRegistrationAdapter adapter, string? instanceName, Type typeOfInterface)
	{
		_adapter = adapter;
		_instanceName = instanceName;
		// A null interface type throws here, at construction, rather than at the first As... call.
		_typeOfInterface = typeOfInterface ?? throw new ArgumentNullException(nameof(typeOfInterface));
	}

	/// <summary>
	/// Closes the open CoreIOCRegistrationAdapterInvocator&lt;,&gt; over the interface and class
	/// types and creates it with the adapter and instance name. It then casts the result to the
	/// non-generic base, so the ...Object methods can be called without type parameters. A null
	/// class type throws ArgumentNullException before MakeGenericType runs. A class that breaks the
	/// generic type's constraints makes MakeGenericType throw at runtime instead of failing at
	/// compile time as in the typed successor.
	/// </summary>
	private CoreIOCRegistrationAdapterInvocator Invocator(Type typeOfClass)
		=> (CoreIOCRegistrationAdapterInvocator)typeof(CoreIOCRegistrationAdapterInvocator<,>).MakeGenericType(_typeOfInterface, typeOfClass ?? throw new ArgumentNullException(nameof(typeOfClass))).CreateInstance(_adapter, _instanceName);

	/// <summary>
	/// As in the typed successor, the plain forms use the interface type as the class type too.
	/// </summary>
	public void AsSingleton() => AsSingleton(_typeOfInterface);
	public void AsScoped(CoreIOCScopeOptions options = default) => AsScoped(_typeOfInterface, options);
	public void AsTransient() => AsTransient(_typeOfInterface);
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerScope(CoreIOCScopeOptions options) => AsScoped(options);
	void ICoreIOCRegistrationSuccessorBase.AsInstancePerCall() => AsTransient();

	/// <summary>
	/// Factories arrive as an untyped Delegate and instances as object, so whether they fit the
	/// class type is left to the invocator.
	/// </summary>
	public void AsSingleton(Type typeOfClass, Delegate instanceFactory) => Invocator(typeOfClass).RegisterSingletonObject(instanceFactory);
	public void AsSingleton(Type typeOfClass, object instance) => Invocator(typeOfClass).RegisterSingletonObject(instance);
	public void AsSingleton(Type typeOfClass) => Invocator(typeOfClass).RegisterSingletonObject();
	public void AsScoped(Type typeOfClass, Delegate instanceFactory, CoreIOCScopeOptions options = default) => Invocator(typeOfClass).RegisterScopedObject(instanceFactory, options);
	public void AsScoped(Type typeOfClass, CoreIOCScopeOptions options = default) => Invocator(typeOfClass).RegisterScopedObject(options);
	/// <summary>
	/// Explicit InstancePer... aliases that forward to the scoped and transient forms.
	/// </summary>
	void ICoreIOCRegistrationSuccessor.AsInstancePerScope(Type typeOfClass, Delegate instanceFactory, CoreIOCScopeOptions options) => AsScoped(typeOfClass, instanceFactory, options);
	void ICoreIOCRegistrationSuccessor.AsInstancePerScope(Type typeOfClass, CoreIOCScopeOptions options) => AsScoped(typeOfClass, options);
	public void AsTransient(Type typeOfClass, Delegate instanceFactory) => Invocator(typeOfClass).RegisterTransientObject(instanceFactory);
	public void AsTransient(Type typeOfClass) => Invocator(typeOfClass).RegisterTransientObject();
	void ICoreIOCRegistrationSuccessor.AsInstancePerCall(Type typeOfClass, Delegate instanceFactory) => AsTransient(typeOfClass, instanceFactory);
	void ICoreIOCRegistrationSuccessor.AsInstancePerCall(Type typeOfClass) => AsTransient(typeOfClass);

	/// <summary>
	/// The shorter route overloads fill in a null target name and default enum values, like the
	/// typed ones.
	/// </summary>
	public void AsRouteTo(Type typeOfReference) => AsRouteTo(typeOfReference, null!, default, default);
	public void AsRouteTo(Type typeOfReference, eCoreIOCRouteMode routeMode) => AsRouteTo(typeOfReference, null!, default, routeMode);
	public void AsRouteTo(Type typeOfReference, string instanceName) => AsRouteTo(typeOfReference, instanceName, default, default);
	public void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCRouteMode routeMode) => AsRouteTo(typeOfReference, instanceName, default, routeMode);
	public void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving) => AsRouteTo(typeOfReference, instanceName, nameResolving, default);
	/// <summary>
	/// A null reference type throws ArgumentNullException from Invocator before any routing
	/// happens.
	/// </summary>
	public void AsRouteTo(Type typeOfReference, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode)
		=> Invocator(typeOfReference).AsRouteToObject(instanceName, nameResolving, routeMode);
}
