/*
 * Holds one process-wide resolver in a static slot and answers type lookups through it.
 * SetResolver wraps an ICoreIOCFactory, an IServiceProvider or a Func<Type, object> in a private
 * adapter. It installs that adapter with a compare-and-swap that succeeds only while the slot is
 * empty, and returns an ICoreOwnerToken whose disposal clears the slot again. DisableResolver and
 * DisableResolverTemporary install a marker adapter that fails every lookup and blocks any further
 * setting. Resolve throws CoreUnknownTypeException when no adapter is installed or the lookup
 * fails, while TryResolve reports the same cases as false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Helpers;

public static class CoreIOCHelper
{
    /// <summary>
    /// Null means the slot is empty and open for SetResolver; a DisabledResolver instance means
    /// resolving is disabled. Writes go only through Interlocked.CompareExchange, in TrySetResolver
    /// and ResetResolver.
    /// </summary>
    private static ResolverAdapter? _resolver = null;
    
    /// <summary>
    /// This is also false while a DisabledResolver is installed, since the marker occupies the
    /// slot. The value can be stale by the time the caller acts on it, so SetResolver may still
    /// throw.
    /// </summary>
    public static bool CanSetResolver => _resolver == null;

    public static bool HasResolver => _resolver is not null and not DisabledResolver;

    public static bool IsResolvingDisabled => _resolver is DisabledResolver;

    public static object Resolve(Type typeOfInstance)
    {
        if ( typeOfInstance == null ) throw new ArgumentNullException(nameof(typeOfInstance));

        // The slot is read once into a local, so a concurrent reset between the null check and the
        // lookup cannot leave a null reference.
        var resolver = _resolver;
        // A disabled slot fails the same way as an unknown type, because DisabledResolver always
        // returns false.
        if ( resolver == null || !resolver.TryResolve(typeOfInstance, out var instance) )
            throw new CoreUnknownTypeException(typeOfInstance);

        return instance;
    }

    public static TInstance Resolve<TInstance>() where TInstance : class
    {
        var resolver = _resolver;
        if ( resolver == null || !resolver.TryResolveOf<TInstance>(out var instance) )
            throw CoreUnknownTypeException.Create<TInstance>();

        return instance;
    }

    public static bool TryResolve(Type typeOfInstance, [NotNullWhen(true)] out object? instance)
    {
        if ( typeOfInstance == null ) throw new ArgumentNullException(nameof(typeOfInstance));

        var resolver = _resolver;
        if ( resolver == null )
        {
            instance = null;
            return false;
        }

        return resolver.TryResolve(typeOfInstance, out instance);
    }

    public static bool TryResolve<TInstance>([NotNullWhen(true)] out TInstance? instance) where TInstance : class
    {
        var resolver = _resolver;
        if ( resolver == null )
        {
            instance = null;
            return false;
        }

        return resolver.TryResolveOf<TInstance>(out instance);
    }

    public static ICoreOwnerToken SetResolver(ICoreIOCFactory factory)
    {
        if ( factory == null ) throw new ArgumentNullException(nameof(factory));

        // The token factory is looked up through the new adapter itself, before that adapter is
        // installed, so the container being registered decides how the reset token is built.
        var resolver = new FactoryResolver(factory);
        // If an ICoreOwnerTokenFactory is found, its relay token is given the adapter and the
        // reset callback. Otherwise FallbackToken is used, which ignores the callback and calls
        // ResetResolver itself.
        Func<ResolverAdapter, Action<ResolverAdapter>, ICoreOwnerToken>?
            createToken = resolver.TryResolveOf<ICoreOwnerTokenFactory>(out var ownerTokenFactory)
                ? (adapter, callback) => ownerTokenFactory.RelayToken.WithInstance(adapter)
                                                          .Call(callback)
                                                          .Create()
                : FallbackToken.CreateInstance;

        // An occupied slot, including a disabled one, makes TrySetResolver fail. This method then
        // throws CoreInvalidOperationException wrapping CorePropertyIsReadOnlyException, and the
        // new adapter is not installed.
        return !TrySetResolver(createToken, resolver, out var token) ?
            throw new CoreInvalidOperationException(typeof(CoreIOCHelper),
                                                    new CorePropertyIsReadOnlyException("Resolver"),
                                                    nameof(SetResolver)) : token;
    }

    public static ICoreOwnerToken SetResolver(IServiceProvider serviceProvider)
    {
        if ( serviceProvider == null ) throw new ArgumentNullException(nameof(serviceProvider));

        // GetService returns null for an unknown type, and the adapter reports that as a failed
        // lookup.
        var resolver = new ServiceProviderResolver(serviceProvider);
        Func<ResolverAdapter, Action<ResolverAdapter>, ICoreOwnerToken>?
            createToken = resolver.TryResolveOf<ICoreOwnerTokenFactory>(out var ownerTokenFactory)
                ? (adapter, callback) => ownerTokenFactory.RelayToken.WithInstance(adapter)
                                                          .Call(callback)
                                                          .Create()
                : FallbackToken.CreateInstance;

        return !TrySetResolver(createToken, resolver, out var token) ?
            throw new CoreInvalidOperationException(typeof(CoreIOCHelper),
                                                    new CorePropertyIsReadOnlyException("Resolver"),
                                                    nameof(SetResolver)) : token;
    }

    public static ICoreOwnerToken SetResolver(Func<Type, object> resolver)
    {
        if ( resolver == null ) throw new ArgumentNullException(nameof(resolver));

        // A callback that returns null counts as unable to resolve the type; exceptions it throws
        // propagate to the caller of Resolve or TryResolve.
        var adapter = new CallbackResolver(resolver);
        Func<ResolverAdapter, Action<ResolverAdapter>, ICoreOwnerToken>?
            createToken = adapter.TryResolveOf<ICoreOwnerTokenFactory>(out var ownerTokenFactory)
                ? (adapter, callback) => ownerTokenFactory.RelayToken.WithInstance(adapter)
                                                          .Call(callback)
                                                          .Create()
                : FallbackToken.CreateInstance;

        return !TrySetResolver(createToken, adapter, out var token) ?
            throw new CoreInvalidOperationException(typeof(CoreIOCHelper),
                                                    new CorePropertyIsReadOnlyException("Resolver"),
                                                    nameof(SetResolver)) : token;
    }

    public static void DisableResolver()
    {
        // With no token factory, no token is created. Nothing shown here can later clear this
        // marker, so resolving stays disabled and SetResolver keeps failing.
        if ( !TrySetResolver(null, new DisabledResolver(), out _) )
            throw new CoreInvalidOperationException(typeof(CoreIOCHelper),
                                                    new CorePropertyIsReadOnlyException("Resolver"),
                                                    nameof(DisableResolver));
    }

    /// <summary>
    /// The disabled marker is installed here with the fallback token factory, so disposing the
    /// returned token resets the slot.
    /// </summary>
    public static ICoreOwnerToken DisableResolverTemporary()
    {
        // Fails like SetResolver when the slot is already occupied, including by an earlier
        // disabled marker.
        return !TrySetResolver(FallbackToken.CreateInstance, new DisabledResolver(), out var token) ?
            throw new CoreInvalidOperationException(typeof(CoreIOCHelper),
                                                    new CorePropertyIsReadOnlyException("Resolver"),
                                                    nameof(DisableResolverTemporary)) : token;
    }

    private static bool TrySetResolver(Func<ResolverAdapter, Action<ResolverAdapter>, ICoreOwnerToken>?                                 createToken,
                                       ResolverAdapter                                                                                  resolver,
                                       [NotNullWhen(true)] out ICoreOwnerToken?                                                         token)
    {
        // The compare-and-swap installs the adapter only into an empty slot and returns the old
        // value. A non-null old value means the slot was taken, and nothing is changed.
        if ( Interlocked.CompareExchange(ref _resolver, resolver, null) != null )
        {
            token = null;
            return false;
        }
        
        // no token -> direct set (no reseting)
        if ( createToken == null )
        {
            // Reports success with a null token; only DisableResolver passes a null factory, and
            // it discards the token.
            token = null;
            return true;
        }
        
        // with token -> create token to reset resolver
        token = createToken(resolver, ResetResolver);
        // After this, dropping the token without disposing it leaves the resolver installed; for
        // FallbackToken the finalizer then skips the reset.
        token.SkipDisposeOnFinalize();
       
        return true;
    }

    private static void ResetResolver(ResolverAdapter resolver)
    {
        // Clears the slot only if it still holds this exact adapter, so a late token cannot remove
        // a resolver installed after it. A second call does nothing.
        Interlocked.CompareExchange(ref _resolver, null, resolver);
    }

    /// <summary>
    /// Common base for the three lookup sources and the disabled marker. ResetResolver compares
    /// adapters by reference, so each installation is a distinct instance.
    /// </summary>
    private abstract class ResolverAdapter
    {
        internal abstract bool TryResolve(Type                        typeOfInstance,
                                          [NotNullWhen(true)] out object? instance);

        internal abstract bool TryResolveOf<TInstance>([NotNullWhen(true)] out TInstance? instance)
            where TInstance : class;
    }

    /// <summary>
    /// Fails every lookup, and while installed it makes every SetResolver call fail because it
    /// occupies the slot.
    /// </summary>
    private sealed class DisabledResolver : ResolverAdapter
    {
        internal override bool TryResolve(Type                        typeOfInstance,
                                          [NotNullWhen(true)] out object? instance)
        {
            instance = null;
            return false;
        }

        internal override bool TryResolveOf<TInstance>([NotNullWhen(true)] out TInstance? instance)
            where TInstance : class
        {
            instance = null;
            return false;
        }
    }

    private sealed class FactoryResolver : ResolverAdapter
    {
        private readonly ICoreIOCFactory _factory;

        internal FactoryResolver(ICoreIOCFactory factory)
        {
            _factory = factory;
        }

        internal override bool TryResolve(Type                        typeOfInstance,
                                          [NotNullWhen(true)] out object? instance)
        {
            // An existing instance is preferred. Creation is tried only when TryGetInstance
            // returns false, and its out value then replaces the first one.
            return _factory.TryGetInstance(typeOfInstance, out instance)
                || _factory.TryCreateInstance(typeOfInstance, out instance);
        }

        internal override bool TryResolveOf<TInstance>([NotNullWhen(true)] out TInstance? instance)
            where TInstance : class
        {
            return _factory.TryGetInstanceOf(out instance)
                || _factory.TryCreateInstanceOf(out instance);
        }
    }

    private sealed class ServiceProviderResolver : ResolverAdapter
    {
        private readonly IServiceProvider _serviceProvider;

        internal ServiceProviderResolver(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        internal override bool TryResolve(Type                        typeOfInstance,
                                          [NotNullWhen(true)] out object? instance)
        {
            instance = _serviceProvider.GetService(typeOfInstance);
            return instance != null;
        }

        internal override bool TryResolveOf<TInstance>([NotNullWhen(true)] out TInstance? instance)
            where TInstance : class
        {
            // A service of a different type than the one requested counts as not found instead of
            // causing a cast exception.
            if ( _serviceProvider.GetService(typeof(TInstance)) is TInstance typedInstance )
            {
                instance = typedInstance;
                return true;
            }

            instance = null;
            return false;
        }
    }

    private sealed class CallbackResolver : ResolverAdapter
    {
        private readonly Func<Type, object> _resolver;

        internal CallbackResolver(Func<Type, object> resolver)
        {
            _resolver = resolver;
        }

        internal override bool TryResolve(Type                        typeOfInstance,
                                          [NotNullWhen(true)] out object? instance)
        {
            instance = _resolver(typeOfInstance);
            return instance != null;
        }

        internal override bool TryResolveOf<TInstance>([NotNullWhen(true)] out TInstance? instance)
            where TInstance : class
        {
            // Applies the same type check as the service provider adapter: the callback's result
            // must be a TInstance to count.
            if ( _resolver(typeof(TInstance)) is TInstance typedInstance )
            {
                instance = typedInstance;
                return true;
            }

            instance = null;
            return false;
        }
    }

    /// <summary>
    /// Default owner token. It holds the installed adapter and, when disposed, clears the slot for
    /// that adapter at most once.
    /// </summary>
    private sealed class FallbackToken : ICoreOwnerToken
    {
        private bool             _skipDisposeOnFinalize;
        private ResolverAdapter? _resolverAdapter;

        /// <summary>
        /// Matches the createToken delegate shape; the reset callback is ignored because the token
        /// calls ResetResolver directly.
        /// </summary>
        internal static ICoreOwnerToken CreateInstance(ResolverAdapter resolverAdapter, Action<ResolverAdapter> _)
        {
            return new FallbackToken(resolverAdapter);
        }

        private FallbackToken(ResolverAdapter resolverAdapter)
        {
            if ( resolverAdapter == null ) throw new ArgumentNullException(nameof(resolverAdapter));

            _resolverAdapter = resolverAdapter;
            _skipDisposeOnFinalize = false;
        }

        /// <summary>
        /// Tokens made by TrySetResolver always have the skip flag set, so for them the finalizer
        /// does nothing.
        /// </summary>
        ~FallbackToken()
        {
            if ( !_skipDisposeOnFinalize ) Dispose();
        }

        public void Dispose()
        {
            try
            {
                Dispose(true);
            }
            finally
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The NCObject argument is ignored, and by default exceptions from the reset are
        /// swallowed.
        /// </summary>
        public void Dispose(NCObject? _ = null, bool suppressExceptions = true)
        {
            try
            {
                Dispose(suppressExceptions);
            }
            finally
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Runs the reset synchronously and returns an already completed ValueTask.
        /// </summary>
        public ValueTask DisposeAsync()
        {
            try
            {
                Dispose(true);
            }
            finally
            {
                GC.SuppressFinalize(this);
            }

            return default;
        }

        public ValueTask DisposeAsync(NCObject? _ = null, bool suppressExceptions = true)
        {
            try
            {
                Dispose(suppressExceptions);
            }
            finally
            {
                GC.SuppressFinalize(this);
            }

            return default;
        }

        private void Dispose(bool suppressExceptions)
        {
            try
            {
                // Exchanging the field with null lets only the first of repeated or concurrent
                // disposals reach ResetResolver. For example, a second Dispose finds null and does
                // nothing.
                if ( Interlocked.Exchange(ref _resolverAdapter, null) is { } resolverAdapter )
                    ResetResolver(resolverAdapter);
            }
            catch
            {
                // Exceptions are rethrown only when suppressExceptions is false; the parameterless
                // Dispose and DisposeAsync pass true.
                if ( !suppressExceptions ) throw;
            }
        }

        /// <summary>
        /// A plain field write, which only the finalizer reads later.
        /// </summary>
        public void SkipDisposeOnFinalize()
        {
            _skipDisposeOnFinalize = true;
        }
    }
}
