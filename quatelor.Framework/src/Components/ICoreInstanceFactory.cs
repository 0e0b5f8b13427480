/*
 * Creates instances of one reported type, and the covariant generic form returns them typed.
 */
using System;
using System.Reflection;

namespace quatelor.Framework.Components;

public interface ICoreInstanceFactory
{
	Type TypeOfInstance { get; }
	TypeInfo TypeInfoOfInstance { get; }

	object CreateInstance();
}

public interface ICoreInstanceFactory<out TInstance>
	: ICoreInstanceFactory
{
	new TInstance CreateInstance();
}
