/*
 * Typed layer of the instance factory hierarchy, which fixes the instance type to TInterface and
 * leaves derived classes one abstract method that builds an instance from a parameter dictionary.
 * Each public overload packs its parameters into a dictionary taken from the container's pool,
 * calls that method, and hands the dictionary back to the pool afterwards. The sealed
 * CreateInstanceObject routes the non-generic base's Object-returning calls to the same method.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace quatelor.Framework.Components;

internal abstract class CoreIOCInstanceFactoryBase<TInterface>
    : CoreIOCInstanceFactoryBase, ICoreIOCInstanceFactory<TInterface>
    where TInterface : class
{
    /// <summary>The <see cref="Type"/> of the provided instances.</summary>
    private static readonly Type _typeOfInstance;

    /// <summary>The <see cref="TypeInfo"/> of the provided instances.</summary>
    private static readonly TypeInfo _typeInfoOfInstance;

    /// <summary>
    /// Receives the shared empty dictionary when called without parameters, and that path skips the
    /// pool entirely.
    /// </summary>
    protected abstract TInterface CreateInstance(
        ICoreIOCParameterDictionary parameterDictionary);

    /// <summary>
    /// Runs once per closed generic type, so TypeOfInstance and TypeInfoOfInstance are computed
    /// once and shared by every factory of, say, CoreIOCInstanceFactoryBase&lt;IService&gt;.
    /// </summary>
    static CoreIOCInstanceFactoryBase()
    {
        _typeInfoOfInstance = (_typeOfInstance = typeof(TInterface)).GetTypeInfo();
    }

    /// <inheritdoc/>
    public override Type TypeOfInstance => _typeOfInstance;

    /// <inheritdoc/>
    public override TypeInfo TypeInfoOfInstance => _typeInfoOfInstance;

    protected CoreIOCInstanceFactoryBase(CoreIOCFactory factory) : base(factory)
    {
    }

    /// <inheritdoc/>
    public TInterface CreateInstance() =>
        this.CreateInstance(CoreIOCEmptyParameterDictionary.DefaultInstance);

    /// <inheritdoc/>
    public TInterface CreateInstance(CoreIOCParameter parameter)
    {
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameter);

        try
        {
            return this.CreateInstance(parameterDictionary: parameterDictionary);
        }
        finally
        {
            // Runs in finally, so the dictionary returns to the pool even when creation throws; an
            // implementation should therefore not keep the dictionary beyond its own call.
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }

    /// <inheritdoc/>
    public TInterface CreateInstance(CoreIOCParameter parameter, params CoreIOCParameter[] moreParameters)
    {
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameter, moreParameters);

        try
        {
            return this.CreateInstance(parameterDictionary: parameterDictionary);
        }
        finally
        {
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }

    /// <inheritdoc/>
    public TInterface CreateInstance(IReadOnlyList<CoreIOCParameter> parameters)
    {
        var parameterDictionaryPool = this.ParameterDictionaryPool;
        var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);

        try
        {
            return this.CreateInstance(parameterDictionary: parameterDictionary);
        }
        finally
        {
            parameterDictionaryPool.Recycle(parameterDictionary);
        }
    }

    /// <inheritdoc/>
    protected sealed override Object CreateInstanceObject(
        ICoreIOCParameterDictionary parameterDictionary)
        => this.CreateInstance(parameterDictionary: parameterDictionary);
}
