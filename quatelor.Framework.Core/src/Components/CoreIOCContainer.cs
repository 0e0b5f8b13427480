/*
 * Keeps a tree of IoC containers: a root, plus child containers that act as overlays or scopes and
 * can see every ancestor's registrations. Each container stores its own registrations in a
 * registration dictionary and keeps a flat array of itself and its ancestors, ordered from itself
 * up to the root. A lookup walks that array from the nearest level outward and prefers an exact
 * instance-name match. The code then branches on the registration's concrete kind to return a
 * singleton, a scoped instance, a per-call instance or a factory. All containers in one tree share
 * the root's reader/writer lock. A registration change marks the version dirty, and the bump is
 * applied when the outermost write lock is released. Helper services such as token factories,
 * pools and the reflection helper are built lazily: first from a registration, else from the
 * parent or root, else as a new default.
 */
#region using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
#endregion

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Besides resolving instances, it implements the registry adapter, the version and scope
    /// properties, and the container-service lookup; both TryGetContainerService members report no
    /// service.
    /// </summary>
    internal sealed class CoreIOCContainer
        : IDisposable
        , ICoreIOCRegistryAdapter
        , ICoreContainerVersionProperty
        , ICoreIOCIsScopeProperty
        , ICoreIOCTryGetContainerServiceMethods
    {
        #region internal static final member

        /// <summary>
        /// Names are compared ordinally, so "Foo" and "foo" are different names. Two null names
        /// compare equal, which is how the default (unnamed) registration counts as an exact match
        /// in TryGetRegistration and IsRegistered.
        /// </summary>
        internal static readonly StringComparer InstanceNameComparer = StringComparer.Ordinal;

        #endregion
        #region private member

        /// <summary>
        /// Each helper is produced on first access by its Get... method. Lazy&lt;T&gt; built from a
        /// delegate uses ExecutionAndPublication mode, so each helper is created at most once per
        /// container even under concurrent first use.
        /// </summary>
        private readonly Lazy<ICoreOwnerTokenFactoryAdapter> _tokenFactoryAdapter;
        private readonly Lazy<ICoreOwnerTokenFactoryInitiator> _tokenFactoryInitiator;
        private readonly Lazy<ICoreOwnerTokenFactory> _tokenFactory;
        private readonly Lazy<ICoreInstancePoolFactory> _instancePoolFactory;
        private readonly Lazy<ICoreCollectionHelper> _collectionHelper;
        private readonly Lazy<ICoreReflectionHelper> _reflectionHelper;
        private readonly Lazy<ICoreIOCRegistrationFactory> _registrationFactory;
        /// <summary>
        /// Comes only from the constructor argument. Children are always built with null, so only a
        /// root created with an explicit factory holds one, and GetRegistrationFactory returns it
        /// before any registry lookup.
        /// </summary>
        private readonly ICoreIOCRegistrationFactory? _rootRegistrationFactory;
        private readonly Lazy<ICoreIOCRegistrationInitiator> _registrationInitiator;
        private readonly Lazy<ICoreIOCGenericRegistrationInitiator> _genericRegistrationInitiator;
        /// <summary>
        /// On a child, every pool getter forwards to the root's Lazy, so all levels of a tree rent
        /// from and recycle to the same pool instances.
        /// </summary>
        private readonly Lazy<CoreIOCParameterDictionaryPool> _parameterDictionaryPool;
        private readonly Lazy<CoreIOCRegistrationDictionaryPool> _registrationDictionaryPool;
        private readonly Lazy<CoreIOCObjectCachePool> _objectCachePool;
        private readonly Lazy<CoreIOCTypeSetPool> _typeSetPool;
        private readonly Lazy<CoreIOCTypeAssignabilityChecker> _typeAssignabilityChecker;
        private readonly Lazy<CoreIOCGenericTypeAssignabilityChecker> _genericTypeAssignabilityChecker;
        private readonly Lazy<CoreIOCLifetimeObjectCachePool> _lifetimeObjectCachePool;

        /// <summary>
        /// Created once by the root and copied by reference into every descendant, so one lock
        /// guards the registrations, child lists and versions of the whole tree. It uses
        /// NoRecursion, which is why the Enter... helpers first check whether the current thread
        /// already holds it.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock;

        /// <summary>
        /// Index 0 is this container, index 1 its parent and the last element the root. With root
        /// R, child C and grandchild G, G's array is [G, C, R], and a length of 1 marks the root.
        /// </summary>
        private readonly CoreIOCContainer[] _flatContainerHierarchy;

        /// <summary>
        /// Direct children are held through weak references, keyed by the id the child was given,
        /// so an undisposed child can still be collected. The dictionary and the list hold the same
        /// WeakReference object per child.
        /// </summary>
        private readonly Dictionary<uint, WeakReference<CoreIOCContainer>> _childById;
        private readonly List<WeakReference<CoreIOCContainer>> _children;
        /// <summary>
        /// Id handed out by the parent through GetNextChildId; the root always has 0.
        /// </summary>
        private readonly uint _childId;
        /// <summary>
        /// Starts at uint.MaxValue so the first pre-increment wraps to 0 in unchecked arithmetic,
        /// making the first child's id 0.
        /// </summary>
        private uint _lastUsedChildId;

        /// <summary>
        /// Set in Dispose's finally block, so a failed dispose still counts as disposed and later
        /// calls return at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Counts registration changes. It is changed only while the write lock is held: by this
        /// container's own writes, and by a parent's IncrementContainerVersion, which adds 1 to
        /// each live direct child.
        /// </summary>
        private int _containerVersion;
        /// <summary>
        /// Set by PreIncrementContainerVersion during a write and consumed by the outermost
        /// ExitWriteLock, so any number of changes under one write lock add exactly 1.
        /// </summary>
        private bool _containerVersionIsDirty;

        /// <summary>
        /// Null only before construction finishes and after a child has been disposed. It is
        /// volatile because the RegistrationDictionary getter reads and installs it without taking
        /// the lock.
        /// </summary>
        [MaybeNull]
        private volatile CoreIOCRegistrationDictionary _registrationDictionary;

        /// <summary>
        /// Caches one instance creator per concrete type for this container. The concurrent
        /// dictionary lets GetInstanceCreator run without the container lock.
        /// </summary>
        private readonly ConcurrentDictionary<Type, CoreIOCInstanceCreator> _instanceCreatorByTypeOfInstance;

        #endregion


        /// <summary>
        /// Adds a registration to this container's own level only; ancestors are not checked, so
        /// the same type and name may also exist higher up, where this one shadows it. On a key
        /// conflict, TryAdd reports the existing entry and a lifetime-specific exception is thrown
        /// after the lock has been released.
        /// </summary>
        internal void AddRegistration(CoreIOCRegistrationBase registration)
        {
            CoreIOCRegistrationBase? conflictItem;
            bool doExitLock;
            EnterWriteLock(out doExitLock);
            try
            {
                // Reading RegistrationDictionary here may rent a new dictionary if this child was
                // disposed; the write lock is already held, so the add and the version mark are
                // atomic for other threads.
                if (RegistrationDictionary.TryAdd(registration, out conflictItem))
                {
                    // Only marks the version dirty; the actual increment happens in ExitWriteLock
                    // in the finally below, before the lock is released.
                    PreIncrementContainerVersion();
                    return;
                }
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }

            // conflictItem is set by the failed TryAdd. Its filter picks the exception type, with
            // the unique-key exception as the inner exception. A filter value matching none of the
            // three cases throws the unique-key exception itself.
            var exception = new CoreUniqueKeyConstraintException(registration);
            switch (conflictItem.Filter)
            {
                case eCoreIOCMappingFilter.Singleton:
                    throw new CoreIOCTypeIsRegisteredAsSingletonException(conflictItem.TypeOfInstance, conflictItem.InstanceName, exception);
                case eCoreIOCMappingFilter.Transient:
                    throw new CoreIOCTypeIsRegisteredAsTransientException(conflictItem.TypeOfInstance, conflictItem.InstanceName, exception);
                case eCoreIOCMappingFilter.Scoped:
                    throw new CoreIOCTypeIsRegisteredAsScopedException(conflictItem.TypeOfInstance, conflictItem.InstanceName, exception);
                default:
                    throw exception;
            }
        }


        /// <summary>
        /// True only when the nearest matching registration, searched through all ancestors, has
        /// the Transient bit. Depending on nameResolving, that registration may stand under a
        /// different name than the one asked for.
        /// </summary>
        public bool CanCreateInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                // The bit test keeps the read lock held until the registration has been fully
                // inspected.
                return TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out var registration) 
                    && (registration.Filter & eCoreIOCMappingFilter.Transient) > 0;
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Singleton registrations always pass. Scoped ones pass only when fromScope is true. For
        /// example, a Scoped registration with fromScope false gives a filter of Singleton only,
        /// the AND is 0 and the result is false.
        /// </summary>
        public bool CanGetInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, bool fromScope)
        {
            eCoreIOCMappingFilter filter = eCoreIOCMappingFilter.Singleton;
            if (fromScope == true)
                filter |= eCoreIOCMappingFilter.Scoped;

            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                return TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out var registration) 
                    && (registration.Filter & filter) > 0;
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Wraps a new non-scope child container in a registry. The write lock is required because
        /// the child constructor takes an id from this container's counter and adds itself to its
        /// child lists.
        /// </summary>
        public CoreIOCRegistry CreateOverlayRegistry()
        {
            bool doExitLock;
            EnterWriteLock(out doExitLock);
            try
            {
                return new CoreIOCRegistry(CreateChildContainer());
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }


        /// <summary>
        /// Same as the overlay path, but the child is marked as a scope. It therefore also
        /// registers ICoreIOCScopeFactory, and per-scope registrations can be resolved through it.
        /// </summary>
        internal CoreIOCContainer CreateScope()
        {
            bool doExitLock;
            EnterWriteLock(out doExitLock);
            try
            {
                return CreateChildContainer(isScope: true);
            }
            finally
            {
                ExitWriteLock(doExitLock);
            }
        }


        /// <summary>
        /// A root's hierarchy holds only itself, which is what IsRootContainer tests for.
        /// </summary>
        private static CoreIOCContainer[] NewContainerHierarchy(CoreIOCContainer root)
        {
            return [root];
        }


        /// <summary>
        /// The parameter named root receives the new child's parent from the constructor. Its array
        /// is copied one slot to the right and the child goes into slot 0. A parent array [C, R] of
        /// length 2 gives a new array of 3 with C and R in slots 1 and 2, so the result is [child,
        /// C, R].
        /// </summary>
        private static CoreIOCContainer[] ExtendContainerHierarchy(CoreIOCContainer root, CoreIOCContainer child)
        {
            int rootLength = root._flatContainerHierarchy.Length;
            var extendedContainerHierarchy = new CoreIOCContainer[rootLength + 1];
            Array.Copy(root._flatContainerHierarchy, 0, extendedContainerHierarchy, 1, rootLength);
            extendedContainerHierarchy[0] = child;
            return extendedContainerHierarchy;
        }


        /// <summary>
        /// Runs only for a root built with skipOptionalDefaultRegistrations false; children always
        /// skip it. Registering the helpers here lets the Get... helper methods find them through
        /// TryGetInstance, so the registry's instances are used instead of the fallback "new"
        /// objects.
        /// </summary>
        private static void RegisterOptionalDefaultRegistrations(CoreIOCContainer container)
        {
            // These are added straight into the dictionary, without the lock or a version change,
            // because the container is still being constructed.
            RegisterSingleton<ICoreOwnerTokenFactoryAdapter, CoreOwnerTokenFactoryAdapter>(container);
            RegisterSingleton<ICoreOwnerTokenFactoryInitiator, CoreOwnerTokenFactoryInitiator>(container);
            RegisterSingleton<ICoreOwnerTokenFactory, CoreOwnerTokenFactory>(container);
            RegisterSingleton<ICoreInstancePoolFactory, CoreInstancePoolFactory>(container);
            RegisterSingleton<ICoreCollectionHelper, CoreCollectionHelper>(container);
            RegisterSingleton<ICoreReflectionHelper, CoreReflectionHelper>(container);
            RegisterSingleton<ICoreIOCRegistrationFactory, CoreIOCRegistrationFactory>(container);
            // The bootstrapper is per call, so TryGetInstance never returns it; it is produced
            // only through the create paths.
            RegisterInstancePerCall<ICoreBootstrapper, CoreBootstrapper>(container);

            // Maps the open generic IEnumerable<> to the enumerator type. A request for any closed
            // IEnumerable<T> is resolved per call by closing CoreIOCInstanceEnumerator<> over T.
            RegisterGenericInstancePerCall(container, typeof(IEnumerable<>), typeof(CoreIOCInstanceEnumerator<>));
        }


        /// <summary>
        /// Adds a default-named singleton whose resolver builds TClass from this container. The
        /// DynamicallyAccessedMembers annotation tells the trimmer to keep TClass's constructors,
        /// fields and properties for reflection-based creation.
        /// </summary>
        private static void RegisterSingleton<TInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass>(CoreIOCContainer container)
            where TInterface : class
            where TClass : class, TInterface
        {
            container.RegistrationDictionary.Add(new CoreIOCSingletonRegistration<TInterface, TClass>(
                instanceName: null,
                new CoreIOCSingletonInstanceCreatorResolver<TInterface, TClass>(container)));
        }


        /// <summary>
        /// Adds a default-named singleton that always hands out the instance supplied here instead
        /// of creating one.
        /// </summary>
        private static void RegisterSingleton<TInterface, TClass>(CoreIOCContainer container, TClass instance)
            where TInterface : class
            where TClass : class, TInterface
        {
            container.RegistrationDictionary.Add(new CoreIOCSingletonRegistration<TInterface, TClass>(
                instanceName: null,
                new CoreIOCSingletonFixedInstanceResolver<TInterface, TClass>(instance)));
        }


        /// <summary>
        /// Adds a default-named per-call registration with the Transient filter.
        /// </summary>
        private static void RegisterInstancePerCall<TInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TClass>(CoreIOCContainer container)
            where TInterface : class
            where TClass : class, TInterface
        {
            container.RegistrationDictionary.Add(new CoreIOCInstancePerCallRegistration<TInterface, TClass>(
                instanceName: null,
                new CoreIOCFactoryInstanceCreatorResolver<TInterface, TClass>(eCoreIOCMappingFilter.Transient, default)
            ));
        }


        /// <summary>
        /// Registers an open generic type definition as the instance type, with a resolver that
        /// closes typeOfClass over the requested type arguments on each call.
        /// </summary>
        private static void RegisterGenericInstancePerCall(CoreIOCContainer container, Type genericTypeDefinition, Type typeOfClass)
        {
            container.RegistrationDictionary.Add(new CoreIOCGenericInstancePerCallRegistration(
                instanceName: null,
                typeOfInstance: genericTypeDefinition,
                new CoreIOCGenericFactoryInstanceCreatorResolver(container, genericTypeDefinition, eCoreIOCMappingFilter.Transient, typeOfClass, default)
            ));
        }


        /// <summary>
        /// Uses the hierarchy length rather than a parent reference: 1 means root, anything longer
        /// means child.
        /// </summary>
        private bool IsRootContainer => _flatContainerHierarchy.Length == 1;
        private bool IsChildContainer => _flatContainerHierarchy.Length != 1;


        /// <summary>
        /// The root is always the last element, whatever the depth.
        /// </summary>
        private CoreIOCContainer RootContainer
        {
            get
            {
                int containerHierarchyLength = _flatContainerHierarchy.Length;
                return _flatContainerHierarchy[containerHierarchyLength - 1];
            }
        }


        /// <summary>
        /// Only valid on a child; on the root, index 1 is out of range, which is why every caller
        /// checks IsRootContainer first.
        /// </summary>
        private CoreIOCContainer ParentContainer => _flatContainerHierarchy[1];


        /// <summary>
        /// Children use this in Dispose to skip unlinking themselves once the shared lock has been
        /// disposed by the root.
        /// </summary>
        private bool IsRootContainerDisposed => RootContainer._isDisposed;


        /// <summary>
        /// Read under the read lock. The write path bumps the version before releasing its lock, so
        /// a reader never sees changed registrations paired with the old version number.
        /// </summary>
        public int ContainerVersion
        {
            get
            {
                bool doExitLock;
                EnterReadLock(out doExitLock);
                try
                {
                    return _containerVersion;
                }
                finally
                {
                    ExitReadLock(doExitLock);
                }
            }
        }


        /// <summary>
        /// Fixed at construction. It decides whether per-scope registrations can be resolved in the
        /// TryGet... methods.
        /// </summary>
        public bool IsScope { get; }


        /// <summary>
        /// One factory per container, created in the constructor and registered at this level as
        /// ICoreIOCFactory and IServiceProvider, so a lookup from this container finds it before
        /// any ancestor's.
        /// </summary>
        internal CoreIOCFactory Factory { get; }


        /// <summary>
        /// Hidden from the debugger's variable view, so looking at a container there does not
        /// evaluate this or the following Lazy values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreOwnerTokenFactoryAdapter TokenFactoryAdapter => _tokenFactoryAdapter.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreOwnerTokenFactoryInitiator TokenFactoryInitiator => _tokenFactoryInitiator.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ICoreOwnerTokenFactory TokenFactory => _tokenFactory.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreInstancePoolFactory InstancePoolFactory => _instancePoolFactory.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreCollectionHelper CollectionHelper => _collectionHelper.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ICoreReflectionHelper ReflectionHelper => _reflectionHelper.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreIOCRegistrationFactory RegistrationFactory => _registrationFactory.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ICoreIOCRegistrationInitiator RegistrationInitiator => _registrationInitiator.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ICoreIOCGenericRegistrationInitiator GenericRegistrationInitiator => _genericRegistrationInitiator.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCParameterDictionaryPool ParameterDictionaryPool => _parameterDictionaryPool.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CoreIOCRegistrationDictionaryPool RegistrationDictionaryPool => _registrationDictionaryPool.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCObjectCachePool ObjectCachePool => _objectCachePool.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CoreIOCTypeSetPool TypeSetPool => _typeSetPool.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCTypeAssignabilityChecker TypeAssignabilityChecker => _typeAssignabilityChecker.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCGenericTypeAssignabilityChecker GenericTypeAssignabilityChecker => _genericTypeAssignabilityChecker.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCLifetimeObjectCachePool LifetimeObjectCachePool => _lifetimeObjectCachePool.Value;
        /// <summary>
        /// Created per container and passed to RegistrationFactory.CreateInitiator, so
        /// registrations made through this container's initiators are added to this level.
        /// </summary>
        private CoreIOCRegistrationAdapter RegistrationAdapter { get; }
        internal CoreIOCGenericRegistrationAdapter GenericRegistrationAdapter { get; }


        /// <summary>
        /// Returns this level's dictionary, creating one if the field is null, for example after a
        /// child has been disposed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CoreIOCRegistrationDictionary RegistrationDictionary
        {
            get
            {
                // No need to lock, it's a local cache.
                var registrationDictionary = _registrationDictionary;
                // The local copy of the volatile field gives a single read, so the null check and
                // the returned value always refer to the same object.
                if (registrationDictionary != null)
                    return registrationDictionary;

                // Rented from the root's pool, because RegistrationDictionaryPool forwards to the
                // root.
                var newDictionary = RegistrationDictionaryPool.GetInstance();
                // CompareExchange returns the previous value: null means our dictionary was
                // installed; otherwise another thread won the race.
                registrationDictionary = Interlocked.CompareExchange(ref _registrationDictionary, newDictionary, null);
                if (registrationDictionary == null)
                    return newDictionary;

                // The losing thread returns its rented dictionary to the pool and uses the
                // winner's, so only one dictionary is ever attached.
                RegistrationDictionaryPool.Recycle(newDictionary);
                return registrationDictionary;
            }
        }


        /// <summary>
        /// ReaderWriterLockSlim reports these per thread. A held write lock also counts as a read
        /// lock, matching the test in EnterReadLock.
        /// </summary>
        private bool IsWriteLockHeld => _lock.IsWriteLockHeld;
        private bool IsReadLockHeld => _lock.IsReadLockHeld || _lock.IsWriteLockHeld;


        /// <summary>
        /// Creates a root: no parent, not a scope, with the caller choosing whether default helper
        /// registrations are added and optionally supplying the registration factory.
        /// </summary>
        internal CoreIOCContainer(bool skipOptionalDefaultRegistrations, ICoreIOCRegistrationFactory? registrationFactory)
            : this(parent: null, isScope: false, skipOptionalDefaultRegistrations, registrationFactory)
        { }


        /// <summary>
        /// Creates a child, which never adds the optional default registrations and never carries
        /// its own registration factory.
        /// </summary>
        private CoreIOCContainer(CoreIOCContainer? parent, bool isScope)
            : this(parent, isScope, skipOptionalDefaultRegistrations: true, registrationFactory: null)
        { }


        /// <summary>
        /// Shared construction path. The order matters: _flatContainerHierarchy must be set before
        /// anything reads a pool, because the pool getters of a child go through RootContainer.
        /// </summary>
        private CoreIOCContainer(CoreIOCContainer? parent, bool isScope, bool skipOptionalDefaultRegistrations, ICoreIOCRegistrationFactory? registrationFactory)
        {
            // Collection expressions give empty collections, and no child or cached creator exists
            // yet.
            _childById = [];
            _children = [];
            _lastUsedChildId = uint.MaxValue;
            _containerVersion = 0;
            _containerVersionIsDirty = false;
            _registrationDictionary = null;
            _instanceCreatorByTypeOfInstance = [];

            // The Lazy objects only capture their Get... methods. None runs until first access, by
            // which time the hierarchy, the lock and the dictionary are set.
            _tokenFactoryAdapter = new Lazy<ICoreOwnerTokenFactoryAdapter>(GetTokenFactoryAdapter);
            _tokenFactoryInitiator = new Lazy<ICoreOwnerTokenFactoryInitiator>(GetTokenFactoryInitiator);
            _tokenFactory = new Lazy<ICoreOwnerTokenFactory>(GetTokenFactory);
            _instancePoolFactory = new Lazy<ICoreInstancePoolFactory>(GetInstancePoolFactory);
            _collectionHelper = new Lazy<ICoreCollectionHelper>(GetCollectionHelper);
            _reflectionHelper = new Lazy<ICoreReflectionHelper>(GetReflectionHelper);
            _registrationFactory = new Lazy<ICoreIOCRegistrationFactory>(GetRegistrationFactory);
            _registrationInitiator = new Lazy<ICoreIOCRegistrationInitiator>(GetRegistrationInitiator);
            _genericRegistrationInitiator = new Lazy<ICoreIOCGenericRegistrationInitiator>(GetGenericRegistrationInitiator);
            // Stored as given. Only the root constructor can pass a non-null value.
            _rootRegistrationFactory = registrationFactory;
            _parameterDictionaryPool = new Lazy<CoreIOCParameterDictionaryPool>(GetParameterDictionaryPool);
            _registrationDictionaryPool = new Lazy<CoreIOCRegistrationDictionaryPool>(GetRegistrationDictionaryPool);
            _objectCachePool = new Lazy<CoreIOCObjectCachePool>(GetObjectCachePool);
            _typeSetPool = new Lazy<CoreIOCTypeSetPool>(GetTypeSetPool);
            _typeAssignabilityChecker = new Lazy<CoreIOCTypeAssignabilityChecker>(GetTypeAssignabilityChecker);
            _genericTypeAssignabilityChecker = new Lazy<CoreIOCGenericTypeAssignabilityChecker>(GetGenericTypeAssignabilityChecker);
            _lifetimeObjectCachePool = new Lazy<CoreIOCLifetimeObjectCachePool>(GetLifetimeObjectCachePool);

            // Factory and both adapters receive this container before its lock and hierarchy are
            // set, so their constructors must not use the container yet.
            IsScope = isScope;
            Factory = new CoreIOCFactory(this);
            RegistrationAdapter = new CoreIOCRegistrationAdapter(this);
            GenericRegistrationAdapter = new CoreIOCGenericRegistrationAdapter(this);

            // Root branch: creates the tree's lock, a one-element hierarchy and id 0.
            if (parent == null)
            {
                _lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
                _flatContainerHierarchy = NewContainerHierarchy(this);
                _childId = 0u;
                // The root's dictionary is constructed directly rather than rented. Dispose only
                // recycles dictionaries of children.
                _registrationDictionary = new CoreIOCRegistrationDictionary();
            }
            else
            {
                // Child branch: shares the parent's lock, extends the parent's hierarchy and links
                // itself into the parent's child lists. Callers hold the write lock, because
                // GetNextChildId and AddChildContainer change parent state.
                _lock = parent._lock;
                _flatContainerHierarchy = ExtendContainerHierarchy(parent, this);
                _childId = parent.GetNextChildId();
                parent.AddChildContainer(this);
                // Rented from the root's pool; this works only because _flatContainerHierarchy was
                // assigned just above.
                _registrationDictionary = RegistrationDictionaryPool.GetInstance();
            }

            // Registered at every level, so a lookup from any container returns that container's
            // own factory: TryGetRegistration stops at the nearest exact name match.
            RegisterSingleton<ICoreIOCFactory, CoreIOCFactory>(this, Factory);
            if (isScope == true)
                RegisterSingleton<ICoreIOCScopeFactory, CoreIOCFactory>(this, Factory);
            RegisterSingleton<IServiceProvider, CoreIOCFactory>(this, Factory);

            // Children always reach this with skipOptionalDefaultRegistrations true, so only a
            // root can add the helper defaults.
            if (skipOptionalDefaultRegistrations == false)
                RegisterOptionalDefaultRegistrations(this);
        }

        /// <summary>
        /// Runs only for containers that were never disposed. Any exception from Dispose is
        /// swallowed, because an exception leaving a finalizer would end the process.
        /// </summary>
        [SuppressMessage("Design", "CA1065:Methoden sollten keine unerwarteten Ausnahmen auslösen.", Justification = "Disposing has finished and exceptions cannot longer be thrown or assumed to be propagated.")]
        ~CoreIOCContainer()
        {
            try { Dispose(); } catch { }
        }

        /// <summary>
        /// Repeated calls return at once. A root only disposes the shared lock. A child, while the
        /// root is still alive, unlinks itself from its parent under the write lock and returns its
        /// dictionary to the pool.
        /// </summary>
        public void Dispose()
        {
            // The flag is set in the finally below, so even a dispose that threw is not retried.
            if (_isDisposed == true)
                return;

            try
            {
                // Disposing the lock makes it unusable for every descendant as well, which is why
                // children check IsRootContainerDisposed before locking.
                if (IsRootContainer)
                {
                    _lock.Dispose();
                }
                else if (!IsRootContainerDisposed)
                {
                    // Releasing this write lock also applies any pending version change through
                    // ExitWriteLock.
                    bool doExitLock;
                    EnterWriteLock(out doExitLock);
                    try
                    {
                        ParentContainer.RemoveChildContainer(this);
                    }
                    finally
                    {
                        ExitWriteLock(doExitLock);
                    }

                    // Detaching the dictionary with an exchange means it is recycled at most once.
                    // Lookups then skip this level, since TryGetRegistrationDictionary sees null.
                    var registrationDictionary = Interlocked.Exchange(ref _registrationDictionary, value: null);
                    if (registrationDictionary != null)
                        RegistrationDictionaryPool.Recycle(registrationDictionary);
                }
            }
            finally
            {
                // Set even when unlinking threw, so the finalizer's later call does nothing.
                _isDisposed = true;
            }

            // Reached only when no exception escaped, so the finalizer stays queued if disposing
            // failed.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Always reports no service and leaves the out value at its default.
        /// </summary>
        bool ICoreIOCTryGetContainerServiceMethods.TryGetContainerService<TService>([MaybeNullWhen(returnValue: false)] out TService service)
        {
            service = default;
            return false;
        }


        /// <summary>
        /// Like the generic variant, always false with a null out value.
        /// </summary>
        public bool TryGetContainerService(Type typeOfService, [MaybeNullWhen(returnValue: false)] out object service)
        {
            service = null;
            return false;
        }


        /// <summary>
        /// The lock is NoRecursion, so entering it again on the same thread would throw
        /// LockRecursionException. If the thread already holds the write lock, doExitLock is false
        /// and only the outermost caller releases. A thread holding only a read lock still cannot
        /// enter here: that throws as well.
        /// </summary>
        [DebuggerStepThrough]
        [ExcludeFromCodeCoverage]
        private void EnterWriteLock(out bool doExitLock)
        {
            if (_lock.IsWriteLockHeld == true)
            {
                doExitLock = false;
            }
            else
            {
                doExitLock = true;
                _lock.EnterWriteLock();
            }
        }


        /// <summary>
        /// Only the outermost release applies a pending version change, and it does so before
        /// ExitWriteLock. Readers waiting on the lock then see the new version together with the
        /// new registrations.
        /// </summary>
        [DebuggerStepThrough]
        [ExcludeFromCodeCoverage]
        private void ExitWriteLock(bool doExitLock)
        {
            if (doExitLock)
            {
                // The dirty flag is cleared inside IncrementContainerVersion, so a later write
                // without changes leaves the version as it is.
                if (_containerVersionIsDirty)
                    IncrementContainerVersion();

                _lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// Skips entering when the thread already holds either lock. This lets read helpers such as
        /// TryGetInstance run inside a write section, for instance when a Lazy helper is first
        /// forced there.
        /// </summary>
        [DebuggerStepThrough]
        [ExcludeFromCodeCoverage]
        private void EnterReadLock(out bool doExitLock)
        {
            if (_lock.IsReadLockHeld || _lock.IsWriteLockHeld)
            {
                doExitLock = false;
            }
            else
            {
                doExitLock = true;
                _lock.EnterReadLock();
            }
        }


        /// <summary>
        /// Releases only when the matching EnterReadLock actually entered.
        /// </summary>
        [DebuggerStepThrough]
        [ExcludeFromCodeCoverage]
        private void ExitReadLock(bool doExitLock)
        {
            if (doExitLock)
                _lock.ExitReadLock();
        }


        /// <summary>
        /// Always succeeds with this container's own factory.
        /// </summary>
        public bool TryGetFactory([MaybeNullWhen(returnValue: false)] out ICoreIOCFactory factory)
        {
            factory = Factory;
            return true;
        }


        /// <summary>
        /// Walks up the hierarchy without looking at registrations, so every container in a tree
        /// ends up with the root's single adapter instance.
        /// </summary>
        private ICoreOwnerTokenFactoryAdapter GetTokenFactoryAdapter()
        {
            if (!IsRootContainer)
                return ParentContainer.TokenFactoryAdapter;

            return new CoreOwnerTokenFactoryAdapter();
        }


        private ICoreOwnerTokenFactoryInitiator GetTokenFactoryInitiator()
        {
            if (!IsRootContainer)
                return ParentContainer.TokenFactoryInitiator;

            return new CoreOwnerTokenFactoryInitiator();
        }


        /// <summary>
        /// Uses a singleton or scoped registration visible from here first; a per-call registration
        /// makes TryGetInstance return false. Otherwise it takes the parent's token factory, and
        /// only the root builds a new one from the initiator and adapter.
        /// </summary>
        private ICoreOwnerTokenFactory GetTokenFactory()
        {
            if (TryGetInstance(typeof(ICoreOwnerTokenFactory), instanceName: null, eCoreIOCNameResolving.NameOnly, out var tokenFactory))
                return (ICoreOwnerTokenFactory)tokenFactory;

            // TryGetInstance already searched every ancestor, so this fallback ends at the root's
            // new instance when nothing is registered anywhere.
            if (!IsRootContainer)
                return ParentContainer.TokenFactory;

            return new CoreOwnerTokenFactory(TokenFactoryInitiator, TokenFactoryAdapter);
        }


        private ICoreInstancePoolFactory GetInstancePoolFactory()
        {
            if (TryGetInstance(typeof(ICoreInstancePoolFactory), instanceName: null, eCoreIOCNameResolving.NameOnly, out var instancePoolFactory))
                return (ICoreInstancePoolFactory)instancePoolFactory;

            if (!IsRootContainer)
                return ParentContainer.InstancePoolFactory;

            return new CoreInstancePoolFactory();
        }


        private ICoreCollectionHelper GetCollectionHelper()
        {
            if (TryGetInstance(typeof(ICoreCollectionHelper), instanceName: null, eCoreIOCNameResolving.NameOnly, out var collectionHelper))
                return (ICoreCollectionHelper)collectionHelper;

            if (!IsRootContainer)
                return ParentContainer.CollectionHelper;

            return new CoreCollectionHelper(InstancePoolFactory);
        }


        private ICoreReflectionHelper GetReflectionHelper()
        {
            if (TryGetInstance(typeof(ICoreReflectionHelper), instanceName: null, eCoreIOCNameResolving.NameOnly, out var reflectionHelper))
                return (ICoreReflectionHelper)reflectionHelper;

            if (!IsRootContainer)
                return ParentContainer.ReflectionHelper;

            return new CoreReflectionHelper(CollectionHelper);
        }


        /// <summary>
        /// The factory passed to the root constructor wins over any registration. Helpers build on
        /// each other: the registration factory needs ReflectionHelper, which needs
        /// CollectionHelper, which needs InstancePoolFactory.
        /// </summary>
        private ICoreIOCRegistrationFactory GetRegistrationFactory()
        {
            // Set only on a root, so children continue with the registry lookup and then the
            // parent.
            if (_rootRegistrationFactory != null)
                return _rootRegistrationFactory;

            if (TryGetInstance(typeof(ICoreIOCRegistrationFactory), instanceName: null, eCoreIOCNameResolving.NameOnly, out var registrationFactory))
                return (ICoreIOCRegistrationFactory)registrationFactory;

            if (!IsRootContainer)
                return ParentContainer.RegistrationFactory;

            return new CoreIOCRegistrationFactory(ReflectionHelper);
        }


        /// <summary>
        /// Built per container from its own RegistrationAdapter, so registering through it adds to
        /// this level even though the factory may be shared with ancestors.
        /// </summary>
        private ICoreIOCRegistrationInitiator GetRegistrationInitiator()
        {
            return RegistrationFactory.CreateInitiator(RegistrationAdapter);
        }


        private ICoreIOCGenericRegistrationInitiator GetGenericRegistrationInitiator()
        {
            return RegistrationFactory.CreateInitiator(GenericRegistrationAdapter);
        }


        /// <summary>
        /// This and the following pool and checker getters forward from a child to the root's Lazy,
        /// so a tree has one instance of each, built at the root with the root's
        /// InstancePoolFactory.
        /// </summary>
        private CoreIOCParameterDictionaryPool GetParameterDictionaryPool()
        {
            if (!IsRootContainer)
                return RootContainer.ParameterDictionaryPool;
            return new CoreIOCParameterDictionaryPool(InstancePoolFactory);
        }


        private CoreIOCRegistrationDictionaryPool GetRegistrationDictionaryPool()
        {
            if (!IsRootContainer)
                return RootContainer.RegistrationDictionaryPool;
            return new CoreIOCRegistrationDictionaryPool(InstancePoolFactory);
        }


        private CoreIOCObjectCachePool GetObjectCachePool()
        {
            if (!IsRootContainer)
                return RootContainer.ObjectCachePool;
            return new CoreIOCObjectCachePool(InstancePoolFactory);
        }


        private CoreIOCTypeSetPool GetTypeSetPool()
        {
            if (!IsRootContainer)
                return RootContainer.TypeSetPool;
            return new CoreIOCTypeSetPool(InstancePoolFactory);
        }


        private CoreIOCTypeAssignabilityChecker GetTypeAssignabilityChecker()
        {
            if (!IsRootContainer)
                return RootContainer.TypeAssignabilityChecker;
            return new CoreIOCTypeAssignabilityChecker();
        }


        private CoreIOCGenericTypeAssignabilityChecker GetGenericTypeAssignabilityChecker()
        {
            if (!IsRootContainer)
                return RootContainer.GenericTypeAssignabilityChecker;
            return new CoreIOCGenericTypeAssignabilityChecker(ReflectionHelper);
        }


        private CoreIOCLifetimeObjectCachePool GetLifetimeObjectCachePool()
        {
            if (!IsRootContainer)
                return RootContainer.LifetimeObjectCachePool;
            return new CoreIOCLifetimeObjectCachePool(InstancePoolFactory);
        }


        /// <summary>
        /// Called only under the write lock from the child constructor. It skips ids still present
        /// in _childById, so a live child's id is not reused after the counter wraps.
        /// </summary>
        private uint GetNextChildId()
        {
            uint childId;
            do
            {
                // Example: last used is uint.MaxValue and child 0 is still registered; the first
                // step wraps to 0, which is taken, and the loop moves on to 1.
                childId = ++_lastUsedChildId;
            }
            while (_childById.ContainsKey(childId));
            return childId;
        }


        /// <summary>
        /// The constructor does the linking into this container's child lists.
        /// </summary>
        private CoreIOCContainer CreateChildContainer(NCObject? context = null, bool isScope = false)
        {
            return new CoreIOCContainer(this, isScope);
        }


        /// <summary>
        /// Both collections get the same WeakReference object, so RemoveChildContainer can remove
        /// it from the list by reference.
        /// </summary>
        private void AddChildContainer(CoreIOCContainer child)
        {
            var weakReference = new WeakReference<CoreIOCContainer>(child);
            _childById.Add(child._childId, weakReference);
            _children.Add(weakReference);
        }


        /// <summary>
        /// Looks the child up by id. If the id is unknown, neither collection changes.
        /// </summary>
        private void RemoveChildContainer(CoreIOCContainer child)
        {
            if (_childById.TryRemove(child._childId, out var weakReference))
                _children.Remove(weakReference);
        }


        /// <summary>
        /// Called from ExitWriteLock before the lock is released. It adds 1 to this container and
        /// to each live direct child; the children's own children are not visited.
        /// </summary>
        private void IncrementContainerVersion()
        {
            _containerVersion++;
            _containerVersionIsDirty = false;

            // Walking backwards keeps RemoveAt from shifting entries not yet visited. References
            // whose target has been collected are dropped from _children during this pass.
            for (int childIndex = _children.Count - 1; childIndex >= 0; childIndex--)
            {
                if (!_children[childIndex].TryGetTarget(out var child))
                    _children.RemoveAt(childIndex);
                else
                    child._containerVersion++;
            }
        }


        /// <summary>
        /// Only records that a change happened, so all changes under one outermost write lock add 1
        /// in total.
        /// </summary>
        private void PreIncrementContainerVersion()
        {
            _containerVersionIsDirty = true;
        }


        /// <summary>
        /// Reads the field without creating a dictionary, so a disposed child's level is skipped
        /// instead of renting a new, empty one.
        /// </summary>
        private bool TryGetRegistrationDictionary([MaybeNullWhen(returnValue: false)] out CoreIOCRegistrationDictionary registrationDictionary)
        {
            return (registrationDictionary = _registrationDictionary) != null;
        }


        /// <summary>
        /// Callers hold at least the read lock. It walks the levels from this container outward,
        /// the whole hierarchy for IncludeAncestors and only this level otherwise. An exact name
        /// match returns at once; otherwise the nearest non-exact hit is returned.
        /// </summary>
        private bool TryGetRegistration(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCSearchScope searchScope, [MaybeNullWhen(returnValue: false)] out CoreIOCRegistrationBase registration)
        {
            // nameResolving is passed through Resolve with NameFirst before the dictionaries see
            // it.
            nameResolving = nameResolving.Resolve(eCoreIOCNameResolving.NameFirst);

            CoreIOCRegistrationBase? closestRegistration = null;
            // For eCoreIOCSearchScope values other than IncludeAncestors, only index 0, this
            // container, is searched.
            int numberOfHierarchyLevels = searchScope == eCoreIOCSearchScope.IncludeAncestors ? _flatContainerHierarchy.Length : 1;
            for (int i = 0; i < numberOfHierarchyLevels; i++)
            {
                if (_flatContainerHierarchy[i].TryGetRegistrationDictionary(out var registrationDictionary) && registrationDictionary.TryGetRegistration(typeOfInstance, instanceName, nameResolving, out registration))
                {
                    // Example: a lookup for name "a" where the child returns its default
                    // registration through name resolving, while the root holds "a". The child's
                    // hit is remembered, the root's exact "a" is found later and wins.
                    if (InstanceNameComparer.Equals(registration.InstanceName, instanceName))
                        return true;

                    // ??= keeps the first, nearest non-exact hit; later non-exact hits from
                    // ancestors never replace it.
                    closestRegistration ??= registration;
                }
            }

            return (registration = closestRegistration) != null;
        }


        /// <summary>
        /// True when a registration of the type stands under exactly that name (null: the default
        /// registration) in the searched levels.
        /// </summary>
        internal bool IsRegistered(Type typeOfInstance, string? instanceName, eCoreIOCSearchScope searchScope)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                // NameOnly, plus the repeated name comparison, means a registration reached
                // through any other name rule does not count.
                return TryGetRegistration(typeOfInstance, instanceName, eCoreIOCNameResolving.NameOnly, searchScope, out var registration)
                    && InstanceNameComparer.Equals(registration.InstanceName, instanceName);
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Does not look at registrations or take the lock; the provider for the type is created
        /// for this container with the given name rule.
        /// </summary>
        internal ICoreIOCInstanceProvider GetInstanceProvider(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            return CoreIOCInstanceProviderFactory.GetFactory(typeOfInstance).CreateInstanceProvider(this, instanceName, nameResolving);
        }


        /// <summary>
        /// Collects registrations from all levels that pass the filter, under the read lock, in the
        /// order produced by the iterator below.
        /// </summary>
        internal IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                return GetRegistrations<ICoreIOCRegistration>(typeOfInstance, instanceName, nameResolving, filter).AsReadOnly();
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        internal IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                return GetRegistrations<ICoreIOCGenericRegistration>(typeOfInstance, instanceName, nameResolving, filter).AsReadOnly();
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Yields registrations from the nearest level outward. A pair of type and name already
        /// yielded from a nearer level hides the same pair further up. Example: the child has
        /// (IFoo, null), and the root has (IFoo, null) and (IFoo, "b"); the result is the child's
        /// (IFoo, null) and the root's (IFoo, "b").
        /// </summary>
        private IEnumerable<TRegistration> GetRegistrations<TRegistration>(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
            where TRegistration : class, ICoreIOCRegistrationBase
        {
            // Here the name rule is resolved against the given instance name, with NameFirst as
            // both fallbacks.
            nameResolving = nameResolving.Resolve(instanceName, eCoreIOCNameResolving.NameFirst, eCoreIOCNameResolving.NameFirst);

            // The set is rented for one enumeration. Being an iterator, the finally returns it
            // when enumeration completes or the enumerator is disposed.
            var typeSet = TypeSetPool.GetInstance();
            try
            {
                int numberOfHierarchyLevels = _flatContainerHierarchy.Length;
                for (int i = 0; i < numberOfHierarchyLevels; i++)
                {
                    if (_flatContainerHierarchy[i].TryGetRegistrationDictionary(out var registrationDictionary))
                    {
                        foreach (var registration in registrationDictionary.GetRegistrations<TRegistration>(this, typeOfInstance, instanceName, nameResolving))
                        {
                            if ((registration.Filter & filter) == 0)
                                continue;

                            // The filter check comes first, so a nearer registration excluded by
                            // the filter does not hide an ancestor's one with the same type and
                            // name.
                            if (!typeSet.Add((registration.TypeOfInstance, registration.InstanceName)))
                                continue;

                            yield return registration;
                        }
                    }
                }
            }
            finally
            {
                TypeSetPool.Recycle(typeSet);
            }
        }


        /// <summary>
        /// Creates new instances only: per-call registrations resolve, while singleton and scoped
        /// ones return false. An unrecognised registration kind throws. The lookup runs under the
        /// read lock, and the resolver runs after that lock has been released.
        /// </summary>
        internal bool TryCreateInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, CoreIOCParameter[] parameters, [MaybeNullWhen(returnValue: false)] out object instance)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            // The supplied parameters are copied into a pooled dictionary for the resolver. The
            // finally returns it to the pool even when the resolver throws.
            if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                var parameterDictionaryPool = ParameterDictionaryPool;
                var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);
                try
                {
                    instance = instancePerCallRegistration.Resolver.Resolve(Factory, parameterDictionary);
                    return true;
                }
                finally
                {
                    parameterDictionaryPool.Recycle(parameterDictionary);
                }
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                var parameterDictionaryPool = ParameterDictionaryPool;
                var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);
                try
                {
                    instance = genericInstancePerCallRegistration.Resolver.Resolve(typeOfInstance, Factory, parameterDictionary);
                    return true;
                }
                finally
                {
                    parameterDictionaryPool.Recycle(parameterDictionary);
                }
            }
            else if (registration is CoreIOCSingletonRegistration || registration is CoreIOCGenericSingletonRegistration
                  || registration is CoreIOCInstancePerScopeRegistration || registration is CoreIOCGenericInstancePerScopeRegistration)
            {
                // Existing-lifetime registrations are not this method's business; TryGetInstance
                // serves them.
                instance = null;
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.TypeOfInstance);
            }
        }


        /// <summary>
        /// Same as the overload above, but each failure also reports a reason: unknown type,
        /// singleton, or scoped. Only an unrecognised registration kind still throws.
        /// </summary>
        internal bool TryCreateInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, CoreIOCParameter[] parameters, [MaybeNullWhen(false)] out object instance, [MaybeNullWhen(true)] out Exception exception)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    exception = new CoreUnknownTypeException(typeOfInstance, instanceName);
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                var parameterDictionaryPool = ParameterDictionaryPool;
                var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);
                try
                {
                    instance = instancePerCallRegistration.Resolver.Resolve(Factory, parameterDictionary);
                    exception = null;
                    return true;
                }
                finally
                {
                    parameterDictionaryPool.Recycle(parameterDictionary);
                }
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                var parameterDictionaryPool = ParameterDictionaryPool;
                var parameterDictionary = parameterDictionaryPool.GetInstance(parameters);
                try
                {
                    instance = genericInstancePerCallRegistration.Resolver.Resolve(typeOfInstance, Factory, parameterDictionary);
                    exception = null;
                    return true;
                }
                finally
                {
                    parameterDictionaryPool.Recycle(parameterDictionary);
                }
            }
            else if (registration is CoreIOCSingletonRegistration || registration is CoreIOCGenericSingletonRegistration)
            {
                instance = null;
                exception = new CoreIOCTypeIsRegisteredAsSingletonException(typeOfInstance, instanceName);
                return false;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration || registration is CoreIOCGenericInstancePerScopeRegistration)
            {
                instance = null;
                exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.TypeOfInstance);
            }
        }


        /// <summary>
        /// Returns shared instances only. Singletons resolve anywhere, with the generic kind closed
        /// over the requested type. Scoped registrations resolve only when this container is a
        /// scope, using its factory's scope parameters. Per-call registrations return false.
        /// </summary>
        internal bool TryGetInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out object instance)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCSingletonRegistration singletonRegistration)
            {
                instance = singletonRegistration.Resolver.Resolve();
                return true;
            }
            else if (registration is CoreIOCGenericSingletonRegistration genericSingletonRegistration)
            {
                instance = genericSingletonRegistration.Resolver.Resolve(typeOfInstance);
                return true;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration instancePerScopeRegistration)
            {
                // Outside a scope, a scoped registration cannot be served, even if it was found
                // through an ancestor.
                if (!IsScope)
                {
                    instance = null;
                    return false;
                }

                instance = instancePerScopeRegistration.Resolver.Resolve(Factory, Factory.ScopeParameters);
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerScopeRegistration genericInstancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    return false;
                }

                instance = genericInstancePerScopeRegistration.Resolver.Resolve(typeOfInstance, Factory, Factory.ScopeParameters);
                return true;
            }
            else if (registration is CoreIOCInstancePerCallRegistration || registration is CoreIOCGenericInstancePerCallRegistration)
            {
                instance = null;
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// Same lookup and dispatch as the overload above, with an exception that states why
        /// nothing was returned: unknown, scoped outside a scope, or transient.
        /// </summary>
        internal bool TryGetInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out object instance, [MaybeNullWhen(true)] out Exception exception)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    exception = new CoreUnknownTypeException(typeOfInstance, instanceName);
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCSingletonRegistration singletonRegistration)
            {
                instance = singletonRegistration.Resolver.Resolve();
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericSingletonRegistration genericSingletonRegistration)
            {
                instance = genericSingletonRegistration.Resolver.Resolve(typeOfInstance);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration instancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                    return false;
                }

                instance = instancePerScopeRegistration.Resolver.Resolve(Factory, Factory.ScopeParameters);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerScopeRegistration genericInstancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                    return false;
                }

                instance = genericInstancePerScopeRegistration.Resolver.Resolve(typeOfInstance, Factory, Factory.ScopeParameters);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCInstancePerCallRegistration || registration is CoreIOCGenericInstancePerCallRegistration)
            {
                instance = null;
                exception = new CoreIOCTypeIsRegisteredAsTransientException(typeOfInstance, instanceName);
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// One creator per type is kept for this container. Under a race,
        /// ConcurrentDictionary.GetOrAdd may run CreateInstanceCreator more than once, but only one
        /// result is stored and returned.
        /// </summary>
        internal CoreIOCInstanceCreator GetInstanceCreator(Type typeOfInstance)
        {
            return _instanceCreatorByTypeOfInstance.GetOrAdd(typeOfInstance, CreateInstanceCreator);
        }


        /// <summary>
        /// The cast holds because CreateInstanceCreator builds CoreIOCInstanceCreator&lt;T&gt;
        /// closed over exactly the requested type.
        /// </summary>
        internal CoreIOCInstanceCreator<TInstance> GetInstanceCreator<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TInstance>()
            where TInstance : class
        {
            return (CoreIOCInstanceCreator<TInstance>)_instanceCreatorByTypeOfInstance.GetOrAdd(typeof(TInstance), CreateInstanceCreator);
        }


        /// <summary>
        /// Closes the generic creator type over typeOfInstance and constructs it with this
        /// container as its only constructor argument, under the read lock.
        /// </summary>
        private CoreIOCInstanceCreator CreateInstanceCreator([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfInstance)
        {
            var typeOfInstanceCreator = typeof(CoreIOCInstanceCreator<>).MakeGenericType(typeOfInstance);

            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                return (CoreIOCInstanceCreator)CoreActivatorExtensions.CreateInstance(typeOfInstanceCreator, new object[] { this })!;
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Accepts only types the inspector recognises as enumerables and builds an enumerator for
        /// the item type, bound to this container's factory. It does not check registrations
        /// itself.
        /// </summary>
        internal bool TryGetInstanceEnumerator(Type typeOfInstanceEnumerator, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out object instanceEnumerator)
        {
            if (!CoreIOCGenericTypeInspector.TryGetEnumerableUnderlyingType(typeOfInstanceEnumerator, out Type? itemType))
            {
                instanceEnumerator = null;
                return false;
            }

            instanceEnumerator = CoreIOCInstanceEnumeratorFactory.GetFactory(itemType).CreateInstance(Factory, instanceName, nameResolving);
            return true;
        }


        /// <summary>
        /// Only per-call registrations yield an instance factory; singleton and scoped ones return
        /// false, and an unrecognised kind throws.
        /// </summary>
        internal bool TryGetInstanceFactory(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out ICoreIOCInstanceFactory instanceFactory)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instanceFactory = null;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                instanceFactory = instancePerCallRegistration.Resolver.GetInstanceFactory(typeOfInstance, Factory);
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                instanceFactory = genericInstancePerCallRegistration.Resolver.GetInstanceFactory(typeOfInstance, Factory);
                return true;
            }
            else if (registration is CoreIOCSingletonRegistration || registration is CoreIOCGenericSingletonRegistration
                  || registration is CoreIOCInstancePerScopeRegistration || registration is CoreIOCGenericInstancePerScopeRegistration)
            {
                instanceFactory = null;
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// Same as the overload above, but a failed lookup or a non-transient lifetime comes back
        /// as an exception object.
        /// </summary>
        internal bool TryGetInstanceFactory(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out ICoreIOCInstanceFactory instanceFactory, [MaybeNullWhen(returnValue: true)] out Exception? exception)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instanceFactory = null;
                    exception = new CoreUnknownTypeException(typeOfInstance, instanceName);
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                instanceFactory = instancePerCallRegistration.Resolver.GetInstanceFactory(typeOfInstance, Factory);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                instanceFactory = genericInstancePerCallRegistration.Resolver.GetInstanceFactory(typeOfInstance, Factory);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCSingletonRegistration || registration is CoreIOCGenericSingletonRegistration)
            {
                instanceFactory = null;
                exception = new CoreIOCTypeIsRegisteredAsSingletonException(typeOfInstance, instanceName);
                return false;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration || registration is CoreIOCGenericInstancePerScopeRegistration)
            {
                instanceFactory = null;
                exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                return false;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// First unwraps the requested factory type to its item type, then asks
        /// TryGetInstanceFactory for that item type; either step failing gives false.
        /// </summary>
        internal bool TryGetInstanceFactoryExt(Type typeOfInstanceFactory, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out object instanceFactory)
        {
            if (!CoreIOCGenericTypeInspector.TryGetInstanceFactoryUnderlyingType(typeOfInstanceFactory, out Type? itemType)
                || !TryGetInstanceFactory(itemType, instanceName, nameResolving, out var instanceFactory1))
            {
                instanceFactory = null;
                return false;
            }

            instanceFactory = instanceFactory1;
            return true;
        }


        /// <summary>
        /// Any type the inspector accepts as a provider wrapper yields a provider; whether the item
        /// type is registered is not checked here.
        /// </summary>
        internal bool TryGetInstanceProvider(Type typeOfInstanceProvider, string? instanceName, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(returnValue: false)] out object instanceProvider)
        {
            if (!CoreIOCGenericTypeInspector.TryGetInstanceProviderUnderlyingType(typeOfInstanceProvider, out Type? itemType))
            {
                instanceProvider = null;
                return false;
            }

            instanceProvider = GetInstanceProvider(itemType, instanceName, nameResolving);
            return true;
        }


        /// <summary>
        /// Reports the lifetime of the nearest matching registration, searched through all
        /// ancestors.
        /// </summary>
        public bool TryGetLifetime(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out var registration))
                {
                    // On a miss the lifetime is the enum's zero value.
                    lifetime = 0;
                    return false;
                }

                lifetime = registration.Lifetime;
                return true;
            }
            finally
            {
                ExitReadLock(doExitLock);
            }
        }


        /// <summary>
        /// Combines both paths: shared lifetimes as in TryGetInstance, and per-call registrations
        /// built with the caller's parameter dictionary. That dictionary belongs to the caller and
        /// is not recycled here.
        /// </summary>
        internal bool TryGetOrCreateInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, ICoreIOCParameterDictionary parameterDictionary, [MaybeNullWhen(returnValue: false)] out object instance)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCSingletonRegistration singletonRegistration)
            {
                instance = singletonRegistration.Resolver.Resolve();
                return true;
            }
            else if (registration is CoreIOCGenericSingletonRegistration genericSingletonRegistration)
            {
                instance = genericSingletonRegistration.Resolver.Resolve(typeOfInstance);
                return true;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration instancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    return false;
                }

                instance = instancePerScopeRegistration.Resolver.Resolve(Factory, Factory.ScopeParameters);
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerScopeRegistration genericInstancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    return false;
                }

                instance = genericInstancePerScopeRegistration.Resolver.Resolve(typeOfInstance, Factory, Factory.ScopeParameters);
                return true;
            }
            else if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                // Unlike TryCreateInstance, the caller's dictionary is passed through unchanged,
                // so dependencies created during resolution see the same parameters.
                instance = instancePerCallRegistration.Resolver.Resolve(Factory, parameterDictionary);
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                instance = genericInstancePerCallRegistration.Resolver.Resolve(typeOfInstance, Factory, parameterDictionary);
                return true;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// Same as the overload above, with an exception object for an unknown type or for a scoped
        /// registration requested outside a scope.
        /// </summary>
        internal bool TryGetOrCreateInstance(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, ICoreIOCParameterDictionary parameterDictionary, [MaybeNullWhen(returnValue: false)] out object instance, [MaybeNullWhen(returnValue: true)] out Exception? exception)
        {
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    instance = null;
                    exception = new CoreUnknownTypeException(typeOfInstance, instanceName);
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            if (registration is CoreIOCSingletonRegistration singletonRegistration)
            {
                instance = singletonRegistration.Resolver.Resolve();
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericSingletonRegistration genericSingletonRegistration)
            {
                instance = genericSingletonRegistration.Resolver.Resolve(typeOfInstance);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCInstancePerScopeRegistration instancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                    return false;
                }

                instance = instancePerScopeRegistration.Resolver.Resolve(Factory, Factory.ScopeParameters);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerScopeRegistration genericInstancePerScopeRegistration)
            {
                if (!IsScope)
                {
                    instance = null;
                    exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfInstance, instanceName);
                    return false;
                }

                instance = genericInstancePerScopeRegistration.Resolver.Resolve(typeOfInstance, Factory, Factory.ScopeParameters);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCInstancePerCallRegistration instancePerCallRegistration)
            {
                instance = instancePerCallRegistration.Resolver.Resolve(Factory, parameterDictionary);
                exception = null;
                return true;
            }
            else if (registration is CoreIOCGenericInstancePerCallRegistration genericInstancePerCallRegistration)
            {
                instance = genericInstancePerCallRegistration.Resolver.Resolve(typeOfInstance, Factory, parameterDictionary);
                exception = null;
                return true;
            }
            else
            {
                throw new CoreTypeNotSupportedException(registration.GetType());
            }
        }


        /// <summary>
        /// Looks up the nearest registration and only then applies the filter, so a nearer
        /// registration rejected by the filter hides an ancestor's one that would pass. A
        /// registration that passes the filter but is not an ICoreIOCRegistration also gives false.
        /// </summary>
        internal bool TryGetRegistration(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter, eCoreIOCSearchScope searchScope, [MaybeNullWhen(returnValue: false)] out ICoreIOCRegistration registration)
        {
            CoreIOCRegistrationBase? registration1;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfInstance, instanceName, nameResolving, searchScope, out registration1))
                {
                    registration = null;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            // A zero result of the AND means none of the requested lifetime bits is set on the
            // registration.
            if ((registration1.Filter & filter) != 0)
                if ((registration = registration1 as ICoreIOCRegistration) != null)
                    return true;

            registration = null;
            return false;
        }


        /// <summary>
        /// Turns Auto into the registration's own route mode; explicit modes are left as they are.
        /// </summary>
        internal bool TryResolveRouteMode(Type typeOfReference, string? instanceName, eCoreIOCNameResolving nameResolving, ref eCoreIOCRouteMode routeMode)
        {
            // Singleton, Transient and Scoped return true at once without any lookup. Values
            // outside the enum throw.
            switch (routeMode)
            {
                case eCoreIOCRouteMode.Auto: break;
                case eCoreIOCRouteMode.Singleton:
                case eCoreIOCRouteMode.Transient:
                case eCoreIOCRouteMode.Scoped:
                    {
                        return true;
                    }
                default: throw new CoreArgumentOutOfRangeException(nameof(routeMode), routeMode);
            }

            // Only Auto reaches the lookup. A miss leaves routeMode as Auto and returns false.
            CoreIOCRegistrationBase? registration;
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfReference, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    routeMode = eCoreIOCRouteMode.Auto;
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            // A registration whose own route mode is Auto still gives false, so callers can tell
            // that no concrete mode was found.
            routeMode = registration.RouteMode;
            return routeMode != eCoreIOCRouteMode.Auto;
        }


        /// <summary>
        /// Tries the sources in a fixed order and the first success wins: explicit parameters by
        /// instance name, then by dependency name, the registry (shared or per-call), a provider
        /// wrapper, a factory wrapper, and an enumerable of the dependency type.
        /// </summary>
        internal bool TryResolveDependency(CoreIOCInstanceCreatorParameterOrMember dependencyInfo, ICoreIOCParameterDictionary parameterDictionary, bool useParameterDictionary, [MaybeNullWhen(returnValue: false)] out object? value)
        {
            if (useParameterDictionary == true)
            {
                // Parameters are checked only when useParameterDictionary is true, and the name
                // lookup also takes the dependency type.
                if (dependencyInfo.HasInstanceName && parameterDictionary.TryGetValue(dependencyInfo.InstanceName, dependencyInfo.DependencyType, out value))
                    return true;

                // Skipped when the dependency name equals the instance name, because that key was
                // already tried above.
                if (!dependencyInfo.DependencyNameEqualsInstanceName && parameterDictionary.TryGetValue(dependencyInfo.DependencyName, dependencyInfo.DependencyType, out value))
                    return true;
            }

            // The same parameter dictionary is handed on, so a per-call dependency is built with
            // the caller's parameters.
            if (TryGetOrCreateInstance(dependencyInfo.DependencyType, dependencyInfo.InstanceName, dependencyInfo.NameResolving, parameterDictionary, out value))
                return true;

            // The wrapper lookups run only after the registry found nothing for the dependency
            // type itself.
            if (TryGetInstanceProvider(dependencyInfo.DependencyType, dependencyInfo.InstanceName, dependencyInfo.NameResolving, out value))
                return true;

            if (TryGetInstanceFactoryExt(dependencyInfo.DependencyType, dependencyInfo.InstanceName, dependencyInfo.NameResolving, out value))
                return true;

            if (TryGetInstanceEnumerator(dependencyInfo.DependencyType, dependencyInfo.InstanceName, dependencyInfo.NameResolving, out value))
                return true;

            return false;
        }


        /// <summary>
        /// Succeeds only when the nearest registration's route mode equals the requested one
        /// exactly, so an Auto request matches only a registration whose own mode is Auto.
        /// </summary>
        internal bool TryResolveRoute(Type typeOfReference, string? instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCRouteMode routeMode, [MaybeNullWhen(returnValue: false)] out CoreIOCRegistrationBase registration, [MaybeNullWhen(returnValue: true)] out Exception? exception)
        {
            bool doExitLock;
            EnterReadLock(out doExitLock);
            try
            {
                if (!TryGetRegistration(typeOfReference, instanceName, nameResolving, eCoreIOCSearchScope.IncludeAncestors, out registration))
                {
                    registration = null;
                    exception = new CoreUnknownTypeException(typeOfReference, instanceName);
                    return false;
                }
            }
            finally
            {
                ExitReadLock(doExitLock);
            }

            // Example: asking for Transient when the registration is Singleton gives the singleton
            // exception and false. A registration whose mode is not one of the three named modes
            // makes the mismatch throw an invalid-operation exception.
            if (routeMode != registration.RouteMode)
            {
                switch (registration.RouteMode)
                {
                    case eCoreIOCRouteMode.Singleton: exception = new CoreIOCTypeIsRegisteredAsSingletonException(typeOfReference, instanceName); break;
                    case eCoreIOCRouteMode.Transient: exception = new CoreIOCTypeIsRegisteredAsTransientException(typeOfReference, instanceName); break;
                    case eCoreIOCRouteMode.Scoped: exception = new CoreIOCTypeIsRegisteredAsScopedException(typeOfReference, instanceName); break;
                    default: throw new CoreInvalidOperationException(this, nameof(TryResolveRoute));
                }
                registration = null;
                return false;
            }

            exception = null;
            return true;
        }
    }
}
