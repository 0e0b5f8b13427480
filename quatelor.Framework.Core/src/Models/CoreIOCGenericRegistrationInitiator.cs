/*
 * Starts a fluent registration of an open generic type. RegisterGeneric only builds a successor
 * that carries the adapter, the reflection helper, an optional instance name and the interface
 * type, and nothing reaches the adapter until a method on that successor runs. The
 * TryRegisterGeneric forms ask the adapter's CanRegister first, so callers must check their result
 * for null before chaining.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models;

/// <summary>
/// First step of a fluent open generic registration; TryRegisterGeneric returns null when the
/// generic type definition is already registered under that name in the searched levels.
/// </summary>
internal sealed class CoreIOCGenericRegistrationInitiator : ICoreIOCGenericRegistrationInitiator
{
	private readonly ICoreIOCGenericRegistrationAdapter _adapter;
	private readonly ICoreReflectionHelper _reflectionHelper;

	internal CoreIOCGenericRegistrationInitiator(ICoreIOCGenericRegistrationAdapter adapter, ICoreReflectionHelper reflectionHelper)
	{
		_adapter = adapter;
		_reflectionHelper = reflectionHelper;
	}

	public ICoreIOCGenericRegistrationSuccessor RegisterGeneric(Type typeOfInterface, string instanceName)
		=> new CoreIOCGenericRegistrationSuccessor(_adapter, _reflectionHelper, instanceName, typeOfInterface);

	/// <summary>
	/// The unnamed form passes a null instance name through to the successor.
	/// </summary>
	public ICoreIOCGenericRegistrationSuccessor RegisterGeneric(Type typeOfInterface)
		=> new CoreIOCGenericRegistrationSuccessor(_adapter, _reflectionHelper, null, typeOfInterface);

	/// <summary>
	/// CanRegister gets the same name that the successor is then built with, plus the scope to
	/// search.
	/// </summary>
	public ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric(Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope)
		=> _adapter.CanRegister(typeOfInterface, instanceName, searchScope) ? RegisterGeneric(typeOfInterface, instanceName) : null!;

	public ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric(Type typeOfInterface, eCoreIOCSearchScope searchScope)
		=> _adapter.CanRegister(typeOfInterface, null, searchScope) ? RegisterGeneric(typeOfInterface) : null!;
}
