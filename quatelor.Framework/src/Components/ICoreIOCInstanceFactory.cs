/*
 * Extends the plain instance factory with CreateInstance overloads taking CoreIOCParameter values:
 * one parameter, one plus a params array, or a read-only list. The generic form returns TInstance
 * with the same three shapes. Its out variance lets a factory of a derived type be used as a
 * factory of a base type.
 */
using System.Collections.Generic;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreIOCInstanceFactory : ICoreIOCFactoryProperty, ICoreInstanceFactory
{
	object CreateInstance(CoreIOCParameter parameter);

	object CreateInstance(CoreIOCParameter parameter, params CoreIOCParameter[] moreParameters);

	object CreateInstance(IReadOnlyList<CoreIOCParameter> parameters);
}

public interface ICoreIOCInstanceFactory<out TInstance>
	: ICoreIOCInstanceFactory,
		ICoreIOCFactoryProperty,
		ICoreInstanceFactory<TInstance>
	where TInstance : class
{
	TInstance CreateInstance(CoreIOCParameter parameter);

	TInstance CreateInstance(CoreIOCParameter parameter, params CoreIOCParameter[] moreParameters);

	TInstance CreateInstance(IReadOnlyList<CoreIOCParameter> parameters);
}
