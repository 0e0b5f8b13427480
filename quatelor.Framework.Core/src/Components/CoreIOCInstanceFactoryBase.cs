using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace quatelor.Framework.Components;

/// <summary>
/// Non-generic base so instance factories can be held and invoked without knowing TInterface; every
/// overload ends in CreateInstanceObject.
/// </summary>
internal abstract class CoreIOCInstanceFactoryBase
    : ICoreIOCInstanceFactory, ICoreIOCFactoryProperty
{
    public abstract Type TypeOfInstance { get; }

    public abstract TypeInfo TypeInfoOfInstance { get; }

    protected abstract Object CreateInstanceObject(
        ICoreIOCParameterDictionary parameterDictionary);

    /// <summary>
    /// Gets the instance's factory.
    /// </summary>
    internal CoreIOCFactory Factory { get; }

    /// <inheritdoc/>
    ICoreIOCFactory ICoreIOCFactoryProperty.Factory => this.Factory;

    /// <summary>
    /// Gets the <see cref="CoreIOCParameterDictionaryPool"/>
    /// for the factory's container.
    /// </summary>
    protected CoreIOCParameterDictionaryPool ParameterDictionaryPool
        => this.Factory.Container.ParameterDictionaryPool;

    /// <summary>
    /// Initializes a new <see cref="CoreIOCInstanceFactoryBase"/> instance.
    /// </summary>
    /// <param name="factory">The new instance's factory.</param>
    protected CoreIOCInstanceFactoryBase(CoreIOCFactory factory)
    {
        this.Factory = factory;
    }

    /// <summary>
    /// Creates a new instance with the current mapping.
    /// </summary>
    /// <returns>The instance.</returns>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    public Object CreateInstance()
        => this.CreateInstanceObject(CoreIOCEmptyParameterDictionary.DefaultInstance);

    /// <summary>
    /// Creates a new instance with the current mapping.
    /// </summary>
    /// <param name="parameter">
    /// An <see cref="CoreIOCParameter"/> instance to use for construction.
    /// </param>
    /// <returns>The instance.</returns>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    public Object CreateInstance(CoreIOCParameter parameter)
    {
        // Rent, use, recycle: the finally returns the dictionary to the pool even when creation
        // throws; the created object must not keep the dictionary, since it may be reused
        // afterwards.
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameter);

        try
        {
            return this.CreateInstanceObject(parameterDictionary: parameterDictionary);
        }
        finally
        {
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }

    /// <summary>
    /// Creates a new instance with the current mapping.
    /// </summary>
    /// <param name="parameter">
    /// An <see cref="CoreIOCParameter"/> instance to use for construction.
    /// </param>
    /// <param name="moreParameters">More <see cref="CoreIOCParameter"/> instances to use for construction.</param>
    /// <returns>The instance.</returns>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    public Object CreateInstance(
        CoreIOCParameter parameter,
        params CoreIOCParameter[] moreParameters)
    {
        // Same rent-and-recycle pattern as the single-parameter overload, with the extra
        // parameters merged into one dictionary.
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameter, moreParameters);

        try
        {
            return this.CreateInstanceObject(parameterDictionary: parameterDictionary);
        }
        finally
        {
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }

    /// <summary>
    /// Creates a new instance with the current mapping.
    /// </summary>
    /// <param name="parameters">
    /// <see cref="CoreIOCParameter"/> instances to use for construction.
    /// </param>
    /// <returns>The instance.</returns>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    public Object CreateInstance(
        IReadOnlyList<CoreIOCParameter> parameters)
    {
        // Same rent-and-recycle pattern; the whole list becomes one pooled dictionary.
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);

        try
        {
            return this.CreateInstanceObject(parameterDictionary: parameterDictionary);
        }
        finally
        {
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }
}
