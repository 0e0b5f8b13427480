/*
 * Base for generic resolvers that resolve from the requested type alone, with no calling factory
 * or parameter dictionary passed in.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

internal abstract class CoreIOCGenericExplicitFactoryScopeResolver : CoreIOCGenericResolver
{
    protected CoreIOCGenericExplicitFactoryScopeResolver(
        CoreIOCContainer container,
        Type genericTypeDefinition)
        : base(container, genericTypeDefinition)
    {
    }

    internal abstract object Resolve(Type requestedType);
}
