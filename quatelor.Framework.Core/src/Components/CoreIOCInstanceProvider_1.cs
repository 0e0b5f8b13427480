using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Components;

/// <summary>
/// Typed provider for TInstance; casts the container's untyped results, so a registration that
/// yields a non-TInstance object throws InvalidCastException here.
/// </summary>
internal sealed class CoreIOCInstanceProvider<TInstance>
    : CoreIOCInstanceProvider, ICoreIOCInstanceProvider<TInstance>
    where TInstance : class
{
    [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Type _typeOfInstance;

    [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly TypeInfo _typeInfoOfInstance;

    /// <summary>
    /// Runs once per TInstance, caching its Type and TypeInfo for all providers of that type.
    /// </summary>
    static CoreIOCInstanceProvider()
    {
        _typeInfoOfInstance = (_typeOfInstance = typeof(TInstance)).GetTypeInfo();
    }

    public override Type TypeOfInstance => _typeOfInstance;

    public override TypeInfo TypeInfoOfInstance => _typeInfoOfInstance;

    /// <summary>
    /// Both NonGeneric views return this same object, which already implements the non-generic
    /// interfaces.
    /// </summary>
    ICoreIOCInstanceProvider ICoreIOCInstanceProvider<TInstance>.NonGeneric => this;
    ICoreInstanceProvider ICoreInstanceProvider<TInstance>.NonGeneric => this;

    internal CoreIOCInstanceProvider(
        CoreIOCContainer container,
        string instanceName,
        eCoreIOCNameResolving nameResolving)
        : base(container, instanceName, nameResolving)
    {
    }

    /// <summary>
    /// Resolves an instance from the given <see cref="ICoreIOCRegistration"/>.
    /// </summary>
    /// <param name="registration">The <see cref="ICoreIOCRegistration"/> to use.</param>
    /// <returns>The instance.</returns>
    /// <exception cref="CoreIOCException">
    /// The resolution was not successful.
    /// </exception>
    public TInstance ResolveRegistration(ICoreIOCRegistration registration)
    {
        if (registration is null)
            throw new ArgumentNullException(nameof(registration));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetOrCreateInstance(
                registration.TypeOfInstance, registration.InstanceName,
                eCoreIOCNameResolving.NameOnly,
                CoreIOCEmptyParameterDictionary.DefaultInstance,
                out instance, out exception))
        {
            throw exception;
        }

        // Direct cast: if the registration's type is not TInstance-compatible this throws instead
        // of returning null.
        return (TInstance)instance;
    }

    /// <summary>
    /// Tries to resolve an instance from the given <see cref="ICoreIOCRegistration"/>.
    /// </summary>
    /// <param name="registration">The registration to use.</param>
    /// <param name="instance">The instance.</param>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public bool TryResolveRegistration(
        ICoreIOCRegistration registration,
        [MaybeNullWhen(false)] out TInstance instance)
    {
        if (registration is null)
            throw new ArgumentNullException(nameof(registration));

        Object? instanceObject;

        if (!this.Container.TryGetOrCreateInstance(
            registration.TypeOfInstance, registration.InstanceName,
            eCoreIOCNameResolving.NameOnly,
            CoreIOCEmptyParameterDictionary.DefaultInstance,
            out instanceObject))
        {
            instance = default;
            return false;
        }

        instance = (TInstance)instanceObject;
        return true;
    }

    /// <summary>
    /// Gets an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <exception cref="CoreIOCException">
    /// The resolution of an instance was not successful.
    /// </exception>
    /// <returns>The instance.</returns>
    public TDerivedInstance GetInstanceOf<TDerivedInstance>()
        where TDerivedInstance : class, TInstance
    {
        Object? instance;
        Exception? exception;

        // Looks up TDerivedInstance rather than TInstance, so a narrower registered type can be
        // fetched through this provider.
        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), this.InstanceName, this.NameResolving,
                out instance, out exception))
        {
            throw exception;
        }

        return (TDerivedInstance)instance;
    }

    /// <summary>
    /// Gets an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns>The instance.</returns>
    public TDerivedInstance GetInstanceOf<TDerivedInstance>(
        String instanceName)
        where TDerivedInstance : class, TInstance
    {
        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), instanceName, this.NameResolving,
                out instance, out exception))
        {
            throw exception;
        }

        return (TDerivedInstance)instance;
    }

    /// <summary>
    /// Gets an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="nameResolving">
    /// The <see cref="eCoreIOCNameResolving"/> to use for name resolving.
    /// </param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns>The instance.</returns>
    public TDerivedInstance GetInstanceOf<TDerivedInstance>(
        string instanceName, eCoreIOCNameResolving nameResolving)
        where TDerivedInstance : class, TInstance
    {
        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), instanceName, nameResolving,
                out instance, out exception))
        {
            throw exception;
        }

        return (TDerivedInstance)instance;
    }

    /// <summary>
    /// Tries to get an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <param name="instance">The instance.</param>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstanceOf<TDerivedInstance>(
        [MaybeNullWhen(false)] out TDerivedInstance instance)
        where TDerivedInstance : class, TInstance
    {
        // Unlike the non-generic Try overloads, this one has no argument to validate because the
        // type comes from the generic parameter.
        Object? instanceObject;

        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), this.InstanceName, NameResolving,
                out instanceObject))
        {
            instance = default;
            return false;
        }

        instance = (TDerivedInstance)instanceObject;
        return true;
    }

    /// <summary>
    /// Tries to get an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="instance">The instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstanceOf<TDerivedInstance>(
        String instanceName,
        [MaybeNullWhen(false)] out TDerivedInstance instance)
        where TDerivedInstance : class, TInstance
    {
        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instanceObject;

        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), instanceName, NameResolving,
                out instanceObject))
        {
            instance = default;
            return false;
        }

        instance = (TDerivedInstance)instanceObject;
        return true;
    }

    /// <summary>
    /// Tries to get an instance of the given type.
    /// </summary>
    /// <typeparam name="TDerivedInstance">The type of the instance.</typeparam>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="nameResolving">
    /// The <see cref="eCoreIOCNameResolving"/> to use for name resolving.
    /// </param>
    /// <param name="instance">The instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstanceOf<TDerivedInstance>(
        string instanceName, eCoreIOCNameResolving nameResolving,
        [MaybeNullWhen(false)] out TDerivedInstance instance)
        where TDerivedInstance : class, TInstance
    {
        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instanceObject;

        if (!this.Container.TryGetInstance(
                typeof(TDerivedInstance), instanceName, nameResolving,
                out instanceObject))
        {
            instance = default;
            return false;
        }

        instance = (TDerivedInstance)instanceObject;
        return true;
    }

    /// <summary>
    /// Tries to get the default instance of the current <see cref="TypeOfInstance"/>.
    /// </summary>
    /// <param name="instance">The instance.</param>
    public bool TryGetDefaultInstance([MaybeNullWhen(false)] out TInstance instance)
    {
        Object? instanceObject;

        if (!Container.TryGetInstance(
                this.TypeOfInstance, this.InstanceName, this.NameResolving,
                out instanceObject))
        {
            instance = default;
            return false;
        }

        instance = (TInstance)instanceObject;
        return true;
    }

    /// <summary>
    /// Gets all matching instances of the given type.
    /// </summary>
    /// <returns>The instances.</returns>
    public IEnumerable<TInstance> GetInstances()
    {
        // Registrations are read once, before enumeration starts; registrations added during
        // enumeration are not seen.
        var registrations = this.GetRegistrations();
        int numberOfRegistrations = registrations.Count;

        for (int i = 0; i < numberOfRegistrations; i++)
        {
            var registration = registrations[i];

            // Registrations that fail to resolve are skipped silently, so the sequence can hold
            // fewer items than registrations, or none at all.
            if (this.TryResolveRegistration(registration, out var instance))
            {
                // Deferred: each instance is resolved only when the caller advances the
                // enumerator, and each enumeration resolves again.
                yield return instance;
            }
        }
    }

    /// <inheritdoc/>
    protected sealed override IEnumerable GetInstancesInternal() => this.GetInstances();
}
