/*
 * Wraps a caller's instance factory delegate in an ICoreIOCInstanceFactory for a type known only
 * at run time. Each of the six internal overloads accepts one supported delegate shape, upcasts it
 * to Delegate and forwards it to one private overload. The three shapes that take a Type[] also
 * forward the generic type arguments, and the other three pass null. The private overload closes
 * CoreIOCGenericFactoryRelayInstanceFactory<> over the requested type and builds it by reflection.
 * That relay later inspects the delegate's shape to decide how to call it.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components;

internal static class CoreIOCGenericFactoryRelayInstanceFactory
{
    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, object> instanceFactory)
    {
        // Passing default leaves the argument array null, which does no harm because the relay
        // reads it only for delegates whose parameters include Type[].
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: default);
    }

    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, object> instanceFactory,
        Type[] genericTypeArguments)
    {
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: genericTypeArguments);
    }

    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<ICoreIOCFactory, Type, object> instanceFactory)
    {
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: default);
    }

    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<ICoreIOCFactory, Type[], object> instanceFactory,
        Type[] genericTypeArguments)
    {
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: genericTypeArguments);
    }

    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<Type, object> instanceFactory)
    {
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: default);
    }

    internal static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Func<Type[], object> instanceFactory,
        Type[] genericTypeArguments)
    {
        return Create(requestedType, factory, (Delegate)instanceFactory, genericTypeArguments: genericTypeArguments);
    }

    private static ICoreIOCInstanceFactory Create(
        Type requestedType,
        CoreIOCFactory factory,
        Delegate instanceFactory,
        Type[] genericTypeArguments)
    {
        // requestedType becomes the relay's TInterface, so it must be a reference type, because
        // MakeGenericType throws ArgumentException when the class constraint is violated. The
        // constructor arguments follow the declaration order: factory, delegate, argument array.
        return (ICoreIOCInstanceFactory)typeof(CoreIOCGenericFactoryRelayInstanceFactory<>)
            .MakeGenericType(requestedType)
            .CreateInstance(factory, instanceFactory, genericTypeArguments);
    }
}
