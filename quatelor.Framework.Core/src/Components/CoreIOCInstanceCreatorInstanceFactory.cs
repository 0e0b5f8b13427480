/*
 * Adapts a CoreIOCInstanceCreator<TClass> to the instance factory base so the container can create
 * a concrete class through its interface mapping. The returned TClass converts to TInterface
 * without a runtime cast because TClass derives from it.
 */
using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

/// <summary>
/// The DynamicallyAccessedMembers annotation keeps TClass's public and non-public constructors,
/// fields and properties from being removed by trimming.
/// </summary>
internal sealed class CoreIOCInstanceCreatorInstanceFactory<
    TInterface,
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)]
    TClass>
    : CoreIOCInstanceFactoryBase<TInterface>
    where TInterface : class
    where TClass : class, TInterface
{
    private readonly CoreIOCInstanceCreator<TClass> _instanceCreator;

    internal CoreIOCInstanceCreatorInstanceFactory(
        CoreIOCFactory factory,
        CoreIOCInstanceCreator<TClass> instanceCreator)
        : base(factory)
    {
        _instanceCreator = instanceCreator;
    }

    protected override TInterface CreateInstance(
        ICoreIOCParameterDictionary parameterDictionary)
        => _instanceCreator.CreateInstance(parameterDictionary);
}
