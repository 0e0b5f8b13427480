/*
 * Forwards registration requests to an ICoreIOCRegistrationAdapter, fixing the interface type, the
 * implementation type and the instance name when the invocator is constructed. The abstract
 * non-generic base lets callers that hold no compile-time type arguments register through untyped
 * Delegate or object values. The generic subclass turns those untyped values back into typed
 * adapter calls by pattern matching, and throws CoreTypeNotSupportedException for any shape it
 * does not recognise. The typed overloads skip the matching and only check for null. The invocator
 * keeps no state beyond the adapter and the name, so all registration effects happen in the
 * adapter.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;



namespace quatelor.Framework.Models;


/// <summary>
/// Untyped entry point: each member takes Delegate or object in place of generic types, so a caller
/// that does not know TInterface and TClass can still register.
/// </summary>
internal abstract class CoreIOCRegistrationAdapterInvocator
{
	/// <summary>
	/// The instanceName here is the name of the target being routed to, not the name under which
	/// this registration is made.
	/// </summary>
	internal abstract void AsRouteToObject(String                         instanceName,
										   Enums.eCoreIOCNameResolving    nameResolving,
										   Enums.eCoreIOCRouteMode routeMode);

	internal abstract void RegisterScopedObject(Delegate          instanceFactory,
												CoreIOCScopeOptions                   options);
	internal abstract void RegisterScopedObject(CoreIOCScopeOptions options);

	internal abstract void RegisterSingletonObject(Delegate instanceFactory);
	internal abstract void RegisterSingletonObject(object   instance);
	internal abstract void RegisterSingletonObject();

	internal abstract void RegisterTransientObject(Delegate instanceFactory);
	internal abstract void RegisterTransientObject();
}

/// <summary>
/// The DynamicallyAccessedMembers annotations tell trimming analysis to keep the constructors,
/// properties, fields and interfaces of both type arguments, so they can still be reached by
/// reflection after trimming.
/// </summary>
internal sealed class CoreIOCRegistrationAdapterInvocator<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.Interfaces)] TInterface,
														  [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.Interfaces)] TClass>  : CoreIOCRegistrationAdapterInvocator
	where TInterface : class
	where TClass : class, TInterface
{
	/// <summary>
	/// Receives every registration call; the invocator itself registers nothing.
	/// </summary>
	private readonly ICoreIOCRegistrationAdapter _adapter;
	/// <summary>
	/// Name under which every registration made through this invocator is stored; the caller's
	/// arguments never override it.
	/// </summary>
	private readonly String                      _instanceName;


	internal CoreIOCRegistrationAdapterInvocator(ICoreIOCRegistrationAdapter adapter,
												 String                      instanceName)
	{
		_adapter      = adapter;
		_instanceName = instanceName;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void AsRouteToObject(String                         instanceName,
											   Enums.eCoreIOCNameResolving nameResolving,
											   Enums.eCoreIOCRouteMode     routeMode)
	{
		// The route goes from this invocator's own name (_instanceName) to the name passed in
		// (instanceName), using the given name-resolving and route modes.
		_adapter.RegisterRoute<TInterface, TClass>(_instanceName,
												   instanceName,
												   nameResolving,
												   routeMode);
	}

	internal void RegisterScoped(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory,
								 CoreIOCScopeOptions                                        options)
	{
		// Null is rejected here so it never reaches the adapter, and the exception names the
		// caller's parameter.
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
													instanceFactory,
													options);
	}

	internal void RegisterScoped(Func<ICoreIOCFactory, TClass> instanceFactory,
								 CoreIOCScopeOptions                                        options)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
													instanceFactory,
													options);
	}

	internal void RegisterScoped(Func<TClass> instanceFactory,
								 CoreIOCScopeOptions                         options)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
													instanceFactory,
													options);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterScopedObject(Delegate instanceFactory,
												CoreIOCScopeOptions                   options)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		// The three Func shapes are tried in a fixed order and each goes to the adapter overload
		// of the same signature. For example, a Func<ICoreIOCFactory, TClass> passed as Delegate
		// reaches the second case. An Action, or a delegate with a different argument list, falls
		// through to default and is reported with its runtime type. Func is covariant in its
		// result, so a factory returning a reference subtype of TClass also matches.
		switch (instanceFactory)
		{
			case Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> parameterizedFactory:
				_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
															parameterizedFactory,
															options);

				break;
			case Func<ICoreIOCFactory, TClass> iocFactory:
				_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
															iocFactory,
															options);

				break;
			case Func<TClass> plainFactory:
				_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
															plainFactory,
															options);

				break;
			default:
				throw new CoreTypeNotSupportedException(instanceFactory.GetType());
		}
	}

	/// <summary>
	/// Makes the same adapter call as RegisterScopedObject(options); this overload is for callers
	/// holding the generic type, the other for callers holding the base type.
	/// </summary>
	internal void RegisterScoped(CoreIOCScopeOptions options)
	{
		_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
													options);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterScopedObject(CoreIOCScopeOptions options)
	{
		_adapter.RegisterScoped<TInterface, TClass>(_instanceName,
													options);
	}

	/// <summary>
	/// Singleton registration accepts only the two non-parameterized factory shapes, unlike scoped
	/// and transient.
	/// </summary>
	internal void RegisterSingleton(Func<ICoreIOCFactory, TClass> instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
													   instanceFactory);
	}

	internal void RegisterSingleton(Func<TClass> instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
													   instanceFactory);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterSingletonObject(Delegate instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		// There is no parameterized case here, so a Func<ICoreIOCFactory,
		// ICoreIOCParameterDictionary, TClass> reaches default and throws
		// CoreTypeNotSupportedException.
		switch (instanceFactory)
		{
			case Func<ICoreIOCFactory, TClass> iocFactory:
				_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
															   iocFactory);

				break;
			case Func<TClass> plainFactory:
				_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
															   plainFactory);

				break;
			default:
				throw new CoreTypeNotSupportedException(instanceFactory.GetType());
		}
	}

	/// <summary>
	/// Hands the Lazy wrapper to the adapter unevaluated; this method never reads its Value.
	/// </summary>
	internal void RegisterSingleton(Lazy<TClass> encapsulatedInstance)
	{
		if (encapsulatedInstance is null)
		{
			throw new ArgumentNullException(nameof(encapsulatedInstance));
		}

		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
													   encapsulatedInstance);
	}

	internal void RegisterSingleton(TClass instance)
	{
		if (instance is null)
		{
			throw new ArgumentNullException(nameof(instance));
		}

		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
													   instance);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterSingletonObject(object instance)
	{
		if (instance is null)
		{
			throw new ArgumentNullException(nameof(instance));
		}

		// A ready-made TClass instance is tested before a Lazy<TClass>. Any other object,
		// including a Lazy of a different type argument, throws with its runtime type.
		switch (instance)
		{
			case TClass typedInstance:
				_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
															   typedInstance);

				break;
			case Lazy<TClass> encapsulatedInstance:
				_adapter.RegisterSingleton<TInterface, TClass>(_instanceName,
															   encapsulatedInstance);

				break;
			default:
				throw new CoreTypeNotSupportedException(instance.GetType());
		}
	}

	/// <summary>
	/// Passes only the name; how the instance is obtained is left entirely to the adapter.
	/// </summary>
	internal void RegisterSingleton()
	{
		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterSingletonObject()
	{
		_adapter.RegisterSingleton<TInterface, TClass>(_instanceName);
	}

	internal void RegisterTransient(Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
													   instanceFactory);
	}

	internal void RegisterTransient(Func<ICoreIOCFactory, TClass> instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
													   instanceFactory);
	}

	internal void RegisterTransient(Func<TClass> instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
													   instanceFactory);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterTransientObject(Delegate instanceFactory)
	{
		if (instanceFactory is null)
		{
			throw new ArgumentNullException(nameof(instanceFactory));
		}

		// Same three shapes, in the same order, as the scoped switch, but without scope options.
		switch (instanceFactory)
		{
			case Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> parameterizedFactory:
				_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
															   parameterizedFactory);

				break;
			case Func<ICoreIOCFactory, TClass> iocFactory:
				_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
															   iocFactory);

				break;
			case Func<TClass> plainFactory:
				_adapter.RegisterTransient<TInterface, TClass>(_instanceName,
															   plainFactory);

				break;
			default:
				throw new CoreTypeNotSupportedException(instanceFactory.GetType());
		}
	}

	/// <summary>
	/// Same adapter call as RegisterTransientObject(); the two overloads exist only so both typed
	/// and base-typed callers can reach it.
	/// </summary>
	internal void RegisterTransient()
	{
		_adapter.RegisterTransient<TInterface, TClass>(_instanceName);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void RegisterTransientObject()
	{
		_adapter.RegisterTransient<TInterface, TClass>(_instanceName);
	}
}
