using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace quatelor.Framework.Components;

/// <summary>
/// Non-generic base of a provider bound to one container, instance name and name-resolving mode;
/// lookups without explicit arguments use these stored values.
/// </summary>
internal abstract class CoreIOCInstanceProvider
    : ICoreIOCInstanceProvider, ICoreIOCInstanceProviderBase
{
    public abstract Type TypeOfInstance { get; }

    public abstract TypeInfo TypeInfoOfInstance { get; }

    protected abstract IEnumerable GetInstancesInternal();

    /// <inheritdoc/>
    public ICoreIOCFactory Factory
        => this.Container.Factory;

    /// <inheritdoc/>
    public String InstanceName { get; }

    /// <inheritdoc/>
    public eCoreIOCNameResolving NameResolving { get; }

    /// <inheritdoc/>
    public eCoreIOCMappingFilter Filter
    {
        // Standard mappings are always included; scope mappings are added only when the container
        // is a scope, so providers on a root container never see scope registrations.
        get
        {
            var filter = eCoreIOCMappingFilter.Singleton | eCoreIOCMappingFilter.Transient | eCoreIOCMappingFilter.Scoped;

            if (this.Container.IsScope)
                filter |= eCoreIOCMappingFilter.Scoped;

            return filter;
        }
    }

    /// <inheritdoc/>
    public Int32 ContainerVersion => this.Container.ContainerVersion;

    protected CoreIOCInstanceProvider(
        CoreIOCContainer container,
        String instanceName,
        eCoreIOCNameResolving nameResolving)
    {
        this.Container = container;
        this.InstanceName = instanceName;
        this.NameResolving = nameResolving;
    }

    /// <summary>
    /// Gets the provider's <see cref="CoreIOCContainer"/>.
    /// </summary>
    protected CoreIOCContainer Container { get; }

    /// <summary>
    /// Gets all <see cref="ICoreIOCRegistration"/>s
    /// registered with the current <see cref="TypeOfInstance"/> and <see cref="InstanceName"/>.
    /// </summary>
    /// <returns>The <see cref="ICoreIOCRegistration"/>s.</returns>
    public IReadOnlyList<ICoreIOCRegistration> GetRegistrations()
    {
        // Filter is computed on each call, so the result reflects the container's scope state at
        // call time rather than at construction.
        return this.Container.GetRegistrations(
            TypeOfInstance, this.InstanceName, this.NameResolving, this.Filter);
    }

    /// <summary>
    /// Tries to get the default <see cref="ICoreIOCRegistration"/>
    /// registered with the current <see cref="TypeOfInstance"/> and <see cref="InstanceName"/>.
    /// </summary>
    /// <param name="registration">The <see cref="ICoreIOCRegistration"/>.</param>
    /// <return><c>True</c> if successful; <c>false</c> otherwise.</return>
    public Boolean TryGetDefaultRegistration(
        [MaybeNullWhen(false)] out ICoreIOCRegistration registration)
    {
        // The default search scope value is passed explicitly; changing it changes which
        // registration counts as the default.
        return this.Container.TryGetRegistration(
            this.TypeOfInstance, InstanceName, this.NameResolving, this.Filter,
            default(eCoreIOCSearchScope),
            out registration);
    }

    /// <summary>
    /// Resolves an instance from the given <see cref="ICoreIOCRegistration"/>.
    /// </summary>
    /// <param name="registration">The <see cref="ICoreIOCRegistration"/> to use.</param>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    /// <returns>The instance.</returns>
    public Object ResolveRegistration(ICoreIOCRegistration registration)
    {
        if (registration is null)
            throw new ArgumentNullException(nameof(registration));

        Object? instance;
        Exception? exception;

        // Resolution of a given registration always uses exact name matching with no parameters,
        // ignoring this provider's NameResolving, so it hits precisely the named registration.
        if (!this.Container.TryGetOrCreateInstance(
                registration.TypeOfInstance, registration.InstanceName,
                eCoreIOCNameResolving.NameOnly,
                CoreIOCEmptyParameterDictionary.DefaultInstance,
                out instance, out exception))
        {
            // Rethrows the container's exception as given; on failure the container is expected to
            // have set it.
            throw exception;
        }

        return instance;
    }

    /// <summary>
    /// Tries to resolve an instance from the given <see cref="ICoreIOCRegistration"/>.
    /// </summary>
    /// <param name="registration">The registration to use.</param>
    /// <param name="instance">The instance.</param>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryResolveRegistration(
        ICoreIOCRegistration registration,
        [MaybeNullWhen(false)] out Object instance)
    {
        if (registration is null)
            throw new ArgumentNullException(nameof(registration));

        return this.Container.TryGetOrCreateInstance(
            registration.TypeOfInstance, registration.InstanceName,
            eCoreIOCNameResolving.NameOnly,
            CoreIOCEmptyParameterDictionary.DefaultInstance,
            out instance);
    }

    /// <summary>
    /// Gets an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    /// <returns>The instance.</returns>
    public Object GetInstance(Type typeOfInstance)
    {
        // Untyped lookups take any type, not only TypeOfInstance, but still use this provider's
        // instance name and resolving mode unless they are passed in.
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetInstance(
                    typeOfInstance, this.InstanceName, this.NameResolving,
                    out instance, out exception))
        {
            throw exception;
        }

        return instance;
    }

    /// <summary>
    /// Gets an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    /// <returns>The instance.</returns>
    public Object GetInstance(Type typeOfInstance, String instanceName)
    {
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        // A null name is rejected rather than treated as the default name; the stored InstanceName
        // is used only by the overloads without a name.
        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetInstance(
                    typeOfInstance, instanceName, this.NameResolving,
                    out instance, out exception))
        {
            throw exception;
        }

        return instance;
    }

    /// <summary>
    /// Gets an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="nameResolving">
    /// The <see cref="eCoreIOCNameResolving"/> to use for name resolving.
    /// </param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="CoreIOCException"/>
    /// <exception cref="CoreIOCFormatException"/>
    /// <returns>The instance.</returns>
    public Object GetInstance(
        Type typeOfInstance, String instanceName, eCoreIOCNameResolving nameResolving)
    {
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        Object? instance;
        Exception? exception;

        if (!this.Container.TryGetInstance(
                    typeOfInstance, instanceName, nameResolving,
                    out instance, out exception))
        {
            throw exception;
        }

        return instance;
    }

    /// <summary>
    /// Tries to get an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <param name="instance">The instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstance(
        Type typeOfInstance,
        [MaybeNullWhen(false)] out Object instance)
    {
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        // Plain lookup, not get-or-create, unlike the registration-based methods.
        return this.Container.TryGetInstance(
                        typeOfInstance, this.InstanceName, this.NameResolving,
                        out instance);
    }

    /// <summary>
    /// Tries to get an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="instance">The instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstance(
        Type typeOfInstance, String instanceName,
        [MaybeNullWhen(false)] out Object instance)
    {
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        return this.Container.TryGetInstance(
                        typeOfInstance, instanceName, this.NameResolving,
                        out instance);
    }

    /// <summary>
    /// Tries to get an instance of the given <see cref="Type"/>.
    /// </summary>
    /// <param name="typeOfInstance">The <see cref="Type"/> of the instance.</param>
    /// <param name="instanceName">The instance name to search for.</param>
    /// <param name="nameResolving">
    /// The <see cref="eCoreIOCNameResolving"/> to use for name resolving.
    /// </param>
    /// <param name="instance">The instance.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetInstance(
        Type typeOfInstance, String instanceName, eCoreIOCNameResolving nameResolving,
        [MaybeNullWhen(false)] out Object instance)
    {
        if (typeOfInstance is null)
            throw new ArgumentNullException(nameof(typeOfInstance));

        if (instanceName is null)
            throw new ArgumentNullException(nameof(instanceName));

        return this.Container.TryGetInstance(
                        typeOfInstance, instanceName, nameResolving,
                        out instance);
    }

    /// <summary>
    /// Tries to get the default instance of the current <see cref="TypeOfInstance"/>.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <returns><c>True</c> if successful; <c>false</c> otherwise.</returns>
    public Boolean TryGetDefaultInstance(
        [MaybeNullWhen(false)] out Object instance)
    {
        // Looks up TypeOfInstance with the stored name and mode; no null checks are needed because
        // all arguments come from the provider.
        return this.Container.TryGetInstance(
                        this.TypeOfInstance, this.InstanceName, this.NameResolving,
                        out instance);
    }

    /// <summary>
    /// Gets all matching instances of the given <see cref="Type"/>.
    /// </summary>
    /// <returns>The instances.</returns>
    public IEnumerable GetInstances() => this.GetInstancesInternal();
}
