using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Specialized smart instance factory class to create instances using a factory callback method.
/// </summary>
/// <typeparam name="TInterface">The dependency injection interface to use for instance creation.</typeparam>
/// <typeparam name="TClass">The type of the class instance returned by the factory callback method.</typeparam>
internal sealed class CoreIOCFactoryRelayInstanceFactory<TInterface, TClass> : CoreIOCInstanceFactoryBase<TInterface> where TInterface : class where TClass : class, TInterface
{
    /// <summary>
    /// Stored as Delegate so one field can hold any of the three accepted callback shapes.
    /// </summary>
    private readonly Delegate _instanceFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> class.
    /// </summary>
    /// <param name="factory">The <see cref="CoreIOCFactory"/>instance of which this <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> is a part.</param>
    /// <param name="instanceFactory">The factory callback method to use for instance creation.</param>
    internal CoreIOCFactoryRelayInstanceFactory(CoreIOCFactory factory, Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> instanceFactory) : this(factory, (Delegate)instanceFactory)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> class.
    /// </summary>
    /// <param name="factory">The <see cref="CoreIOCFactory"/>instance of which this <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> is a part.</param>
    /// <param name="instanceFactory">The factory callback method to use for instance creation.</param>
    internal CoreIOCFactoryRelayInstanceFactory(CoreIOCFactory factory, Func<ICoreIOCFactory, TClass> instanceFactory) : this(factory, (Delegate)instanceFactory)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> class.
    /// </summary>
    /// <param name="factory">The <see cref="CoreIOCFactory"/>instance of which this <see cref="CoreIOCFactoryRelayInstanceFactory{TInterface,TClass}"/> is a part.</param>
    /// <param name="instanceFactory">The factory callback method to use for instance creation.</param>
    internal CoreIOCFactoryRelayInstanceFactory(CoreIOCFactory factory, Func<TClass> instanceFactory) : this(factory, (Delegate)instanceFactory)
    {
    }

    /// <summary>
    /// All public constructors funnel through here, so only the three shapes tested in
    /// CreateInstance are ever stored.
    /// </summary>
    private CoreIOCFactoryRelayInstanceFactory(CoreIOCFactory factory, Delegate instanceFactory) : base(factory)
    {
        _instanceFactory = instanceFactory;
    }

    protected override TInterface CreateInstance(ICoreIOCParameterDictionary parameterDictionary)
    {
        // The default arm only guards the Delegate field. The typed constructors cannot store any
        // other shape.
        var instance = _instanceFactory switch
        {
            Func<ICoreIOCFactory, ICoreIOCParameterDictionary, TClass> fi => fi.Invoke(Factory, parameterDictionary),
            Func<ICoreIOCFactory, TClass> fi => fi.Invoke(Factory),
            Func<TClass> fi          => fi.Invoke(),
            _  => throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()), nameof(CreateInstance))
        };

        // A callback returning null is rejected rather than handed out as an instance.
        if (instance == null) throw new CoreIOCInstanceFactoryReturnedNullException();
        // This cast always succeeds because TClass is constrained to TInterface.
        return (TInterface)(object)instance;
    }
}
