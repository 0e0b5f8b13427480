/*
 * Shared base for the generic resolvers. It keeps the container and the open generic definition,
 * and extracts a requested type's generic arguments through the container's reflection helper.
 */
using quatelor.Framework.Components;

using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace quatelor.Framework.Models;

internal abstract class CoreIOCGenericResolver
{
    private readonly CoreIOCContainer _container;

    protected Type GenericTypeDefinition { get; }

    protected CoreIOCGenericResolver(CoreIOCContainer container, Type genericTypeDefinition)
    {
        _container = container;
        GenericTypeDefinition = genericTypeDefinition;
    }

    protected bool TryGetGenericTypeArguments(Type requestedType, [MaybeNullWhen(false)] out Type[] genericTypeArguments)
    {
        var genericArguments = _container.ReflectionHelper.GetGenericTypeArguments(requestedType, GenericTypeDefinition);

        // An empty result means no match; every caller shown turns false into
        // CoreTypeNotSupportedException.
        if (genericArguments.Count == 0)
        {
            genericTypeArguments = null;
            return false;
        }

        // An existing array is reused; any other collection is copied into a new one.
        genericTypeArguments = (genericArguments as Type[]) ?? genericArguments.ToArray();
        return true;
    }
}
