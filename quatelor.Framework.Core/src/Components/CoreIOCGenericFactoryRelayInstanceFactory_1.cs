/*
 * Relays instance creation for a closed interface type to a stored delegate. Each call tests the
 * delegate against the six supported Func shapes in a fixed order and passes it what that shape
 * accepts: the owning factory, either the requested type or the stored generic type arguments, and
 * the parameter dictionary. It then rejects a null result or one that does not implement
 * TInterface.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components;

internal sealed class CoreIOCGenericFactoryRelayInstanceFactory<TInterface>
    : CoreIOCInstanceFactoryBase<TInterface>
    where TInterface : class
{
    private readonly Delegate _instanceFactory;
    /// <summary>
    /// Null when the relay was built through a Create overload without type arguments, and read
    /// only by the branches whose delegates take Type[].
    /// </summary>
    private readonly Type[] _genericTypeArguments;

    internal CoreIOCGenericFactoryRelayInstanceFactory(
        CoreIOCFactory factory,
        Delegate instanceFactory,
        Type[] genericTypeArguments)
        : base(factory)
    {
        _instanceFactory = instanceFactory;
        _genericTypeArguments = genericTypeArguments;
    }

    /// <summary>
    /// Note: To eliminate double casting TInterface and to improve performance the method results are casted instead of the method itself.
    /// </summary>
    protected override TInterface CreateInstance(
        ICoreIOCParameterDictionary parameterDictionary)
    {
        Object instance;
        Delegate instanceFactory = _instanceFactory;

        // Example: a delegate of type Func<Type, Object> fails the first four tests and matches
        // the fifth, so it receives typeof(TInterface) and never sees the factory or the parameter
        // dictionary.
        if (instanceFactory is
            Func<ICoreIOCFactory, Type, ICoreIOCParameterDictionary, Object> typedFactory)
        {
            instance = typedFactory(Factory, TypeOfInstance, parameterDictionary);
        }
        else if (instanceFactory is Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object>)
        {
            instance = ((Func<ICoreIOCFactory, Type[], ICoreIOCParameterDictionary, Object>)instanceFactory)(
                Factory, _genericTypeArguments, parameterDictionary);
        }
        else if (instanceFactory is Func<ICoreIOCFactory, Type, Object>)
        {
            instance = ((Func<ICoreIOCFactory, Type, Object>)instanceFactory)(
                Factory, TypeOfInstance);
        }
        else if (instanceFactory is Func<ICoreIOCFactory, Type[], Object>)
        {
            instance = ((Func<ICoreIOCFactory, Type[], Object>)instanceFactory)(
                Factory, _genericTypeArguments);
        }
        else if (instanceFactory is Func<Type, Object>)
        {
            instance = ((Func<Type, Object>)instanceFactory)(
                TypeOfInstance);
        }
        else if (instanceFactory is Func<Type[], Object>)
        {
            instance = ((Func<Type[], Object>)instanceFactory)(
                _genericTypeArguments);
        }
        else
        {
            // A delegate of any other type ends here, and its runtime type is carried in the inner
            // exception.
            throw new CoreInvalidOperationException(
                this, new CoreTypeNotSupportedException(_instanceFactory.GetType()), nameof(CreateInstance));
        }

        if (instance is null)
            throw new CoreIOCInstanceFactoryReturnedNullException();

        // as yields null instead of throwing, so the next check can report the result's actual
        // runtime type next to TypeOfInstance.
        TInterface instanceT = instance as TInterface;

        if (instanceT is null)
            throw new CoreInvalidCastException(instance.GetType(), TypeOfInstance);

        return instanceT;
    }
}
