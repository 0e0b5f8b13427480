#pragma warning disable IDE0079
#pragma warning disable MA0048
#pragma warning disable MA0051

using quatelor.Framework.Attributes;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

/// <summary>
/// Base class for specific IOC instance creation.
/// </summary>
/// <typeparam name="TInstance">The return type of the dependency injection.</typeparam>
internal sealed class CoreIOCInstanceCreator<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TInstance> : CoreIOCInstanceCreator where TInstance : class
{
    /// <summary>
    /// The default factory is built on first request and then shared. Lazy created from a delegate
    /// uses ExecutionAndPublication, so concurrent first calls still get one instance.
    /// </summary>
    private readonly Lazy<CoreIOCInstanceCreatorInstanceFactory<TInstance, TInstance>> _defaultInstanceFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCInstanceCreator{TInstance}"/> class.
    /// </summary>
    /// <param name="container">The <see cref="CoreIOCContainer"/> instance of which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is a part.</param>
    /// <exception cref="CoreAbstractClassTypesNotSupportedException">Thrown if type for the generic type parameter <typeparamref name="TInstance"/> is an <c>abstract</c> type.</exception>
    /// <exception cref="CoreInterfaceTypesNotSupportedException">Thrown if type for the generic type parameter <typeparamref name="TInstance"/> is an <c>interface</c> type.</exception>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if type for the generic type parameter <typeparamref name="TInstance"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    internal CoreIOCInstanceCreator(CoreIOCContainer container) : base(typeof(TInstance), container)
    {
        // Deferred because building the factory passes this creator and Container.Factory, and it
        // may never be requested.
        _defaultInstanceFactory = new(CreateDefaultInstanceFactory);
    }

    /// <summary>
    /// Creates a new instance of the <typeparamref name="TInstance"/> type using the DI information provided by its <see cref="CoreIOCContainer"/> instance and the <see cref="ICoreIOCParameterDictionary"/> instance provided.
    /// </summary>
    /// <returns>The new instance.</returns>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if type for the generic type parameter <typeparamref name="TInstance"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    internal new TInstance CreateInstance()
    {
        // The cast holds because the base class creates instances of typeof(TInstance). These
        // methods hide the base ones with new rather than overriding them.
        return (TInstance)base.CreateInstance();
    }

    /// <summary>
    /// Creates a new instance of the <typeparamref name="TInstance"/> type using the DI information provided by its <see cref="CoreIOCContainer"/> instance and the <see cref="ICoreIOCParameterDictionary"/> instance provided.
    /// </summary>
    /// <param name="parameterDictionary">The parameter dictionary to use for instance creation.</param>
    /// <returns>The new instance.</returns>
    /// <exception cref="CoreIOCTypeHasNoDependencyInjectionConstructorException">Thrown if type for the generic type parameter <typeparamref name="TInstance"/> does not provide a default constructor (i.e. a parameterless constructor) and has no constructor marked with the <see cref="CoreIOCConstructorAttribute"/> attribute.</exception>
    internal new TInstance CreateInstance(ICoreIOCParameterDictionary parameterDictionary)
    {
        return (TInstance)base.CreateInstance(parameterDictionary);
    }

    /// <summary>
    /// Gets the <see cref="ICoreIOCInstanceFactory{T}"/> of the <typeparamref name="TInstance"/> type for which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is creating instances.
    /// </summary>
    /// <returns>The <see cref="ICoreIOCInstanceFactory{T}"/> of the <typeparamref name="TInstance"/> type for which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is creating instances.</returns>
    internal ICoreIOCInstanceFactory<TInstance> GetDefaultInstanceFactory()
    {
        return _defaultInstanceFactory.Value;
    }

    /// <summary>
    /// Gets the instance factory for the <typeparamref name="TInstance"/> type to be created by this <see cref="CoreIOCInstanceCreator{T}"/>.
    /// </summary>
    /// <returns>The instance factory.</returns>
    internal override ICoreIOCInstanceFactory GetInstanceFactory()
    {
        return GetDefaultInstanceFactory();
    }

    private CoreIOCInstanceCreatorInstanceFactory<TInstance, TInstance> CreateDefaultInstanceFactory()
    {
        return new CoreIOCInstanceCreatorInstanceFactory<TInstance, TInstance>(Container.Factory, this);
    }

    /// <summary>
    /// Creates a new <see cref="ICoreIOCInstanceFactory{T}"/> for the <typeparamref name="TInstance"/> type for which this <see cref="CoreIOCInstanceCreator{TInstance}"/> is creating instances.
    /// </summary>
    /// <param name="typeOfInterface">The dependency injection interface type to use for instance creation.</param>
    /// <returns>The new <see cref="ICoreIOCInstanceFactory{T}"/> of the <typeparamref name="TInstance"/> type for which this <see cref="CoreIOCInstanceCreator{T}"/> is creating instances.</returns>
    internal override ICoreIOCInstanceFactory CreateInstanceFactory(Type typeOfInterface)
    {
        // Requesting TInstance itself returns the shared default factory. Any other interface type
        // gets a new factory, built through reflection on every call and never cached.
        if (typeOfInterface == typeof(TInstance)) return GetDefaultInstanceFactory();
        else return (ICoreIOCInstanceFactory)typeof(CoreIOCInstanceCreatorInstanceFactory<,>).MakeGenericType(typeOfInterface, typeof(TInstance)).CreateInstance(Container.Factory, this);
    }
}
