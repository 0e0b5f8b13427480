/*
 * Validates arguments and forwards every instance, lifetime and registration query to a
 * CoreIOCContainer, filling omitted arguments with a null name, Default resolution or the
 * Singleton|Transient|Scoped filter. Public overloads check for null and call a private Internal
 * helper that calls the container; the throwing variants call a Try form that also outputs an
 * Exception and throw that object on failure. Scopes are created only from a root factory: the
 * child container's factory gets a pooled parameter dictionary and is wrapped in an owner token
 * whose release recycles that factory's lazily rented caches and dictionary. Pooled fields are
 * published with CompareExchange and taken back with Exchange to null, so the token, a failed
 * configure and the finalizer can all clean up without recycling one object twice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// A thin front over CoreIOCContainer that checks arguments, adds default name resolution and
    /// filters, and manages the pooled caches and parameters of a scope. It also serves as
    /// IServiceProvider.
    /// </summary>
    internal sealed class CoreIOCFactory : ICoreIOCScopeFactory, ICoreIOCFactory, IServiceProvider
    {
        #region Constructors

        /// <summary>
        /// The container is stored as given, with no null check here. IsScope, every pool and every
        /// lookup read through it, so the factory's behaviour is fixed by whichever container, root
        /// or child, it was built for.
        /// </summary>
        internal CoreIOCFactory(CoreIOCContainer container)
        {
            // The property is get-only, so the factory stays bound to this one container for its
            // whole life; a scope factory stays bound to its child container.
            Container = container;
        }

        #endregion

        #region Finalizer

        /// <summary>
        /// The finalizer returns pooled caches and the parameter dictionary when a factory is
        /// collected without its scope token being disposed. Each Clear call swaps its field to
        /// null first, so anything ReleaseScope already returned is not recycled a second time.
        /// Exceptions are swallowed because a throw from a finalizer would end the process.
        /// </summary>
        ~CoreIOCFactory()
        {
            // Scope-only state is cleared first, then the two caches any factory can own. Each
            // Clear returns without work when its field is already null, so a factory whose token
            // already ran ReleaseScope does nothing here.
            try
            {
                // On a root factory the scope cache and parameters are skipped. Neither is ever
                // set on a root: the ScopeInstanceCache getter throws before renting, and
                // SetScopeParameters is only called on the child factory that CreateScopeInternal
                // returns.
                if (IsScope)
                {
                    ClearScopeInstanceCache();
                    ClearScopeParameters();
                }

                // The instance factory and lifetime caches are cleared for root and scope
                // factories alike, because their getters have no IsScope check and either kind of
                // factory may have rented them.
                ClearInstanceFactoryCache();
                ClearLifetimeObjectCache();
            }
            catch
            {
                // ignored
            }
        }

        #endregion

        #region Properties & Fields - Non-Public

        /// <summary>
        /// Overloads without a filter apply All.
        /// </summary>
        private const eCoreIOCMappingFilter DefaultMappingFilter = eCoreIOCMappingFilter.Singleton | eCoreIOCMappingFilter.Transient | eCoreIOCMappingFilter.Scoped;

        /// <summary>
        /// The container that does the actual work. A scope factory holds its child container,
        /// which makes IsScope true.
        /// </summary>
        internal CoreIOCContainer Container { get; }

        /// <summary>
        /// Stays null until the ScopeInstanceCache getter first runs, and again after
        /// ClearScopeInstanceCache. volatile gives the unlocked fast-path read acquire semantics,
        /// so it sees a cache that another thread published with CompareExchange.
        /// </summary>
        private volatile CoreIOCObjectCache? _scopeInstanceCache;
        /// <summary>
        /// Hidden from the debugger because reading this getter is not passive: on first access it
        /// rents a cache from ObjectCachePool, and on a root factory it throws.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCObjectCache ScopeInstanceCache
        {
            get
            {
                // Scope-instance storage exists only on scopes; asking a root factory for it is an
                // error, not an empty cache.
                if (!IsScope)
                    throw new CoreMemberAccessNotSupportedException(this, nameof(ScopeInstanceCache));

                CoreIOCObjectCache? result;

                // Fast path: once the field is set, every later call returns it without touching
                // the pool.
                if ((result = _scopeInstanceCache) != null)
                    return result;

                // The cache is rented before the race is settled, so a thread that loses the
                // exchange must hand its cache back below.
                var cache = Container.ObjectCachePool.GetInstance();

                // Lazy creation without a lock: several threads can each rent a cache, but only
                // the first CompareExchange stores its cache in the field. The others get back the
                // stored cache, recycle the one they rented, and return the shared one. Every
                // caller therefore sees the same instance, and no rented cache is lost.
                if ((result = Interlocked.CompareExchange(ref _scopeInstanceCache, cache, null)) == null)
                    return cache;

                // This thread lost the race: its own cache never reached the field and goes back
                // to the pool. The winner's cache is returned instead.
                Container.ObjectCachePool.Recycle(cache);
                // result, not cache, is returned so every thread ends up on the single published
                // instance; the recycled cache may be handed to another renter by the pool.
                return result;
            }
        }

        /// <summary>
        /// Rented on first access by any factory, root or scope, and held until
        /// ClearInstanceFactoryCache swaps it back to null.
        /// </summary>
        private volatile CoreIOCObjectCache? _instanceFactoryCache;
        /// <summary>
        /// Hidden from the debugger for the same reason as ScopeInstanceCache: evaluating the
        /// getter rents from ObjectCachePool.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCObjectCache InstanceFactoryCache
        {
            get
            {
                CoreIOCObjectCache? result;

                // A non-null field means a cache is already published, so no rent happens on this
                // path.
                if ((result = _instanceFactoryCache) != null)
                    return result;

                // Rented from the same ObjectCachePool as the scope instance cache, and
                // ClearInstanceFactoryCache returns it to that same pool.
                var cache = Container.ObjectCachePool.GetInstance();

                // The same publish-once pattern as ScopeInstanceCache: only one rented cache
                // becomes the field value, and the rest are recycled.
                if ((result = Interlocked.CompareExchange(ref _instanceFactoryCache, cache, null)) == null)
                    return cache;

                // The losing thread's rented cache goes back before it returns, so each field
                // keeps only the one cache that won the exchange.
                Container.ObjectCachePool.Recycle(cache);
                return result;
            }
        }

        /// <summary>
        /// A different cache type, rented from LifetimeObjectCachePool. Like the instance factory
        /// cache it has no IsScope guard, so roots and scopes can both hold one.
        /// </summary>
        private volatile CoreIOCLifetimeObjectCache? _lifetimeObjectCache;
        /// <summary>
        /// Hidden from the debugger because evaluating the getter rents from
        /// LifetimeObjectCachePool.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CoreIOCLifetimeObjectCache LifetimeObjectCache
        {
            get
            {
                CoreIOCLifetimeObjectCache? result;

                // Fast path once the lifetime cache has been published.
                if ((result = _lifetimeObjectCache) != null)
                    return result;

                // GetCache is this pool's rent call; its matching return is RecycleCache, used
                // below on a lost race and in ClearLifetimeObjectCache.
                var cache = Container.LifetimeObjectCachePool.GetCache();

                // The same publish-once pattern, using the lifetime cache pool and its GetCache
                // and RecycleCache pair.
                if ((result = Interlocked.CompareExchange(ref _lifetimeObjectCache, cache, null)) == null)
                    return cache;

                // Only the losing thread's own cache is recycled; the published one stays in the
                // field.
                Container.LifetimeObjectCachePool.RecycleCache(cache);
                return result;
            }
        }

        /// <summary>
        /// Written only through Interlocked.Exchange, by SetScopeParameters and
        /// ClearScopeParameters, and read without a lock by ScopeParameters; volatile makes that
        /// read see the latest published dictionary.
        /// </summary>
        private volatile ICoreIOCParameterDictionary? _parameterDictionary;
        /// <summary>
        /// Unlike the caches, this getter never creates anything on demand; it only returns what
        /// SetScopeParameters installed.
        /// </summary>
        internal ICoreIOCParameterDictionary ScopeParameters
        {
            get
            {
                // Only scopes carry parameters, so access from a root factory throws.
                if (!IsScope)
                    throw new CoreMemberAccessNotSupportedException(this, nameof(ScopeParameters));

                // The dictionary is null before SetScopeParameters runs and again after
                // ClearScopeParameters. Reading it during either window throws instead of
                // returning stale or missing data.
                return _parameterDictionary ?? throw new CoreInvalidOperationException(this, nameof(ScopeParameters));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Static so the relay token can call it with the factory it holds. It returns all three
        /// caches and the parameter dictionary to their pools. Each Clear method is idempotent, so
        /// running this from both the token and the finalizer recycles each object only once.
        /// </summary>
        private static void ReleaseScope(CoreIOCFactory factory)
        {
            // None of the Clear methods check IsScope, so this sequence runs the same on any
            // factory; the relay tokens and the configure failure paths only ever pass it a scope
            // factory.
            factory.ClearScopeInstanceCache();
            factory.ClearInstanceFactoryCache();
            factory.ClearLifetimeObjectCache();
            // Parameters are cleared last; from here on ScopeParameters on the released factory
            // throws CoreInvalidOperationException until SetScopeParameters runs again.
            factory.ClearScopeParameters();
        }

        /// <summary>
        /// A scope with parameters only, with no registry configuration step.
        /// </summary>
        private ICoreOwnerToken<ICoreIOCFactory> CreateScopeInternal(CoreIOCParameter[]? parameters)
        {
            // The child container's own factory becomes the scope. Parameters are attached to that
            // factory, not to this root factory.
            var factory = CreateScopeInternal().Factory;

            // A null parameters array still goes to the pool, which produces the dictionary the
            // scope reads later. Only ClearScopeParameters leaves the field null.
            factory.SetScopeParameters(parameters);

            // The caller receives an owner token for the new factory. Releasing it runs
            // ReleaseScope on that factory, which ties the pooled resources to the token's
            // lifetime.
            return Container.TokenFactory.RelayToken.WithInstance<ICoreIOCFactory, CoreIOCFactory>(factory)
                .Call(ReleaseScope)
                .Create();
        }

        /// <summary>
        /// Builds a child scope, installs its parameters, lets configure register against a
        /// CoreIOCRegistry over the child container, then wraps the scope factory in a relay owner
        /// token. If configure throws, the scope is released before the exception leaves.
        /// </summary>
        private ICoreOwnerToken<ICoreIOCFactory> CreateScopeInternal(Action<ICoreIOCRegistry> configure, CoreIOCParameter[]? parameters)
        {
            // The child container is needed here as well as its factory, because the registry is
            // built over the child container.
            CoreIOCContainer container = CreateScopeInternal();
            // Every later step works on this scope factory, while the token below is built from
            // this root factory's TokenFactory, because Container here is still the root
            // container.
            CoreIOCFactory factory = container.Factory;

            // Parameters are set before configure runs, so a registry callback that resolves
            // through the scope already sees them.
            factory.SetScopeParameters(parameters);

            // If configure throws, no token exists yet to release the scope. The scope's pooled
            // resources are therefore returned here before the exception is rethrown unchanged.
            try
            {
                // The registry is constructed inside the try, so an exception from its constructor
                // also releases the scope.
                CoreIOCRegistry registry = new CoreIOCRegistry(container);

                // configure runs synchronously before any token exists; the registrations it makes
                // go to the registry built over the child container.
                configure(registry);
            }
            catch
            {
                // ReleaseScope recycles the parameter dictionary installed above and any caches
                // that configure caused the scope factory to rent.
                ReleaseScope(factory);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            // Only reached when configure returned normally; the relay token holds the scope
            // factory and hands it to ReleaseScope when released.
            return Container.TokenFactory.RelayToken.WithInstance<ICoreIOCFactory, CoreIOCFactory>(factory)
                .Call(ReleaseScope)
                .Create();
        }

        /// <summary>
        /// Same flow as the Action overload, except configure returns a disposable that the
        /// returned token also owns, so one disposal ends both the scope and whatever configure set
        /// up.
        /// </summary>
        private ICoreOwnerToken<ICoreIOCFactory> CreateScopeInternal(Func<ICoreIOCRegistry, IDisposable> configure, CoreIOCParameter[]? parameters)
        {
            // The child container is kept because the registry is built over it, not over the
            // root.
            CoreIOCContainer container = CreateScopeInternal();
            CoreIOCFactory factory = container.Factory;

            // Parameters are set before configure runs, as in the Action overload, so resolving
            // through the scope inside configure already sees them.
            factory.SetScopeParameters(parameters);

            // Declared outside the try so it is usable after the catch; the catch always rethrows,
            // so code past it only runs with subtoken assigned.
            IDisposable? subtoken;

            try
            {
                // Built inside the try so a failing registry constructor also releases the scope.
                CoreIOCRegistry registry = new CoreIOCRegistry(container);

                // configure returns a disposable that must live as long as the scope. It is
                // disposed through the combined token built below.
                subtoken = configure(registry);
            }
            catch
            {
                // On failure, no disposable was returned, so only the scope's own resources need
                // releasing.
                ReleaseScope(factory);
                // The original exception continues unchanged; no token has been created yet, so
                // nothing else needs undoing.
                throw;
            }

            // Two tokens are built: a relay token that runs ReleaseScope, and a dispose token that
            // disposes both the configure result and that relay token. The caller receives only
            // the outer token, so one disposal ends both.
            ICoreOwnerTokenFactoryTokenTypeSelector tokenFactorySelector = Container.TokenFactory;

            // The inner relay token is typed to CoreIOCFactory and never reaches the caller; it is
            // disposed through the outer dispose token.
            ICoreOwnerToken<CoreIOCFactory> token = tokenFactorySelector.RelayToken.WithInstance(factory)
                .Call(ReleaseScope)
                .Create();

            // The outer token exposes the factory as ICoreIOCFactory and disposes both the
            // configure result and the inner relay token when it is disposed.
            return tokenFactorySelector.DisposeToken.WithInstance<ICoreIOCFactory>(factory)
                .Dispose(subtoken!, token)
                .Create();
        }

        /// <summary>
        /// All three CreateScopeInternal overloads with parameters start here; each scope is a
        /// child of this factory's container, and its Factory property supplies the scope factory.
        /// </summary>
        private CoreIOCContainer CreateScopeInternal()
        {
            // Scopes are always created from this factory's container, so each one is a child of
            // it.
            return Container.CreateScope();
        }

        /// <summary>
        /// Fetches the container's creator for a concrete class, used by the CreateCustomInstance
        /// and GetCustomInstanceFactory paths instead of the TryCreate and TryGet lookups. The
        /// DynamicallyAccessedMembers annotation has the trimmer keep the constructors, fields and
        /// properties of the type passed in.
        /// </summary>
        private CoreIOCInstanceCreator GetInstanceCreatorInternal(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
            )]
            Type typeOfClass
        )
        {
            return Container.GetInstanceCreator(typeOfClass);
        }

        /// <summary>
        /// Typed twin of the creator lookup; its CoreIOCInstanceCreator of TClass lets callers get
        /// a TClass back without casting.
        /// </summary>
        private CoreIOCInstanceCreator<TClass> GetInstanceCreatorInternal<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
            )]
            TClass
        >()
            where TClass : class
        {
            return Container.GetInstanceCreator<TClass>();
        }

        /// <summary>
        /// Installs the scope's parameter dictionary. It is called once per scope before configure
        /// runs; a second call recycles the dictionary it replaces.
        /// </summary>
        private void SetScopeParameters(CoreIOCParameter[]? parameters)
        {
            // The pool builds the new dictionary from the given parameters before the swap, so
            // readers never see a half-filled dictionary.
            var pool = Container.ParameterDictionaryPool;
            // The dictionary is rented and filled before the swap, so the field goes straight from
            // the old dictionary to the new one and is never null between them.
            var next = pool.GetInstance(parameters);
            // Exchange publishes the new dictionary atomically and returns the one it replaced.
            // Only that previous dictionary is recycled, never the one just installed.
            var prev = Interlocked.Exchange(ref _parameterDictionary, next);

            // prev is null on the first call for a scope, so nothing is recycled then.
            if (prev != null)
            {
                pool.Recycle(prev);
            }
        }

        /// <summary>
        /// Called from ReleaseScope and the finalizer. Afterwards ScopeParameters throws until
        /// SetScopeParameters installs a new dictionary.
        /// </summary>
        private void ClearScopeParameters()
        {
            // Swapping to null before recycling makes this idempotent: a second or concurrent call
            // sees null and recycles nothing. This prevents the same dictionary from going back to
            // the pool twice.
            var target = Interlocked.Exchange(ref _parameterDictionary, null);

            // Null when nothing was ever set or another caller already took the dictionary; in
            // both cases nothing goes back to the pool.
            if (target != null)
            {
                Container.ParameterDictionaryPool.Recycle(target);
            }
        }

        /// <summary>
        /// Unlike the getter, this has no IsScope check, so ReleaseScope and the finalizer can call
        /// it without branching; on a root factory the field is always null and nothing happens.
        /// </summary>
        private void ClearScopeInstanceCache()
        {
            // The same swap-then-recycle rule keeps scope caches from being returned to the pool
            // twice.
            var target = Interlocked.Exchange(ref _scopeInstanceCache, null);

            // Only the caller whose Exchange saw the cache recycles it.
            if (target != null)
            {
                Container.ObjectCachePool.Recycle(target);
            }
        }

        /// <summary>
        /// Runs for both root and scope factories, since InstanceFactoryCache can be rented on
        /// either.
        /// </summary>
        private void ClearInstanceFactoryCache()
        {
            // The same swap-then-recycle rule, for the instance factory cache.
            var target = Interlocked.Exchange(ref _instanceFactoryCache, null);

            // Null means the cache was never rented or was already returned.
            if (target != null)
            {
                Container.ObjectCachePool.Recycle(target);
            }
        }

        /// <summary>
        /// Runs on any factory, since LifetimeObjectCache can be rented on roots and scopes alike.
        /// </summary>
        private void ClearLifetimeObjectCache()
        {
            // The same swap-then-recycle rule. This cache goes back to the lifetime pool, not to
            // the object cache pool.
            var target = Interlocked.Exchange(ref _lifetimeObjectCache, null);

            // Only the caller whose Exchange saw the cache recycles it, through RecycleCache.
            if (target != null)
            {
                Container.LifetimeObjectCachePool.RecycleCache(target);
            }
        }

        #endregion

        #region Methods - ICoreIOCContainer

        /// <summary>
        /// Read through on every access, so a scope factory reports its child container's version,
        /// not the root's.
        /// </summary>
        public int ContainerVersion => Container.ContainerVersion;

        /// <summary>
        /// The explicit member returns the factory itself; IServiceProvider callers then reach
        /// GetService below.
        /// </summary>
        IServiceProvider ICoreIOCFactory.ServiceProvider => this;

        /// <summary>
        /// Whether this factory is a scope comes from its container: a factory built for a child
        /// container is a scope. Every scope-only guard in the class reads this property.
        /// </summary>
        public bool IsScope => Container.IsScope;

        /// <summary>
        /// Root-only: the guard below rejects scope factories before the container is asked for an
        /// overlay registry.
        /// </summary>
        public ICoreIOCRegistry CreateOverlayRegistry()
        {
            // Overlay registries are available only on the root; a scope cannot create one.
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateOverlayRegistry));

            // The overlay registry comes from the root container.
            return Container.CreateOverlayRegistry();
        }

        /// <summary>
        /// Every public CreateScope overload repeats this root-only guard before anything is
        /// rented, so a rejected call leaves nothing to release.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope()
        {
            // Scopes do not nest: creating a scope from a scope throws.
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            // Reaches the parameter-only CreateScopeInternal with a null array, not an empty one.
            return CreateScopeInternal(null);
        }

        /// <summary>
        /// params accepts zero or more parameters; an explicit null array is not rejected here and
        /// reaches SetScopeParameters as null.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope(params CoreIOCParameter[] parameters)
        {
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            // The caller's array goes to SetScopeParameters as given.
            return CreateScopeInternal(parameters);
        }

        /// <summary>
        /// configure is checked after the scope guard, so a scope factory reports
        /// CoreMemberAccessNotSupportedException even when configure is null.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope(Action<ICoreIOCRegistry> configure)
        {
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            if (configure == null)
                throw new ArgumentNullException(nameof(configure));

            // No parameters are passed, so the scope's dictionary is built from null.
            return CreateScopeInternal(configure, null);
        }

        /// <summary>
        /// Same guard order as above: scope check first, then the configure null check.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope(Action<ICoreIOCRegistry> configure, params CoreIOCParameter[] parameters)
        {
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            if (configure == null)
                throw new ArgumentNullException(nameof(configure));

            // The parameters reach the scope factory before configure runs.
            return CreateScopeInternal(configure, parameters);
        }

        /// <summary>
        /// The Func form returns a disposable that the returned token disposes together with the
        /// scope.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope(Func<ICoreIOCRegistry, IDisposable> configure)
        {
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            if (configure == null)
                throw new ArgumentNullException(nameof(configure));

            // Null parameters, as in the Action overload without them.
            return CreateScopeInternal(configure, null);
        }

        /// <summary>
        /// Both configure forms with parameters take the same guards in the same order.
        /// </summary>
        public ICoreOwnerToken<ICoreIOCFactory> CreateScope(Func<ICoreIOCRegistry, IDisposable> configure, params CoreIOCParameter[] parameters)
        {
            if (IsScope)
                throw new CoreMemberAccessNotSupportedException(this, nameof(CreateScope));

            if (configure == null)
                throw new ArgumentNullException(nameof(configure));

            // Routed to the Func overload of CreateScopeInternal, which builds the combined
            // dispose token.
            return CreateScopeInternal(configure, parameters);
        }

        #endregion

        #region Methods - TryGetContainerService

        /// <summary>
        /// Answers only with this factory; the container's registrations are never consulted. For
        /// example, asking for ICoreIOCFactory or IServiceProvider yields this factory, while a
        /// registered service type the factory does not implement yields false.
        /// </summary>
        public bool TryGetContainerService<TService>([MaybeNullWhen(false)] out TService? service)
            where TService : class
        {
            // The container services that can be handed out are the factory itself, through any
            // interface it implements. Any other type yields false, never an exception.
            if (this is TService result)
            {
                // The factory itself is the service; no new object is created.
                service = result;
                return true;
            }

            // A type the factory does not implement yields false with a null out value.
            service = null;
            return false;
        }

        /// <summary>
        /// A null type throws, unlike an unmatched type, which only yields false.
        /// </summary>
        public bool TryGetContainerService(Type typeOfService, [MaybeNullWhen(false)] out object? service)
        {
            if (typeOfService == null)
                throw new ArgumentNullException(nameof(typeOfService));

            // Type-based form of the check above: it succeeds for this factory's class and for
            // each interface it implements.
            if (typeOfService.IsInstanceOfType(this))
            {
                // The factory itself, typed as object.
                service = this;
                return true;
            }

            service = null;
            return false;
        }

        #endregion

        #region Methods - IServiceProvider

        /// <summary>
        /// Explicit implementation, so it is only reachable through an IServiceProvider reference.
        /// It resolves through TryGetOrCreateInstance, the same container call ResolveRegistration
        /// uses, but with no name.
        /// </summary>
        object? IServiceProvider.GetService(Type serviceType)
        {
            // A null serviceType still throws, even though a missing service yields null.
            if (serviceType == null)
                throw new ArgumentNullException(nameof(serviceType));

            // IServiceProvider callers expect null when a service is missing, so a failed resolve
            // returns null instead of throwing. No name is given, and an empty shared parameter
            // dictionary is used, so no pooled dictionary needs renting.
            return Container.TryGetOrCreateInstance(serviceType, null, eCoreIOCNameResolving.Default, CoreIOCEmptyParameterDictionary.DefaultInstance, out var instance)
                ? instance
                : null;
        }

        #endregion

        #region Methods - ICoreIOCContainer ( IContainerServiceMembers )
        #region Methods - CanCreateInstance Non-Generic

        /// <summary>
        /// Each CanCreateInstance overload validates its own arguments, then fills an omitted name
        /// with null and omitted resolution with Default.
        /// </summary>
        public bool CanCreateInstance(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return CanCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Named overloads reject a null name, so only the overload without a name parameter sends
        /// null to the container.
        /// </summary>
        public bool CanCreateInstance(Type typeOfInstance, string instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanCreateInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// The caller picks the resolution mode; the shorter overloads fix it to Default.
        /// </summary>
        public bool CanCreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanCreateInstanceInternal(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - CanCreateInstance Generic

        /// <summary>
        /// Generic forms need no type check: typeof(TInstance) is never null, and the class
        /// constraint keeps value types out.
        /// </summary>
        public bool CanCreateInstanceOf<TInstance>() 
            where TInstance : class
        {
            return CanCreateInstanceInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// The name is still checked; only the type check falls away in the generic forms.
        /// </summary>
        public bool CanCreateInstanceOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanCreateInstanceInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Full generic form with caller-chosen name and resolution.
        /// </summary>
        public bool CanCreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving) 
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanCreateInstanceInternal(typeof(TInstance), instanceName, nameResolving);
        }

        #endregion

        #region Methods - CanCreateInstance Internal

        /// <summary>
        /// Shared end point of the six CanCreateInstance overloads; instanceName is null only from
        /// the two that take no name.
        /// </summary>
        private bool CanCreateInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving
            )
        {
            // Creation check with no scope flag, unlike CanGetInstanceInternal.
            return Container.CanCreateInstance(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - CanGetInstance Non-Generic

        /// <summary>
        /// The CanGetInstance overloads mirror the CanCreateInstance ones, differing only in the
        /// internal helper they reach.
        /// </summary>
        public bool CanGetInstance(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return CanGetInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// A null name throws here instead of falling back to the unnamed lookup.
        /// </summary>
        public bool CanGetInstance(Type typeOfInstance, string instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanGetInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// The caller chooses the resolution mode.
        /// </summary>
        public bool CanGetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanGetInstanceInternal(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - CanGetInstance Generic

        /// <summary>
        /// No type check is needed for the generic form.
        /// </summary>
        public bool CanGetInstanceOf<TInstance>()
            where TInstance : class
        {
            return CanGetInstanceInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// The name is checked; the type comes from the type argument.
        /// </summary>
        public bool CanGetInstanceOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanGetInstanceInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Full generic form with caller-chosen name and resolution.
        /// </summary>
        public bool CanGetInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving) 
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return CanGetInstanceInternal(typeof(TInstance), instanceName, nameResolving);
        }

        #endregion

        #region Methods - CanGetInstance Internal

        /// <summary>
        /// Shared end point of the six CanGetInstance overloads. The answer can differ between the
        /// root factory and a scope factory of the same registrations, because IsScope is part of
        /// the query.
        /// </summary>
        private bool CanGetInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving
            )
        {
            // The scope flag is passed along so the container can judge whether an instance can be
            // obtained in this context, which may differ between root and scope.
            return Container.CanGetInstance(typeOfInstance, instanceName, nameResolving, IsScope);
        }

        #endregion

        #region Methods - CreateCustomInstance Non-Generic

        /// <summary>
        /// Builds the class through its creator with no dictionary argument, so nothing is rented
        /// or recycled on this path. The annotation adds Interfaces to the members the trimmer
        /// keeps.
        /// </summary>
        public object CreateCustomInstance(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            Type typeOfClass
        )
        {
            // Checked before the creator lookup, which takes a non-null type.
            if (typeOfClass == null)
                throw new ArgumentNullException(nameof(typeOfClass));

            // CreateInstance is called with no arguments, unlike the parameter overload below,
            // which passes a rented dictionary.
            return GetInstanceCreatorInternal(typeOfClass)
                .CreateInstance();
        }

        /// <summary>
        /// Parameter form: the parameters are turned into a pooled dictionary that exists only for
        /// this one creation.
        /// </summary>
        public object CreateCustomInstance(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            Type typeOfClass,
            params CoreIOCParameter[] parameters
            )
        {
            // Checked before anything is looked up or rented.
            if (typeOfClass == null)
                throw new ArgumentNullException(nameof(typeOfClass));

            // The creator is resolved before a dictionary is rented. A failure in that lookup
            // therefore never leaves a rented dictionary outstanding.
            var creator = GetInstanceCreatorInternal(typeOfClass);

            // The pool is read once into a local so the dictionary is rented from and recycled to
            // the same pool object.
            var pool = Container.ParameterDictionaryPool;
            // An empty params call still rents a dictionary, which the finally block returns like
            // any other.
            var dictionary = pool.GetInstance(parameters);

            // The finally block returns the rented dictionary to the pool whether creation
            // succeeds or throws. The dictionary must not be kept by the created instance after
            // this returns.
            try
            {
                // The return value is computed before finally runs, so the dictionary is recycled
                // after creation finishes and before the caller receives the instance.
                return creator.CreateInstance(dictionary);
            }
            finally
            {
                // Runs on both success and failure, so every rented dictionary goes back exactly
                // once.
                pool.Recycle(dictionary);
            }
        }

        #endregion

        #region Methods - CreateCustomInstance Generic

        /// <summary>
        /// Generic twin of the non-generic overload; the typed creator returns TClass directly,
        /// with no cast.
        /// </summary>
        public TClass CreateCustomInstanceOf<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            TClass
        >()
            where TClass : class
        {
            // No dictionary is rented for the parameterless form.
            return GetInstanceCreatorInternal<TClass>()
                .CreateInstance();
        }

        /// <summary>
        /// Generic parameter form; the rent and recycle steps match the non-generic overload.
        /// </summary>
        public TClass CreateCustomInstanceOf<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            TClass
        >(
            params CoreIOCParameter[] parameters
        )
            where TClass : class
        {
            // As in the non-generic overload, the creator is fetched first and the dictionary is
            // rented only after that succeeds.
            var creator = GetInstanceCreatorInternal<TClass>();
            
            // Same pool for renting and recycling.
            var pool = Container.ParameterDictionaryPool;
            // Rented only after the typed creator lookup succeeded.
            var dictionary = pool.GetInstance(parameters);

            try
            {
                // The typed creator returns TClass without a cast.
                return creator.CreateInstance(dictionary);
            }
            finally
            {
                // The dictionary goes back whether CreateInstance returned or threw.
                pool.Recycle(dictionary);
            }
        }

        #endregion

        #region Methods - CreateInstance Non-Generic

        /// <summary>
        /// Unnamed, parameterless creation: null name, Default resolution and null parameters reach
        /// the container.
        /// </summary>
        public object CreateInstance(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // The Try form reports failure through an exception object instead of throwing.
            // Rethrowing it here keeps the container's own exception type and message. When
            // success is false, exception is non-null, as the MaybeNullWhen(true) contract states.
            var success = TryCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, null, out var instance, out var exception);

            // Throwing an exception object that was handed over, not caught here, resets its stack
            // trace to this throw statement.
            if (!success)
                throw exception!;

            // The ! only informs the compiler: under MaybeNullWhen(false), instance is set
            // whenever success is true.
            return instance!;
        }

        /// <summary>
        /// Parameters go to the container as given; an empty params call sends an empty array, not
        /// null.
        /// </summary>
        public object CreateInstance(Type typeOfInstance, params CoreIOCParameter[] parameters)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            var success = TryCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, parameters, out var instance, out var exception);

            // Failure rethrows the container's exception object instead of a new one.
            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// A name without parameters; null parameters go to the container, as in the parameterless
        /// overload.
        /// </summary>
        public object CreateInstance(Type typeOfInstance, string instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Default resolution applies to the given name.
            var success = TryCreateInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, null, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Name plus parameters, still with Default resolution.
        /// </summary>
        public object CreateInstance(Type typeOfInstance, string instanceName, params CoreIOCParameter[] parameters)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Both the name and the parameter array pass through unchanged.
            var success = TryCreateInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, parameters, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// The caller picks the resolution mode; the two-argument name overloads fix it to Default.
        /// </summary>
        public object CreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // No parameters with a caller-chosen resolution.
            var success = TryCreateInstanceInternal(typeOfInstance, instanceName, nameResolving, null, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Most complete non-generic form; all others fix one or more of its arguments.
        /// </summary>
        public object CreateInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, params CoreIOCParameter[] parameters)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Every argument the caller gave is passed on.
            var success = TryCreateInstanceInternal(typeOfInstance, instanceName, nameResolving, parameters, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        #endregion

        #region Methods - CreateInstance Generic

        /// <summary>
        /// Generic forms skip the type check and reach the typed TryCreateInstanceInternal, which
        /// casts the container's object result to TInstance.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>()
            where TInstance : class
        {
            // Null name, Default resolution and no parameters.
            var success = TryCreateInstanceInternal<TInstance>(null, eCoreIOCNameResolving.Default, null, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Parameters without a name.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>(params CoreIOCParameter[] parameters)
            where TInstance : class
        {
            var success = TryCreateInstanceInternal<TInstance>(null, eCoreIOCNameResolving.Default, parameters, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// A named generic creation; null names are rejected below.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Default resolution for the given name.
            var success = TryCreateInstanceInternal<TInstance>(instanceName, eCoreIOCNameResolving.Default, null, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Name plus parameters.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>(string instanceName, params CoreIOCParameter[] parameters)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryCreateInstanceInternal<TInstance>(instanceName, eCoreIOCNameResolving.Default, parameters, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Caller-chosen resolution without parameters.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryCreateInstanceInternal<TInstance>(instanceName, nameResolving, null, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Most complete generic form.
        /// </summary>
        public TInstance CreateInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, params CoreIOCParameter[] parameters)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryCreateInstanceInternal<TInstance>(instanceName, nameResolving, parameters, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        #endregion

        #region Methods - GetCustomInstanceFactory

        /// <summary>
        /// The non-generic path calls GetInstanceFactory on the creator, while the generic overload
        /// below calls GetDefaultInstanceFactory; the two overloads use different creator methods.
        /// </summary>
        public ICoreIOCInstanceFactory GetCustomInstanceFactory(
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            Type typeOfInstance
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // This factory is built straight from the type's creator, bypassing registrations, so
            // it works for types that were never registered.
            return GetInstanceCreatorInternal(typeOfInstance)
                .GetInstanceFactory();
        }

        /// <summary>
        /// Typed variant; the creator's default factory is returned as an ICoreIOCInstanceFactory
        /// of TClass.
        /// </summary>
        public ICoreIOCInstanceFactory<TClass> GetCustomInstanceFactoryOf<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
                | DynamicallyAccessedMemberTypes.NonPublicConstructors
                | DynamicallyAccessedMemberTypes.PublicFields
                | DynamicallyAccessedMemberTypes.NonPublicFields
                | DynamicallyAccessedMemberTypes.PublicProperties
                | DynamicallyAccessedMemberTypes.NonPublicProperties
                | DynamicallyAccessedMemberTypes.Interfaces
            )]
            TClass
        >()
            where TClass : class
        {
            // The generic path uses the creator's default factory, which gives a typed
            // ICoreIOCInstanceFactory of TClass.
            return GetInstanceCreatorInternal<TClass>()
                .GetDefaultInstanceFactory();
        }

        #endregion

        #region Methods - GetInstance Non-Generic

        /// <summary>
        /// Throwing lookup over the TryGetInstanceInternal form with an exception output. Unlike
        /// CanGetInstanceInternal, no IsScope flag is passed here.
        /// </summary>
        public object GetInstance(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // Unnamed lookup with Default resolution.
            var success = TryGetInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Named lookup; a null name throws instead of meaning unnamed.
        /// </summary>
        public object GetInstance(Type typeOfInstance, string instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Default resolution for the given name.
            var success = TryGetInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// The caller chooses how the name is resolved.
        /// </summary>
        public object GetInstance(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryGetInstanceInternal(typeOfInstance, instanceName, nameResolving, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        #endregion

        #region Methods - GetInstance Generic

        /// <summary>
        /// Generic lookup through the typed internal helper, which casts the container's object
        /// result.
        /// </summary>
        public TInstance GetInstanceOf<TInstance>()
            where TInstance : class
        {
            var success = TryGetInstanceInternal<TInstance>(null, eCoreIOCNameResolving.Default, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Although the parameter is annotated string?, null is rejected below, as in the other
        /// named overloads.
        /// </summary>
        public TInstance GetInstanceOf<TInstance>(string? instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Default resolution for the given name.
            var success = TryGetInstanceInternal<TInstance>(instanceName, eCoreIOCNameResolving.Default, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        /// <summary>
        /// Caller-chosen name and resolution.
        /// </summary>
        public TInstance GetInstanceOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryGetInstanceInternal<TInstance>(instanceName, nameResolving, out var instance, out var exception);

            if (!success)
                throw exception!;

            return instance!;
        }

        #endregion

        #region Methods - GetInstanceFactory Non-Generic

        /// <summary>
        /// Factory lookups have a resolution-only overload with a null name, which the instance
        /// lookups do not offer.
        /// </summary>
        public ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // Unnamed factory lookup with Default resolution.
            var success = TryGetInstanceFactoryInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// A null name with a caller-chosen resolution mode.
        /// </summary>
        public ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            var success = TryGetInstanceFactoryInternal(typeOfInstance, null, nameResolving, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// The name is annotated nullable but still rejected when null.
        /// </summary>
        public ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, string? instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Default resolution for the given name.
            var success = TryGetInstanceFactoryInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// Caller-chosen name and resolution.
        /// </summary>
        public ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryGetInstanceFactoryInternal(typeOfInstance, instanceName, nameResolving, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        #endregion

        #region Methods - GetInstanceFactory Generic

        /// <summary>
        /// The generic factory lookups cast the untyped factory to the typed interface inside the
        /// internal helper.
        /// </summary>
        public ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>()
            where TInstance : class
        {
            var success = TryGetInstanceFactoryInternal<TInstance>(null, eCoreIOCNameResolving.Default, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// Resolution chosen, name left null.
        /// </summary>
        public ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>(eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            var success = TryGetInstanceFactoryInternal<TInstance>(null, nameResolving, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// Named generic factory lookup.
        /// </summary>
        public ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryGetInstanceFactoryInternal<TInstance>(instanceName, eCoreIOCNameResolving.Default, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        /// <summary>
        /// Most complete generic factory lookup.
        /// </summary>
        public ICoreIOCInstanceFactory<TInstance> GetInstanceFactoryOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            var success = TryGetInstanceFactoryInternal<TInstance>(instanceName, nameResolving, out var instanceFactory, out var exception);

            if (!success)
                throw exception!;

            return instanceFactory!;
        }

        #endregion

        #region Methods - GetInstanceProvider Non-Generic

        /// <summary>
        /// Providers come straight from the container's GetInstanceProvider, with no Try form in
        /// between, so any failure is whatever that call throws.
        /// </summary>
        public ICoreIOCInstanceProvider GetInstanceProvider(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // Unnamed provider with Default resolution.
            return GetInstanceProviderInternal(typeOfInstance, null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Resolution-only overload: the name stays null.
        /// </summary>
        public ICoreIOCInstanceProvider GetInstanceProvider(Type typeOfInstance, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetInstanceProviderInternal(typeOfInstance, null, nameResolving);
        }

        /// <summary>
        /// A null name throws despite the nullable annotation.
        /// </summary>
        public ICoreIOCInstanceProvider GetInstanceProvider(Type typeOfInstance, string? instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetInstanceProviderInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Caller-chosen name and resolution.
        /// </summary>
        public ICoreIOCInstanceProvider GetInstanceProvider(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetInstanceProviderInternal(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - GetInstanceProvider Generic

        public ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>()
            where TInstance : class
        {
            // The container returns a non-generic provider. The cast to the typed interface throws
            // InvalidCastException if the provider is not the typed one for this type.
            return (ICoreIOCInstanceProvider<TInstance>)GetInstanceProviderInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Same cast to the typed provider, with caller-chosen resolution.
        /// </summary>
        public ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>(eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            return (ICoreIOCInstanceProvider<TInstance>)GetInstanceProviderInternal(typeof(TInstance), null, nameResolving);
        }

        /// <summary>
        /// Named typed provider; the cast happens after the container lookup.
        /// </summary>
        public ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return (ICoreIOCInstanceProvider<TInstance>)GetInstanceProviderInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Most complete typed provider lookup.
        /// </summary>
        public ICoreIOCInstanceProvider<TInstance> GetInstanceProviderOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return (ICoreIOCInstanceProvider<TInstance>)GetInstanceProviderInternal(typeof(TInstance), instanceName, nameResolving);
        }

        #endregion

        #region Methods - GetInstanceProvider Internal

        /// <summary>
        /// Providers are resolved by the container using the given name and resolution mode, with
        /// no parameters.
        /// </summary>
        private ICoreIOCInstanceProvider GetInstanceProviderInternal(Type typeOfInstance, string? instanceName, eCoreIOCNameResolving nameResolving)
        {
            return Container.GetInstanceProvider(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - GetLifetime Non-Generic

        /// <summary>
        /// GetLifetime never throws for a missing registration; it falls back to NotRegistered,
        /// while TryGetLifetime reports false instead.
        /// </summary>
        public eCoreIOCLifetime GetLifetime(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetLifetimeInternal(typeOfInstance, null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// A null name throws; it never means the unnamed registration.
        /// </summary>
        public eCoreIOCLifetime GetLifetime(Type typeOfInstance, string instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetLifetimeInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Caller-chosen resolution for the lifetime lookup.
        /// </summary>
        public eCoreIOCLifetime GetLifetime(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetLifetimeInternal(typeOfInstance, instanceName, nameResolving);
        }

        #endregion

        #region Methods - GetLifetime Generic

        /// <summary>
        /// Generic forms take the type from the type argument and need no null check on it.
        /// </summary>
        public eCoreIOCLifetime GetLifetimeOf<TInstance>()
            where TInstance : class
        {
            return GetLifetimeInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Named generic lifetime lookup.
        /// </summary>
        public eCoreIOCLifetime GetLifetimeOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetLifetimeInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default);
        }

        /// <summary>
        /// Most complete generic lifetime lookup.
        /// </summary>
        public eCoreIOCLifetime GetLifetimeOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetLifetimeInternal(typeof(TInstance), instanceName, nameResolving);
        }

        #endregion

        #region Methods - GetLifetime Internal

        /// <summary>
        /// Shared end point of the six GetLifetime overloads. A false result from the container
        /// maps to eCoreIOCLifetime.NotRegistered, and the lifetime the container wrote to its out
        /// value is dropped.
        /// </summary>
        private eCoreIOCLifetime GetLifetimeInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving
            )
        {
            // A type or name that is not registered reports None instead of throwing. Callers
            // cannot tell "unregistered" from a registration whose lifetime is actually None;
            // TryGetLifetime makes that distinction.
            return Container.TryGetLifetime(typeOfInstance, instanceName, nameResolving, out var result)
                ? result
                : eCoreIOCLifetime.NotRegistered;
        }

        #endregion

        #region Methods - GetRegistrations
        #region Methods - GetRegistrations Non-Generic

        /// <summary>
        /// With no filter argument, DefaultMappingFilter combines Singleton, Transient and Scoped
        /// and is passed to the container.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetRegistrationsInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// A caller-given filter replaces the default and is passed to the container unchanged.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetRegistrationsInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Default filter with caller-chosen resolution.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetRegistrationsInternal(typeOfInstance, null, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Both resolution and filter chosen by the caller, name left null.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetRegistrationsInternal(typeOfInstance, null, nameResolving, filter);
        }

        /// <summary>
        /// A null name throws even though the parameter is annotated nullable.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, string? instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Named lookup with a caller-given filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, string instanceName, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Named lookup with caller-chosen resolution and the default filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeOfInstance, instanceName, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Most complete non-generic registration query.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrations(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeOfInstance, instanceName, nameResolving, filter);
        }

        #endregion

        #region Methods - GetRegistrations Generic

        /// <summary>
        /// Generic forms skip the type check and otherwise mirror the non-generic ones overload for
        /// overload.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>()
            where TInstance : class
        {
            return GetRegistrationsInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Caller-given filter, no name.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCMappingFilter filter)
            where TInstance : class
        {
            return GetRegistrationsInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Caller-chosen resolution, default filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            return GetRegistrationsInternal(typeof(TInstance), null, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Resolution and filter chosen, name left null.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
            where TInstance : class
        {
            return GetRegistrationsInternal(typeof(TInstance), null, nameResolving, filter);
        }

        /// <summary>
        /// Named generic query with Default resolution and the default filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Named generic query with a caller-given filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCMappingFilter filter)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Named generic query with caller-chosen resolution.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeof(TInstance), instanceName, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Most complete generic registration query.
        /// </summary>
        public IReadOnlyList<ICoreIOCRegistration> GetRegistrationsOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetRegistrationsInternal(typeof(TInstance), instanceName, nameResolving, filter);
        }

        #endregion

        #region Methods - GetGenericRegistrations Non-Generic

        /// <summary>
        /// The typeless forms pass a null type and a null name, so the container receives no type
        /// to match against.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations()
        {
            return GetGenericRegistrationsInternal(null, null, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Typeless query with a caller-given filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(eCoreIOCMappingFilter filter)
        {
            return GetGenericRegistrationsInternal(null, null, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Typeless query with caller-chosen resolution.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(eCoreIOCNameResolving nameResolving)
        {
            return GetGenericRegistrationsInternal(null, null, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// A type given here must not be null; only the typeless overloads send null.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetGenericRegistrationsInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Type plus caller-given filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetGenericRegistrationsInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// No null check on typeOfInstance here: a null type reaches
        /// GetGenericRegistrationsInternal, whose Type parameter is nullable.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, eCoreIOCNameResolving nameResolving)
        {
            return GetGenericRegistrationsInternal(typeOfInstance, null, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Type, resolution and filter, with a null check on the type.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return GetGenericRegistrationsInternal(typeOfInstance, null, nameResolving, filter);
        }

        /// <summary>
        /// A null name throws despite the nullable annotation.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, string? instanceName)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetGenericRegistrationsInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, DefaultMappingFilter);
        }

        /// <summary>
        /// Named generic-registration query with a caller-given filter.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, string instanceName, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetGenericRegistrationsInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, filter);
        }

        /// <summary>
        /// Named query with caller-chosen resolution.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetGenericRegistrationsInternal(typeOfInstance, instanceName, nameResolving, DefaultMappingFilter);
        }

        /// <summary>
        /// Most complete generic-registration query.
        /// </summary>
        public IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrations(Type typeOfInstance, string instanceName, eCoreIOCNameResolving nameResolving, eCoreIOCMappingFilter filter)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return GetGenericRegistrationsInternal(typeOfInstance, instanceName, nameResolving, filter);
        }

        #endregion

        #region Methods - GetRegistrations Internal

        /// <summary>
        /// Shared end point of the sixteen GetRegistrations and GetRegistrationsOf overloads.
        /// </summary>
        private IReadOnlyList<ICoreIOCRegistration> GetRegistrationsInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            eCoreIOCMappingFilter filter
            )
        {
            return Container.GetRegistrations(typeOfInstance, instanceName, nameResolving, filter);
        }

        /// <summary>
        /// Type and name may both be null here, and both are passed on to the container as they
        /// are.
        /// </summary>
        private IReadOnlyList<ICoreIOCGenericRegistration> GetGenericRegistrationsInternal(
            Type? typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            eCoreIOCMappingFilter filter
            )
        {
            return Container.GetGenericRegistrations(typeOfInstance, instanceName, nameResolving, filter);
        }

        #endregion
        #endregion

        #region Methods - ResolveRegistration

        /// <summary>
        /// Resolves a registration by its TypeOfInstance and InstanceName, with NameOnly resolution
        /// and the shared empty parameter dictionary, so no pooled dictionary is rented or
        /// recycled.
        /// </summary>
        public object ResolveRegistration(ICoreIOCRegistration registration)
        {
            // Checked first, since its TypeOfInstance and InstanceName are read next.
            if (registration == null)
                throw new ArgumentNullException(nameof(registration));

            // A registration already names one concrete type and instance name, so resolution is
            // Exact. Default resolution could land on a different registration for that name. No
            // parameters are passed.
            var success = Container.TryGetOrCreateInstance(
                registration.TypeOfInstance,
                registration.InstanceName,
                eCoreIOCNameResolving.NameOnly,
                CoreIOCEmptyParameterDictionary.DefaultInstance,
                out var result,
                out var exception
            );

            // On failure, the container's own exception is thrown, not a new one.
            return success
                ? result!
                : throw exception!;
        }

        /// <summary>
        /// The same lookup as ResolveRegistration, through the TryGetOrCreateInstance overload
        /// without an exception output, so a failed resolution is just false.
        /// </summary>
        public bool TryResolveRegistration(
            ICoreIOCRegistration registration,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            // A null registration still throws; only a failed resolution returns false.
            if (registration == null)
                throw new ArgumentNullException(nameof(registration));

            return Container.TryGetOrCreateInstance(
                registration.TypeOfInstance,
                registration.InstanceName,
                eCoreIOCNameResolving.NameOnly,
                CoreIOCEmptyParameterDictionary.DefaultInstance,
                out instance
            );
        }

        #endregion
        #region Methods - TryCreateInstance Non-Generic

        /// <summary>
        /// The TryCreateInstance overloads validate and forward; the parameter overloads differ
        /// only in passing their params array instead of null.
        /// </summary>
        public bool TryCreateInstance(
            Type typeOfInstance,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // Null name, Default resolution and null parameters.
            return TryCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, null, out instance);
        }

        /// <summary>
        /// An empty params call sends an empty array, not null.
        /// </summary>
        public bool TryCreateInstance(
            Type typeOfInstance,
            [MaybeNullWhen(false)] out object? instance,
            params CoreIOCParameter[] parameters
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryCreateInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, parameters, out instance);
        }

        public bool TryCreateInstance(
            Type typeOfInstance,
            string instanceName,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            // Forwards to the nameResolving overload, which performs the null checks for both
            // arguments.
            return TryCreateInstance(
                typeOfInstance,
                instanceName,
                eCoreIOCNameResolving.Default,
                out instance
            );
        }

        /// <summary>
        /// Forwards to the overload that takes both resolution and params, which performs the null
        /// checks.
        /// </summary>
        public bool TryCreateInstance(
            Type typeOfInstance,
            string instanceName,
            [MaybeNullWhen(false)] out object? instance,
            params CoreIOCParameter[] parameters
        )
        {
            return TryCreateInstance(
                typeOfInstance,
                instanceName,
                eCoreIOCNameResolving.Default,
                out instance,
                parameters
            );
        }

        /// <summary>
        /// Named creation without parameters, with caller-chosen resolution.
        /// </summary>
        public bool TryCreateInstance(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // Null parameters reach the container.
            return TryCreateInstanceInternal(typeOfInstance, instanceName, nameResolving, null, out instance);
        }

        /// <summary>
        /// Most complete non-generic Try form.
        /// </summary>
        public bool TryCreateInstance(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out object? instance,
            params CoreIOCParameter[] parameters
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            // All caller arguments pass through.
            return TryCreateInstanceInternal(typeOfInstance, instanceName, nameResolving, parameters, out instance);
        }

        #endregion

        #region Methods - TryCreateInstance Generic

        /// <summary>
        /// The generic Try forms reach the typed TryCreateInstanceInternal without an exception
        /// output.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            return TryCreateInstanceInternal<TInstance>(
                null,
                eCoreIOCNameResolving.Default,
                null,
                out instance
            );
        }

        /// <summary>
        /// Parameters without a name.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            [MaybeNullWhen(false)] out TInstance? instance,
            params CoreIOCParameter[] parameters
        )
            where TInstance : class
        {
            return TryCreateInstanceInternal<TInstance>(
                null,
                eCoreIOCNameResolving.Default,
                parameters,
                out instance
            );
        }

        /// <summary>
        /// Named generic Try form; a null name throws instead of returning false.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            string instanceName,
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryCreateInstanceInternal<TInstance>(
                instanceName,
                eCoreIOCNameResolving.Default,
                null, out instance
            );
        }

        /// <summary>
        /// Name plus parameters.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            string instanceName,
            [MaybeNullWhen(false)] out TInstance? instance,
            params CoreIOCParameter[] parameters
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryCreateInstanceInternal<TInstance>(
                instanceName,
                eCoreIOCNameResolving.Default,
                parameters,
                out instance
            );
        }

        /// <summary>
        /// Caller-chosen resolution, no parameters.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryCreateInstanceInternal<TInstance>(
                instanceName,
                nameResolving,
                null,
                out instance
            );
        }

        /// <summary>
        /// Most complete generic Try form.
        /// </summary>
        public bool TryCreateInstanceOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out TInstance? instance,
            params CoreIOCParameter[] parameters
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryCreateInstanceInternal<TInstance>(
                instanceName,
                nameResolving,
                parameters,
                out instance
            );
        }

        #endregion

        #region Methods - TryCreateInstance Internal Non-Generic

        /// <summary>
        /// Used by the non-throwing Try overloads; the container overload without an exception
        /// output is called.
        /// </summary>
        private bool TryCreateInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            CoreIOCParameter[]? parameters,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            // Parameters may be null here; the container accepts null for "no parameters".
            return Container.TryCreateInstance(typeOfInstance, instanceName, nameResolving, parameters, out instance);
        }

        /// <summary>
        /// Used by the throwing CreateInstance overloads, which need the exception so they can
        /// throw it.
        /// </summary>
        private bool TryCreateInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            CoreIOCParameter[]? parameters,
            [MaybeNullWhen(false)] out object? instance,
            [MaybeNullWhen(true)] out Exception? exception
        )
        {
            return Container.TryCreateInstance(typeOfInstance, instanceName, nameResolving, parameters, out instance, out exception);
        }

        #endregion

        #region Methods - TryCreateInstance Internal Generic

        /// <summary>
        /// Typed wrapper for the generic Try overloads; the container is always asked with
        /// typeof(TInstance).
        /// </summary>
        private bool TryCreateInstanceInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            CoreIOCParameter[]? parameters,
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            // Called without an exception output, so failure leaves only a false result.
            var success = Container.TryCreateInstance(
                typeof(TInstance),
                instanceName,
                nameResolving,
                parameters,
                out var temp
            );

            // The container resolved by typeof(TInstance), so a successful result is expected to
            // be a TInstance. On failure, the out value is null, matching MaybeNullWhen(false).
            instance = success ? (TInstance)temp! : null;
            // success passes through unchanged; only the out value is converted.
            return success;
        }

        /// <summary>
        /// Typed wrapper for the throwing CreateInstanceOf overloads.
        /// </summary>
        private bool TryCreateInstanceInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            CoreIOCParameter[]? parameters,
            [MaybeNullWhen(false)] out TInstance? instance,
            [MaybeNullWhen(true)] out Exception? exception
        )
            where TInstance : class
        {
            // The exception output goes straight through to the caller's out parameter.
            var success = Container.TryCreateInstance(
                typeof(TInstance),
                instanceName,
                nameResolving,
                parameters,
                out var temp,
                out exception
            );

            // The same typed unwrap as above, with the exception passed through unchanged on
            // failure.
            instance = success ? (TInstance)temp! : null;
            return success;
        }

        #endregion

        #region Methods - TryGetInstance Non-Generic

        /// <summary>
        /// The TryGetInstance overloads call the TryGetInstanceInternal form without an exception
        /// output; a failed lookup is false, but a null argument still throws.
        /// </summary>
        public bool TryGetInstance(Type typeOfInstance, [MaybeNullWhen(false)] out object? instance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            // Unnamed lookup with Default resolution.
            return TryGetInstanceInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, out instance);
        }

        /// <summary>
        /// A null name throws despite the nullable annotation.
        /// </summary>
        public bool TryGetInstance(Type typeOfInstance, string? instanceName, [MaybeNullWhen(false)] out object? instance)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, out instance);
        }

        /// <summary>
        /// Caller-chosen resolution for the named lookup.
        /// </summary>
        public bool TryGetInstance(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceInternal(typeOfInstance, instanceName, nameResolving, out instance);
        }

        #endregion

        #region Methods - TryGetInstance Generic

        /// <summary>
        /// Generic unnamed lookup through the typed internal helper.
        /// </summary>
        public bool TryGetInstanceOf<TInstance>([MaybeNullWhen(false)] out TInstance? instance)
            where TInstance : class
        {
            return TryGetInstanceInternal<TInstance>(null, eCoreIOCNameResolving.Default, out instance);
        }

        /// <summary>
        /// Type inference picks the generic TryGetInstanceInternal of TInstance from the typed out
        /// argument, since no Type is passed.
        /// </summary>
        public bool TryGetInstanceOf<TInstance>(string? instanceName, [MaybeNullWhen(false)] out TInstance? instance)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceInternal(instanceName, eCoreIOCNameResolving.Default, out instance);
        }

        /// <summary>
        /// Caller-chosen name and resolution, typed result.
        /// </summary>
        public bool TryGetInstanceOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceInternal(instanceName, nameResolving, out instance);
        }

        #endregion

        #region Methods - TryGetInstance Internal Non-Generic

        /// <summary>
        /// Container lookup without an exception output, for the Try overloads.
        /// </summary>
        private bool TryGetInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out object? instance
        )
        {
            return Container.TryGetInstance(typeOfInstance, instanceName, nameResolving, out instance);
        }

        /// <summary>
        /// Container lookup that also reports the exception, for the throwing GetInstance
        /// overloads.
        /// </summary>
        private bool TryGetInstanceInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out object? instance,
            [MaybeNullWhen(true)] out Exception? exception
        )
        {
            return Container.TryGetInstance(typeOfInstance, instanceName, nameResolving, out instance, out exception);
        }

        #endregion

        #region Methods - TryGetInstance Internal Generic

        /// <summary>
        /// Reached from the TryGetInstanceOf overloads; typeof(TInstance) goes through the
        /// non-generic helper.
        /// </summary>
        private bool TryGetInstanceInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out TInstance? instance
        )
            where TInstance : class
        {
            var success = TryGetInstanceInternal(typeof(TInstance), instanceName, nameResolving, out var temp);

            // The typed unwrap over the non-generic lookup; instance is null whenever success is
            // false.
            instance = success ? (TInstance)temp! : null;
            return success;
        }

        /// <summary>
        /// Reached from the GetInstanceOf overloads, which throw the exception output on failure.
        /// </summary>
        private bool TryGetInstanceInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out TInstance? instance,
            [MaybeNullWhen(true)] out Exception? exception
        )
            where TInstance : class
        {
            var success = TryGetInstanceInternal(typeof(TInstance), instanceName, nameResolving, out var temp, out exception);

            // The cast runs only on success; on failure instance is null and exception is passed
            // through.
            instance = success ? (TInstance)temp! : null;
            return success;
        }

        #endregion

        #region Methods - TryGetInstanceFactory Non-Generic

        /// <summary>
        /// The factory Try overloads mirror the throwing GetInstanceFactory overloads, including
        /// the resolution-only form with a null name.
        /// </summary>
        public bool TryGetInstanceFactory(Type typeOfInstance, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryGetInstanceFactoryInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, out instanceFactory);
        }

        /// <summary>
        /// Resolution chosen, name left null.
        /// </summary>
        public bool TryGetInstanceFactory(Type typeOfInstance, eCoreIOCNameResolving nameResolving, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryGetInstanceFactoryInternal(typeOfInstance, null, nameResolving, out instanceFactory);
        }

        /// <summary>
        /// A null name throws despite the nullable annotation.
        /// </summary>
        public bool TryGetInstanceFactory(Type typeOfInstance, string? instanceName, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceFactoryInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, out instanceFactory);
        }

        /// <summary>
        /// Most complete non-generic factory Try form.
        /// </summary>
        public bool TryGetInstanceFactory(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceFactoryInternal(typeOfInstance, instanceName, nameResolving, out instanceFactory);
        }

        #endregion

        #region Methods - TryGetInstanceFactory Generic

        /// <summary>
        /// Type arguments are inferred from the typed out parameter, which selects the generic
        /// internal overload.
        /// </summary>
        public bool TryGetInstanceFactoryOf<TInstance>([MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory)
            where TInstance : class
        {
            return TryGetInstanceFactoryInternal(null, eCoreIOCNameResolving.Default, out instanceFactory);
        }

        /// <summary>
        /// Resolution chosen, name left null.
        /// </summary>
        public bool TryGetInstanceFactoryOf<TInstance>(
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory
        )
            where TInstance : class
        {
            return TryGetInstanceFactoryInternal(null, nameResolving, out instanceFactory);
        }

        /// <summary>
        /// A null name throws despite the nullable annotation.
        /// </summary>
        public bool TryGetInstanceFactoryOf<TInstance>(string? instanceName, [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceFactoryInternal(instanceName, eCoreIOCNameResolving.Default, out instanceFactory);
        }

        /// <summary>
        /// Most complete generic factory Try form.
        /// </summary>
        public bool TryGetInstanceFactoryOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory
        )
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetInstanceFactoryInternal(instanceName, nameResolving, out instanceFactory);
        }

        #endregion

        #region Methods - TryGetInstanceFactory Internal Non-Generic

        /// <summary>
        /// Factory lookup without an exception output, for the Try overloads.
        /// </summary>
        private bool TryGetInstanceFactoryInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory
        )
        {
            return Container.TryGetInstanceFactory(typeOfInstance, instanceName, nameResolving, out instanceFactory);
        }

        /// <summary>
        /// Factory lookup that also reports the exception, for the throwing GetInstanceFactory
        /// overloads.
        /// </summary>
        private bool TryGetInstanceFactoryInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory? instanceFactory,
            [MaybeNullWhen(true)] out Exception? exception
        )
        {
            return Container.TryGetInstanceFactory(typeOfInstance, instanceName, nameResolving, out instanceFactory, out exception);
        }

        #endregion

        #region Methods - TryGetInstanceFactory Internal Generic

        /// <summary>
        /// Wraps the non-generic lookup with typeof(TInstance) and converts the result to the typed
        /// factory.
        /// </summary>
        private bool TryGetInstanceFactoryInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory
        )
            where TInstance : class
        {
            if (TryGetInstanceFactoryInternal(typeof(TInstance), instanceName, nameResolving, out var factory))
            {
                // A successful lookup for typeof(TInstance) is cast to the typed factory
                // interface. A factory that does not implement it makes this cast throw.
                instanceFactory = (ICoreIOCInstanceFactory<TInstance>)factory!;
                return true;
            }

            // On failure the typed out value is null, matching MaybeNullWhen(false).
            instanceFactory = null;
            return false;
        }

        /// <summary>
        /// Exception-reporting twin used by the throwing GetInstanceFactoryOf overloads.
        /// </summary>
        private bool TryGetInstanceFactoryInternal<TInstance>(
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCInstanceFactory<TInstance>? instanceFactory,
            [MaybeNullWhen(true)] out Exception? exception
        )
            where TInstance : class
        {
            if (TryGetInstanceFactoryInternal(typeof(TInstance), instanceName, nameResolving, out var factory, out exception))
            {
                // Same cast as the plain overload; exception was already set by the call above.
                instanceFactory = (ICoreIOCInstanceFactory<TInstance>)factory!;
                return true;
            }

            // The exception the container reported stays in the out parameter for the caller to
            // throw.
            instanceFactory = null;
            return false;
        }

        #endregion

        #region Methods - TryGetLifetime Non-Generic

        /// <summary>
        /// Returns the container's answer directly, including whatever lifetime the container
        /// writes when it returns false.
        /// </summary>
        public bool TryGetLifetime(Type typeOfInstance, out eCoreIOCLifetime lifetime)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryGetLifetimeInternal(typeOfInstance, null, eCoreIOCNameResolving.Default, out lifetime);
        }

        /// <summary>
        /// Named lifetime lookup; a null name throws.
        /// </summary>
        public bool TryGetLifetime(Type typeOfInstance, string instanceName, out eCoreIOCLifetime lifetime)
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetLifetimeInternal(typeOfInstance, instanceName, eCoreIOCNameResolving.Default, out lifetime);
        }

        /// <summary>
        /// Caller-chosen resolution for the named lifetime lookup.
        /// </summary>
        public bool TryGetLifetime(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            out eCoreIOCLifetime lifetime
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetLifetimeInternal(typeOfInstance, instanceName, nameResolving, out lifetime);
        }

        #endregion

        #region Methods - TryGetLifetime Generic

        /// <summary>
        /// Generic form with no type check needed.
        /// </summary>
        public bool TryGetLifetimeOf<TInstance>(out eCoreIOCLifetime lifetime)
            where TInstance : class
        {
            return TryGetLifetimeInternal(typeof(TInstance), null, eCoreIOCNameResolving.Default, out lifetime);
        }

        /// <summary>
        /// Named generic lifetime lookup.
        /// </summary>
        public bool TryGetLifetimeOf<TInstance>(string instanceName, out eCoreIOCLifetime lifetime)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetLifetimeInternal(typeof(TInstance), instanceName, eCoreIOCNameResolving.Default, out lifetime);
        }

        /// <summary>
        /// Most complete generic lifetime lookup.
        /// </summary>
        public bool TryGetLifetimeOf<TInstance>(string instanceName, eCoreIOCNameResolving nameResolving, out eCoreIOCLifetime lifetime)
            where TInstance : class
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetLifetimeInternal(typeof(TInstance), instanceName, nameResolving, out lifetime);
        }

        #endregion

        #region Methods - TryGetLifetime Internal

        /// <summary>
        /// Shared end point of the six TryGetLifetime overloads and of GetLifetimeInternal's
        /// container call pattern.
        /// </summary>
        private bool TryGetLifetimeInternal(
            Type typeOfInstance,
            string? instanceName, 
            eCoreIOCNameResolving nameResolving,
            out eCoreIOCLifetime lifetime
        )
        {
            return Container.TryGetLifetime(typeOfInstance, instanceName, nameResolving, out lifetime);
        }

        #endregion

        #region Methods - TryGetRegistration
        #region Methods - TryGetRegistrations Non-Generic

        /// <summary>
        /// Registration lookups use DefaultMappingFilter unless the caller passes a filter, and
        /// Default resolution unless the caller passes nameResolving.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryGetRegistrationInternal(
                typeOfInstance,
                null,
                eCoreIOCNameResolving.Default,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Caller-given filter, no name.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            return TryGetRegistrationInternal(
                typeOfInstance,
                null,
                eCoreIOCNameResolving.Default,
                filter,
                out registration
            );
        }

        /// <summary>
        /// Named lookup with both defaults.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            string instanceName,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeOfInstance,
                instanceName,
                eCoreIOCNameResolving.Default,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Named lookup with a caller-given filter.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeOfInstance,
                instanceName,
                eCoreIOCNameResolving.Default,
                filter,
                out registration
            );
        }

        /// <summary>
        /// Named lookup with caller-chosen resolution.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeOfInstance,
                instanceName,
                nameResolving,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Most complete non-generic registration lookup.
        /// </summary>
        public bool TryGetRegistration(
            Type typeOfInstance,
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (typeOfInstance == null)
                throw new ArgumentNullException(nameof(typeOfInstance));

            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeOfInstance,
                instanceName,
                nameResolving,
                filter,
                out registration
            );
        }

        #endregion

        #region Methods - TryGetRegistrations Generic

        /// <summary>
        /// Unlike the other generic members, these have no class constraint on TInstance, so
        /// typeof(TInstance) may also be a value type.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            return TryGetRegistrationInternal(
                typeof(TInstance),
                null,
                eCoreIOCNameResolving.Default,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Caller-given filter, no name.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            return TryGetRegistrationInternal(
                typeof(TInstance),
                null,
                eCoreIOCNameResolving.Default,
                filter,
                out registration
            );
        }

        /// <summary>
        /// Named generic lookup with both defaults.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            string instanceName,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeof(TInstance),
                instanceName,
                eCoreIOCNameResolving.Default,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Named generic lookup with a caller-given filter.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            string instanceName,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeof(TInstance),
                instanceName,
                eCoreIOCNameResolving.Default,
                filter,
                out registration
            );
        }

        /// <summary>
        /// Named generic lookup with caller-chosen resolution.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeof(TInstance),
                instanceName,
                nameResolving,
                DefaultMappingFilter,
                out registration
            );
        }

        /// <summary>
        /// Most complete generic registration lookup.
        /// </summary>
        public bool TryGetRegistrationOf<TInstance>(
            string instanceName,
            eCoreIOCNameResolving nameResolving,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            if (instanceName == null)
                throw new ArgumentNullException(nameof(instanceName));

            return TryGetRegistrationInternal(
                typeof(TInstance),
                instanceName,
                nameResolving,
                filter,
                out registration
            );
        }

        #endregion

        #region Methods - TryGetRegistrations Internal Non-Generic

        /// <summary>
        /// Every registration lookup reaches the container with
        /// eCoreIOCSearchScope.IncludeAncestors; no public overload takes a search scope.
        /// </summary>
        private bool TryGetRegistrationInternal(
            Type typeOfInstance,
            string? instanceName,
            eCoreIOCNameResolving nameResolving,
            eCoreIOCMappingFilter filter,
            [MaybeNullWhen(false)] out ICoreIOCRegistration? registration
        )
        {
            // The Default search scope is always used here; this API does not expose a way to pick
            // another one.
            return Container.TryGetRegistration(typeOfInstance, instanceName, nameResolving, filter, eCoreIOCSearchScope.IncludeAncestors, out registration);
        }

        #endregion
        #endregion
        #endregion
    }
}
