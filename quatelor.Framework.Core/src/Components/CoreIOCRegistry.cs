/*
 * Exposes a dependency-injection registry that does almost no work of its own. Each public member
 * checks its arguments for null and then hands the call to the single ICoreIOCRegistryAdapter held
 * in _registryAdapter. The query overloads (can-create, can-get and lifetime lookups) funnel
 * through a few private Internal helpers, which fill in defaults before reaching the adapter: a
 * null instance name, NameOnly resolving and fromScope false. Registration calls go to the
 * adapter's RegistrationInitiator or GenericRegistrationInitiator, and their fluent successor
 * objects are returned unchanged. The adapter is fixed at construction, and several members cast
 * it to further interfaces, so it must implement those too. Only overlay creation, which is
 * refused on a scope, and container-service lookup, which falls back to this registry itself, add
 * behaviour of their own.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using quatelor.Framework.Common;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components;

/// <summary>
/// Represents an IoC registry with container-visible registry operations.
/// </summary>
public sealed class CoreIOCRegistry
    : ICoreIOCRegistry,
      ICoreContainerVersionProperty,
      ICoreIOCIsScopeProperty,
      ICoreIOCFactoryProperty,
      ICoreIOCRegistrationInitiator,
      ICoreIOCGenericRegistrationInitiator,
      ICoreIOCTryGetFactoryMethod,
      ICoreIOCCreateOverlayRegistryMethod,
      ICoreIOCCanGetInstanceRegistryMethods,
      ICoreIOCCanGetInstanceMethods,
      ICoreIOCCanGetInstanceOfRegistryMethods,
      ICoreIOCCanGetInstanceOfMethods,
      ICoreIOCCanCreateInstanceRegistryMethods,
      ICoreIOCCanCreateInstanceMethods,
      ICoreIOCCanCreateInstanceOfRegistryMethods,
      ICoreIOCCanCreateInstanceOfMethods,
      ICoreIOCTryGetContainerServiceMethods,
      ICoreIOCGetLifetimeMethods,
      ICoreIOCGetLifetimeOfMethods,
      ICoreIOCTryGetLifetimeMethods,
      ICoreIOCTryGetLifetimeOfMethods
{
    /// <summary>
    /// Decides whether the container built by the convenience constructors skips optional default
    /// registrations; false keeps them. Because it is a const, it can also be the default value of
    /// the optional constructor parameter below.
    /// </summary>
    private const bool SkipOptionalDefaultRegistrations = false;
    /// <summary>
    /// Receives every forwarded call. It is set once in the constructor and is never null
    /// afterwards, because the constructor rejects null.
    /// </summary>
    private readonly ICoreIOCRegistryAdapter _registryAdapter;

    #region ICoreIOCCanCreateInstanceRegistryMethods

    /// <summary>
    /// Asks the adapter whether an instance of the type could be created, with no instance name and
    /// with NameOnly resolving.
    /// </summary>
    public bool CanCreateInstance(Type typeOfInstance)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        // Passing null as the name is how the unnamed overloads reach the adapter. The named
        // overloads reject a null name themselves, so inside this class a null name only ever
        // comes from the unnamed paths.
        return CanCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.NameOnly);
    }

    /// <summary>
    /// Checks a named registration with NameOnly resolving. An empty string is not rejected here;
    /// it is passed on exactly as given.
    /// </summary>
    public bool CanCreateInstance(Type typeOfInstance, string instanceName)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanCreateInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly);
    }

    /// <summary>
    /// In this form the caller picks how the name is resolved; the two overloads above call the
    /// same helper with NameOnly instead.
    /// </summary>
    public bool CanCreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanCreateInstanceInternal(typeOfInstance, instanceName, nameResolving);
    }

    #endregion

    #region ICoreIOCCanCreateInstanceOfRegistryMethods

    /// <summary>
    /// Generic counterpart. The class constraint lets typeof(TInstance) take the place of the Type
    /// argument, so no null check on the type is needed.
    /// </summary>
    public bool CanCreateInstanceOf<TInstance>()
        where TInstance : class
    {
        return CanCreateInstanceInternal(typeof(TInstance), null, eCoreIOCNameResolving.NameOnly);
    }

    public bool CanCreateInstanceOf<TInstance>(string instanceName)
        where TInstance : class
    {
        // Only the name can be null in the generic forms, so it is the only argument checked.
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanCreateInstanceInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.NameOnly);
    }

    /// <summary>
    /// Generic form with caller-chosen name resolving; it reaches the same helper as the
    /// non-generic three-argument overload.
    /// </summary>
    public bool CanCreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanCreateInstanceInternal(typeof(TInstance), instanceName, nameResolving);
    }

    #endregion

    #region Private Method - bool CanCreateInstanceInternal

    /// <summary>
    /// All six can-create overloads end here, so the adapter call and its argument order live in
    /// one place.
    /// </summary>
    private bool CanCreateInstanceInternal(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving)
    {
        return _registryAdapter.CanCreateInstance(typeOfInstance, instanceName, nameResolving);
    }

    #endregion

    #region ICoreIOCCanGetInstanceRegistryMethods

    /// <summary>
    /// The can-get overloads mirror the can-create ones but add fromScope, which is passed to the
    /// adapter. Overloads that do not take fromScope pass false.
    /// </summary>
    public bool CanGetInstance(Type typeOfInstance)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        return CanGetInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.NameOnly, false);
    }

    /// <summary>
    /// A call with only a Type binds to the overload above, not this one, because C# prefers the
    /// candidate that needs no omitted optional arguments. A call reaches this one only when an
    /// optional argument is named or given.
    /// </summary>
    public bool CanGetInstance(Type typeOfInstance, NCObject? namedArgumentGuard = null, bool fromScope = false)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        // fromScope goes through as given, while the name stays null and resolving stays NameOnly.
        return CanGetInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.NameOnly, fromScope);
    }

    public bool CanGetInstance(Type typeOfInstance, string instanceName)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly, false);
    }

    /// <summary>
    /// Named form with fromScope. The type and the name are both checked for null before anything
    /// is forwarded.
    /// </summary>
    public bool CanGetInstance(Type typeOfInstance, string instanceName, NCObject? namedArgumentGuard = null, bool fromScope = false)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly, fromScope);
    }

    /// <summary>
    /// Named form with caller-chosen resolving. fromScope is fixed at false here.
    /// </summary>
    public bool CanGetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeOfInstance, instanceName, nameResolving, false);
    }

    /// <summary>
    /// The most general can-get overload. Every other can-get overload calls the same helper and
    /// substitutes NameOnly and/or false for the arguments it lacks.
    /// </summary>
    public bool CanGetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, NCObject? namedArgumentGuard = null, bool fromScope = false)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeOfInstance, instanceName, nameResolving, fromScope);
    }

    #endregion

    #region ICoreIOCCanGetInstanceOfRegistryMethods

    /// <summary>
    /// Generic can-get forms use typeof(TInstance) for the type and apply the same defaults as the
    /// non-generic ones.
    /// </summary>
    public bool CanGetInstanceOf<TInstance>()
        where TInstance : class
    {
        return CanGetInstanceInternal(typeof(TInstance), null, eCoreIOCNameResolving.NameOnly, false);
    }

    /// <summary>
    /// As with the non-generic pair, a call with no arguments binds to the overload above rather
    /// than to this one.
    /// </summary>
    public bool CanGetInstanceOf<TInstance>(NCObject? namedArgumentGuard = null, bool fromScope = false)
        where TInstance : class
    {
        return CanGetInstanceInternal(typeof(TInstance), null, eCoreIOCNameResolving.NameOnly, fromScope);
    }

    public bool CanGetInstanceOf<TInstance>(string instanceName)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.NameOnly, false);
    }

    /// <summary>
    /// Named generic form with fromScope; only the name needs a null check.
    /// </summary>
    public bool CanGetInstanceOf<TInstance>(string instanceName, NCObject? namedArgumentGuard = null, bool fromScope = false)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.NameOnly, fromScope);
    }

    public bool CanGetInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeof(TInstance), instanceName, nameResolving, false);
    }

    /// <summary>
    /// The most general generic can-get overload, equivalent to the non-generic five-argument form.
    /// </summary>
    public bool CanGetInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, NCObject? namedArgumentGuard = null, bool fromScope = false)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return CanGetInstanceInternal(typeof(TInstance), instanceName, nameResolving, fromScope);
    }

    #endregion

    #region Private Method - bool CanGetInstanceInternal

    /// <summary>
    /// All twelve can-get overloads end here. fromScope is the only argument that the can-create
    /// path does not have.
    /// </summary>
    private bool CanGetInstanceInternal(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, bool fromScope)
    {
        return _registryAdapter.CanGetInstance(typeOfInstance, instanceName, nameResolving, fromScope);
    }

    #endregion

    /// <inheritdoc/>
    public ICoreIOCRegistry CreateOverlayRegistry()
    {
        // An overlay can be made only from a registry that is not a scope. IsScope is read from
        // the adapter, so for a scope this throws CoreMemberAccessNotSupportedException before the
        // adapter is asked for anything.
        if (IsScope)
        {
            throw new CoreMemberAccessNotSupportedException(this, nameof(CreateOverlayRegistry));
        }

        // The new registry comes from the adapter rather than from this class, so the adapter
        // decides its type and how it relates to this registry.
        return _registryAdapter.CreateOverlayRegistry();
    }

    #region ICoreContainerVersionProperty

    /// <summary>
    /// This is an explicit cast: if the adapter does not implement ICoreContainerVersionProperty,
    /// reading the property throws InvalidCastException instead of returning a value.
    /// </summary>
    public int ContainerVersion => ((ICoreContainerVersionProperty)_registryAdapter).ContainerVersion;

    #endregion

    #region ICoreIOCIsScopeProperty

    /// <summary>
    /// Uses the same cast pattern. This value also decides whether CreateOverlayRegistry is
    /// allowed.
    /// </summary>
    public bool IsScope => ((ICoreIOCIsScopeProperty)_registryAdapter).IsScope;

    #endregion

    #region ICoreIOCFactoryProperty

    /// <summary>
    /// Hidden from debugger views because reading it throws when the adapter has no factory.
    /// Otherwise, inspecting the object in a debugger would raise that exception. Callers who
    /// cannot be sure a factory exists should use TryGetFactory.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ICoreIOCFactory Factory => TryGetFactory(out var factory) ? factory : throw new CoreMemberAccessNotSupportedException(this, nameof(Factory));

    #endregion

    #region ICoreIOCRegistrationInitiator

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor<TInterface> Register<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TInterface>(string instanceName)
        where TInterface : class
    {
        // Registration passes through to the adapter's RegistrationInitiator and returns its
        // successor for chained configuration. The DynamicallyAccessedMembers annotations tell the
        // .NET trimmer to keep the constructors, fields, properties and interfaces of the
        // registered type, so those members stay reachable by reflection in trimmed builds.
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        // RegistrationInitiator is read on every call rather than cached, so the adapter decides
        // which initiator serves each registration.
        return _registryAdapter.RegistrationInitiator.Register<TInterface>(instanceName);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor<TInterface> Register<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TInterface>()
        where TInterface : class
    {
        // The unnamed generic registration has no argument to check.
        return _registryAdapter.RegistrationInitiator.Register<TInterface>();
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor Register([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, string instanceName)
    {
        // Non-generic form for types known only at runtime. Both arguments are checked here before
        // the adapter sees them.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return _registryAdapter.RegistrationInitiator.Register(typeOfInterface, instanceName);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor Register([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface)
    {
        // The unnamed non-generic registration checks only the type.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        return _registryAdapter.RegistrationInitiator.Register(typeOfInterface);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor<TInterface> TryRegister<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TInterface>(string instanceName, eCoreIOCSearchScope searchScope = default)
        where TInterface : class
    {
        // TryRegister passes searchScope through unchanged. When the caller omits it, the value is
        // default(eCoreIOCSearchScope), the enum's zero value.
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return _registryAdapter.RegistrationInitiator.TryRegister<TInterface>(instanceName, searchScope);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor<TInterface> TryRegister<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] TInterface>(eCoreIOCSearchScope searchScope = default)
        where TInterface : class
    {
        // The unnamed generic TryRegister forwards only the search scope.
        return _registryAdapter.RegistrationInitiator.TryRegister<TInterface>(searchScope);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor TryRegister([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope = default)
    {
        // Non-generic named TryRegister checks both references, then forwards them with the search
        // scope.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return _registryAdapter.RegistrationInitiator.TryRegister(typeOfInterface, instanceName, searchScope);
    }

    /// <inheritdoc/>
    public ICoreIOCRegistrationSuccessor TryRegister([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, eCoreIOCSearchScope searchScope = default)
    {
        // Non-generic unnamed TryRegister checks only the type.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        return _registryAdapter.RegistrationInitiator.TryRegister(typeOfInterface, searchScope);
    }

    #endregion

    #region ICoreIOCGenericRegistrationInitiator

    /// <inheritdoc/>
    public ICoreIOCGenericRegistrationSuccessor RegisterGeneric([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, string instanceName)
    {
        // Generic registration goes through a separate GenericRegistrationInitiator and returns a
        // generic-registration successor instead of the ordinary one.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        // The adapter supplies the initiator; this class adds only the null checks.
        return _registryAdapter.GenericRegistrationInitiator.RegisterGeneric(typeOfInterface, instanceName);
    }

    /// <inheritdoc/>
    public ICoreIOCGenericRegistrationSuccessor RegisterGeneric([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface)
    {
        // The unnamed generic registration checks only the type.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        return _registryAdapter.GenericRegistrationInitiator.RegisterGeneric(typeOfInterface);
    }

    /// <inheritdoc/>
    public ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, string instanceName, eCoreIOCSearchScope searchScope = default)
    {
        // TryRegisterGeneric follows the same null rules as TryRegister and forwards searchScope
        // unchanged.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return _registryAdapter.GenericRegistrationInitiator.TryRegisterGeneric(typeOfInterface, instanceName, searchScope);
    }

    /// <inheritdoc/>
    public ICoreIOCGenericRegistrationSuccessor TryRegisterGeneric([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfInterface, eCoreIOCSearchScope searchScope = default)
    {
        // The unnamed TryRegisterGeneric checks only the type.
        if (typeOfInterface == null)
        {
            throw new ArgumentNullException(nameof(typeOfInterface));
        }

        return _registryAdapter.GenericRegistrationInitiator.TryRegisterGeneric(typeOfInterface, searchScope);
    }

    #endregion

    #region CoreIOCRegistry.TryGetLifetime

    /// <inheritdoc/>
    public bool TryGetLifetime(Type typeOfInstance, out eCoreIOCLifetime lifetime)
    {
        // The Try lifetime lookups return the adapter's bool and out value unchanged. Overloads
        // without a name pass null and NameOnly.
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        return TryGetLifetimeInternal(typeOfInstance, null, eCoreIOCNameResolving.NameOnly, out lifetime);
    }

    /// <inheritdoc/>
    public bool TryGetLifetime(Type typeOfInstance, string instanceName, out eCoreIOCLifetime lifetime)
    {
        // Named lookup with NameOnly resolving; a null name throws before the adapter is asked.
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return TryGetLifetimeInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly, out lifetime);
    }

    /// <inheritdoc/>
    public bool TryGetLifetime(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime)
    {
        // Named lookup with caller-chosen resolving.
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return TryGetLifetimeInternal(typeOfInstance, instanceName, nameResolving, out lifetime);
    }

    /// <inheritdoc/>
    public bool TryGetLifetimeOf<TInstance>(out eCoreIOCLifetime lifetime)
        where TInstance : class
    {
        // Generic forms take the type from typeof(TInstance), so only the name is checked.
        return TryGetLifetimeInternal(typeof(TInstance), null, eCoreIOCNameResolving.NameOnly, out lifetime);
    }

    /// <inheritdoc/>
    public bool TryGetLifetimeOf<TInstance>(string instanceName, out eCoreIOCLifetime lifetime)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return TryGetLifetimeInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.NameOnly, out lifetime);
    }

    /// <inheritdoc/>
    public bool TryGetLifetimeOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime)
        where TInstance : class
    {
        // Generic named lookup with caller-chosen resolving.
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return TryGetLifetimeInternal(typeof(TInstance), instanceName, nameResolving, out lifetime);
    }

    /// <summary>
    /// All six Try lifetime overloads end here. The out value on a false result is whatever the
    /// adapter leaves in it, so callers should read it only when true is returned.
    /// </summary>
    private bool TryGetLifetimeInternal(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime)
    {
        return _registryAdapter.TryGetLifetime(typeOfInstance, instanceName, nameResolving, out lifetime);
    }

    #endregion

    #region CoreIOCRegistry.GetLifetime

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetime(Type typeOfInstance)
    {
        // The non-Try lifetime lookups make the same adapter call as TryGetLifetime, but they
        // always return a value.
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        return GetLifetimeInternal(typeOfInstance, null, eCoreIOCNameResolving.NameOnly);
    }

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetime(Type typeOfInstance, string instanceName)
    {
        // Named form with NameOnly resolving, checked the same way as its Try counterpart.
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return GetLifetimeInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly);
    }

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetime(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
    {
        if (typeOfInstance == null)
        {
            throw new ArgumentNullException(nameof(typeOfInstance));
        }

        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return GetLifetimeInternal(typeOfInstance, instanceName, nameResolving);
    }

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetimeOf<TInstance>()
        where TInstance : class
    {
        // Generic unnamed form: typeof(TInstance), a null name and NameOnly.
        return GetLifetimeInternal(typeof(TInstance), null, eCoreIOCNameResolving.NameOnly);
    }

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetimeOf<TInstance>(string instanceName)
        where TInstance : class
    {
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return GetLifetimeInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.NameOnly);
    }

    /// <inheritdoc/>
    public eCoreIOCLifetime GetLifetimeOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
        where TInstance : class
    {
        // Generic named form with caller-chosen resolving.
        if (instanceName == null)
        {
            throw new ArgumentNullException(nameof(instanceName));
        }

        return GetLifetimeInternal(typeof(TInstance), instanceName, nameResolving);
    }

    /// <summary>
    /// For example, asking for a type that was never registered makes the adapter return false, and
    /// this helper then returns NotRegistered instead of throwing. That value is therefore the only
    /// sign of a missing registration on the GetLifetime path.
    /// </summary>
    private eCoreIOCLifetime GetLifetimeInternal(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving)
    {
        // Unlike TryGetLifetime, an unknown registration is not an error here: it maps to
        // eCoreIOCLifetime.NotRegistered, so callers must treat Undefined as "not registered" rather
        // than as a real lifetime.
        return _registryAdapter.TryGetLifetime(typeOfInstance, instanceName, nameResolving, out var lifetime)
            ? lifetime
            : eCoreIOCLifetime.NotRegistered;
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCRegistry"/> class.
    /// </summary>
    public CoreIOCRegistry()
        : this(new CoreIOCContainer(SkipOptionalDefaultRegistrations, null))
    {
    }

    /// <summary>
    /// A call written as new CoreIOCRegistry() binds to the parameterless constructor above, which
    /// builds the same kind of container with false and a null factory. Giving
    /// skipOptionalDefaultRegistrations or registrationFactory selects this constructor, which
    /// builds a new CoreIOCContainer from those arguments.
    /// </summary>
    public CoreIOCRegistry(NCObject? namedArgumentGuard = null, bool skipOptionalDefaultRegistrations = SkipOptionalDefaultRegistrations, ICoreIOCRegistrationFactory? registrationFactory = null)
        : this(new CoreIOCContainer(skipOptionalDefaultRegistrations, registrationFactory))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreIOCRegistry"/> class.
    /// </summary>
    /// <param name="registryAdapter">The registry adapter.</param>
    public CoreIOCRegistry(ICoreIOCRegistryAdapter registryAdapter)
    {
        // The null check runs before the assignment, so _registryAdapter is never null once
        // construction finishes.
        ArgumentNullException.ThrowIfNull(registryAdapter);
        _registryAdapter = registryAdapter;
    }

    /// <inheritdoc/>
    public bool TryGetFactory([NotNullWhen(true)] out ICoreIOCFactory? factory)
    {
        // Forwards directly. The Factory property is built on this method, so the two always agree
        // on whether a factory exists.
        return _registryAdapter.TryGetFactory(out factory);
    }

    /// <inheritdoc/>
    public bool TryGetContainerService<TService>([NotNullWhen(true)] out TService? service)
        where TService : class
    {
        // The adapter is asked first, so a service it provides wins over this registry even when
        // this registry also implements TService. The explicit cast throws InvalidCastException if
        // the adapter lacks that interface.
        if (((ICoreIOCTryGetContainerServiceMethods)_registryAdapter).TryGetContainerService(out service))
        {
            return true;
        }

        // Fallback when the adapter has nothing: if this class satisfies TService, the registry
        // returns itself. For example, TryGetContainerService<ICoreIOCRegistry> returns this when
        // the adapter yields no such service.
        if (typeof(TService).IsInstanceOfType(this))
        {
            // The cast goes through object because C# will not convert CoreIOCRegistry directly to
            // a generic parameter. The IsInstanceOfType check just above ensures the cast
            // succeeds.
            service = (TService)(object)this;
            return true;
        }

        // Explicitly cleared on failure so that nothing the adapter left in the out parameter
        // escapes when false is returned.
        service = null;
        return false;
    }

    /// <inheritdoc/>
    public bool TryGetContainerService(Type typeOfService, [NotNullWhen(true)] out object? service)
    {
        // Non-generic form; unlike the generic one, it must reject a null type before any lookup.
        if (typeOfService == null)
        {
            throw new ArgumentNullException(nameof(typeOfService));
        }

        // As in the generic form, the adapter's answer takes priority over the fallback to this
        // registry.
        if (((ICoreIOCTryGetContainerServiceMethods)_registryAdapter).TryGetContainerService(typeOfService, out service))
        {
            return true;
        }

        // This is true for any type this class is assignable to, such as object or any of the
        // interfaces it implements.
        if (typeOfService.IsInstanceOfType(this))
        {
            service = this;
            return true;
        }

        // Cleared for the same reason as in the generic form: no leftover value escapes with a
        // false result.
        service = null;
        return false;
    }
}
