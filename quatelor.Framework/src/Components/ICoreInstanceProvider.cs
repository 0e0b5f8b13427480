/*
 * Declares providers bound to one instance type. The base interface reports the type and its
 * TypeInfo. The untyped provider returns instances as a non-generic IEnumerable, while the generic
 * one returns them typed and exposes NonGeneric for the untyped view. In both, the try-default
 * lookup may leave its out value null when it returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components;

public interface ICoreInstanceProviderBase
	: ICoreContainerVersionProperty
{
	Type TypeOfInstance { get; }
	TypeInfo TypeInfoOfInstance { get; }
}

public interface ICoreInstanceProvider
	: ICoreInstanceProviderBase,
		ICoreContainerVersionProperty,
		ICoreGetInstanceMethods,
		ICoreTryGetInstanceMethods
{
	bool TryGetDefaultInstance([MaybeNullWhen(false)] out object instance);

	IEnumerable GetInstances();
}

public interface ICoreInstanceProvider<TInstance>
	: ICoreInstanceProviderBase,
		ICoreContainerVersionProperty,
		ICoreGetInstanceOfMethods<TInstance>,
		ICoreTryGetInstanceOfMethods<TInstance>
	where TInstance : class
{
	/// <summary>
	/// Hides any NonGeneric inherited through the member-template interfaces with the untyped
	/// provider type.
	/// </summary>
	new ICoreInstanceProvider NonGeneric { get; }

	bool TryGetDefaultInstance([MaybeNullWhen(false)] out TInstance instance);

	IEnumerable<TInstance> GetInstances();
}
