using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>Component factory that provides unified pool-based lifecycle management of instances.</summary>
public sealed class CoreInstancePoolFactory : ICoreInstancePoolFactory
{
    /// <summary>
    /// Caches one non-generic adapter per instance type so runtime-typed pool creation pays for
    /// MakeGenericType and activation only once per type. The dictionaries are static, so every
    /// factory instance in the process shares them and entries are never removed.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, InstancePoolFactoryNewInstance>
        FactoryNewInstanceByTypeOfInstance;
    
    /// <summary>
    /// Same per-type adapter cache as the new-instance dictionary, but for pools that build their
    /// instances through a Func callback. Keyed by the instance type only, not by the callback's
    /// type.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, InstancePoolFactoryUseCallback>
        FactoryUseCallbackByTypeOfInstance;
    
    /// <summary>
    /// Same per-type adapter cache for pools that build their instances through an
    /// ICoreInstanceFactory. The factory object is not cached here; only the generic adapter that
    /// casts it is.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, InstancePoolFactoryUseFactory>
        FactoryUseFactoryByTypeOfInstance;

    /// <summary>
    /// All three caches are created in the static constructor, so they exist before any static
    /// member can reach GetOrAdd. GetOrAdd may still run the Create method more than once under a
    /// race, but only one result is stored, and the adapters hold no state, so a lost duplicate
    /// does no harm.
    /// </summary>
    static CoreInstancePoolFactory()
    {
        FactoryNewInstanceByTypeOfInstance = new ConcurrentDictionary<Type, InstancePoolFactoryNewInstance>();
        FactoryUseCallbackByTypeOfInstance = new ConcurrentDictionary<Type, InstancePoolFactoryUseCallback>();
        FactoryUseFactoryByTypeOfInstance = new ConcurrentDictionary<Type, InstancePoolFactoryUseFactory>();
    }

    /// <summary>Determines if <c>delegate-callbacks</c> cast back to the <typeparamref name="TInstance"/>-type.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="prepare">
    ///   Arbitrary <see cref="Delegate"/> instance that may represent a preparation callback.<br />
    ///   Can be <see langword="null"/>.
    /// </param>
    /// <param name="canRecycle">
    ///   Arbitrary <see cref="Delegate"/> instance that may represent a recycling callback.<br />
    ///   Can be <see langword="null"/>.
    /// </param>
    /// <param name="cleanup">
    ///   Arbitrary <see cref="Delegate"/> instance that may represent a cleanup callback.<br />
    ///   Can be <see langword="null"/>.
    /// </param>
    /// <param name="ex">
    ///   On return, <see langword="null"/> if the <c>delegate-callbacks</c> are successfully cast to the
    ///   <typeparamref name="TInstance"/>-type, otherwise an <see cref="Exception"/> that describes the error.
    /// </param>
    /// <param name="castedPrepare">
    ///   On return, the cast <see cref="Action{T}"/> instance from the <paramref name="prepare"/>-callback, if any, or
    ///   <see langword="null"/>.
    /// </param>
    /// <param name="castedCanRecycle">
    ///   On return, the cast <see cref="Func{T,TResult}"/> instance from the <paramref name="canRecycle"/>-callback, if
    ///   any, or <see langword="null"/>.
    /// </param>
    /// <param name="castedCleanup">
    ///   On return, the cast <see cref="Action{T}"/> instance from the <paramref name="cleanup"/>-callback, if any, or
    ///   <see langword="null"/>.
    /// </param>
    /// <returns>
    ///   <see langword="true"/> if the <c>delegate-callbacks</c> are successfully cast to the
    ///   <typeparamref name="TInstance"/>-type, otherwise <see langword="false"/>.
    /// </returns>
    private static bool TryCastCallbacks<TInstance>(Delegate? prepare, Delegate? canRecycle, Delegate? cleanup,
        [MaybeNullWhen(true)] out Exception? ex,
        out Action<TInstance>? castedPrepare, out Func<TInstance, bool>? castedCanRecycle,
        out Action<TInstance>? castedCleanup)
    {
        // The outputs must be assigned on every path. Resetting them up front means an early false
        // return leaves nulls, not a half-cast set, and a null input stays null after the cast.
        castedPrepare = null;
        castedCanRecycle = null;
        castedCleanup = null;
        
        // A null callback is allowed and passes through as null. Only a non-null delegate of the
        // wrong signature fails, because 'as' yields null for it. For example, an Action<string>
        // given for a pool of a different element type gives CoreTypeNotSupportedException here.
        if ((prepare != null) && ((castedPrepare = prepare as Action<TInstance>) == null))
        {
            ex = new CoreTypeNotSupportedException(prepare.GetType(), typeof(Action<TInstance>));
            return false;
        }
        
        // Same rule for the recycle check, which must be exactly Func<TInstance, bool>. The checks
        // run in order prepare, canRecycle, cleanup, so the exception reports only the first
        // mismatch found.
        if ((canRecycle != null) && ((castedCanRecycle = canRecycle as Func<TInstance, bool>) == null))
        {
            ex = new CoreTypeNotSupportedException(canRecycle.GetType(), typeof(Func<TInstance, bool>));
            return false;
        }
        
        // This is the last check, so reaching the success branch means every non-null callback has
        // been cast. Callers rely on ex being null only when true is returned.
        if ((cleanup != null) && ((castedCleanup = cleanup as Action<TInstance>) == null))
        {
            ex = new CoreTypeNotSupportedException(cleanup.GetType(), typeof(Action<TInstance>));
            return false;
        }
        
        ex = null;
        return true;
    }

    /// <summary>Gets a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The factory instance.</returns>
    private static InstancePoolFactoryNewInstance GetFactoryNewInstance(Type typeOfInstance)
        => FactoryNewInstanceByTypeOfInstance.GetOrAdd(typeOfInstance, CreateFactoryNewInstance);

    /// <summary>Creates a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The <type cref="InstancePoolFactoryNewInstance{TInstance}"/> instance.</returns>
    private static InstancePoolFactoryNewInstance CreateFactoryNewInstance(
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type typeOfInstance)
        => (InstancePoolFactoryNewInstance)typeof(InstancePoolFactoryNewInstance<>)
                .MakeGenericType(typeOfInstance).CreateInstance()!;

    /// <summary>Gets a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The factory instance.</returns>
    private static InstancePoolFactoryUseCallback GetFactoryUseCallback(
        Type typeOfInstance)
        => FactoryUseCallbackByTypeOfInstance.GetOrAdd(typeOfInstance, CreateFactoryUseCallback);

    /// <summary>Creates a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The <type cref="InstancePoolFactoryUseCallback{TInstance}"/> instance.</returns>
    private static InstancePoolFactoryUseCallback CreateFactoryUseCallback(
        Type typeOfInstance)
        => (InstancePoolFactoryUseCallback)typeof(InstancePoolFactoryUseCallback<>)
                .MakeGenericType(typeOfInstance).CreateInstance()!;

    /// <summary>Gets a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The factory instance.</returns>
    private static InstancePoolFactoryUseFactory GetFactoryUseFactory(Type typeOfInstance)
        => FactoryUseFactoryByTypeOfInstance.GetOrAdd(typeOfInstance, CreateFactoryUseFactory);

    /// <summary>Creates a <typeparamref name="TInstance"/>-specific factory instance.</summary>
    /// <param name="typeOfInstance">The instance-pool's instance-type.</param>
    /// <returns>The <type cref="InstancePoolFactoryUseFactory{TInstance}"/> instance.</returns>
    private static InstancePoolFactoryUseFactory CreateFactoryUseFactory(Type typeOfInstance)
        => (InstancePoolFactoryUseFactory)typeof(InstancePoolFactoryUseFactory<>)
                .MakeGenericType(typeOfInstance).CreateInstance()!;
    
    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolNewInstance{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase{TInstance}"/> instance.</returns>
    private static ICoreInstancePoolBase<TInstance> CreateInstancePool<TInstance>(int maxCapacity,
        Action<TInstance>? prepare, Func<TInstance, bool>? canRecycle, Action<TInstance>? cleanup,
        bool isThreadSafe, bool tryDispose)
        where TInstance : new()
        => isThreadSafe
            ? new CoreConcurrentInstancePoolNewInstance<TInstance>(maxCapacity, prepare, canRecycle, cleanup,
                    tryDispose)
            : new CoreInstancePoolNewInstance<TInstance>(maxCapacity, prepare, canRecycle, cleanup, tryDispose);

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseCallback{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="createInstanceCallback"/> is <see langword="null"/>.
    /// </exception>
    private static ICoreInstancePoolBase<TInstance> CreateInstancePool<TInstance>(
        Func<TInstance> createInstanceCallback, int maxCapacity, Action<TInstance>? prepare,
        Func<TInstance, bool>? canRecycle, Action<TInstance>? cleanup, bool isThreadSafe,
        bool tryDispose)
        => isThreadSafe
            ? new CoreConcurrentInstancePoolUseCallback<TInstance>(createInstanceCallback, maxCapacity, prepare,
                canRecycle, cleanup, tryDispose)
            : new CoreInstancePoolUseCallback<TInstance>(createInstanceCallback, maxCapacity, prepare, canRecycle,
                cleanup, tryDispose);

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseFactory{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="factory"/> is <see langword="null"/>.</exception>
    private static ICoreInstancePoolBase<TInstance> CreateInstancePool<TInstance>(
        ICoreInstanceFactory<TInstance> factory, int maxCapacity, Action<TInstance>? prepare,
        Func<TInstance, bool>? canRecycle, Action<TInstance>? cleanup, bool isThreadSafe,
        bool tryDispose)
        => isThreadSafe
            ? new CoreConcurrentInstancePoolUseFactory<TInstance>(factory, maxCapacity, prepare, canRecycle, cleanup,
                tryDispose)
            : new CoreInstancePoolUseFactory<TInstance>(factory, maxCapacity, prepare, canRecycle, cleanup,
                tryDispose);
    
    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    private static ICoreInstancePoolBase CreateInstancePool(Type typeOfInstance, int maxCapacity,
        Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose)
        => GetFactoryNewInstance(typeOfInstance)
                .CreateInstancePool(maxCapacity, prepare, canRecycle, cleanup, isThreadSafe, tryDispose);

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="createInstanceCallback"/> is <see langword="null"/>.
    /// </exception>
    private static ICoreInstancePoolBase CreateInstancePool(Type typeOfInstance, Delegate createInstanceCallback,
        int maxCapacity, Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose)
        => GetFactoryUseCallback(typeOfInstance)
                .CreateInstancePool(createInstanceCallback, maxCapacity, prepare, canRecycle, cleanup, isThreadSafe,
                    tryDispose);

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="maxCapacity">
    ///   Maximum capacity of the instance-pool.<br />
    ///   Excess of instances in a recyclable state are cleaned up.
    /// </param>
    /// <param name="prepare">The callback for preparing instances originating in the instance-pool.</param>
    /// <param name="canRecycle">The callback for recycling instances back to the instance-pool.</param>
    /// <param name="cleanup">The callback for cleaning up unused instances.</param>
    /// <param name="isThreadSafe">Indication if the instance-pool is thread-safe.</param>
    /// <param name="tryDispose">Indicates whether the pool will try to dispose it's managed instances.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="factory"/> is <see langword="null"/>.</exception>
    private static ICoreInstancePoolBase CreateInstancePool(Type typeOfInstance, ICoreInstanceFactory factory, int maxCapacity,
        Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose)
        => GetFactoryUseFactory(typeOfInstance)
                .CreateInstancePool(factory, maxCapacity, prepare, canRecycle, cleanup, isThreadSafe, tryDispose);

    #region CreateInstancePool<TInstance>

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolNewInstance{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">
    ///   Type of instance managed by the instance-pool.<br />
    ///   The class must have a parameterless constructor.
    /// </typeparam>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional. 
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePool{TInstance}"/> instance.</returns>
    public ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(
        NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true)
        where TInstance : new()
        => (ICoreInstancePool<TInstance>)CreateInstancePool(maxCapacity, prepare, canRecycle, cleanup, isThreadSafe,
            false);

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolNewInstance{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">
    ///   Type of instance managed by the instance-pool.<br />
    ///   The class must have a parameterless constructor.
    /// </typeparam>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolDisposable{TInstance}"/> instance.</returns>
    public ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<TInstance>(
        NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true)
        where TInstance : new()
        => (ICoreInstancePoolDisposable<TInstance>)CreateInstancePool(maxCapacity, prepare, canRecycle, cleanup,
            isThreadSafe, true);

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseCallback{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePool{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="createInstanceCallback"/> is <see langword="null"/>.
    /// </exception>
    public ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(Func<TInstance> createInstanceCallback,
        NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true) => createInstanceCallback != null
            ? (ICoreInstancePool<TInstance>)CreateInstancePool(createInstanceCallback, maxCapacity, prepare,
                canRecycle, cleanup, isThreadSafe, false)
            : throw new ArgumentNullException(nameof(createInstanceCallback));

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseCallback{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolDisposable{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="createInstanceCallback"/> is <see langword="null"/>.
    /// </exception>
    public ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<TInstance>(
        Func<TInstance> createInstanceCallback, NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true) => createInstanceCallback != null
            ? (ICoreInstancePoolDisposable<TInstance>)CreateInstancePool(createInstanceCallback, maxCapacity, prepare,
                canRecycle, cleanup, isThreadSafe, true)
            : throw new ArgumentNullException(nameof(createInstanceCallback));

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseFactory{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePool{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="factory"/> is <see langword="null"/>.</exception>
    public ICoreInstancePool<TInstance> CreateInstancePool<TInstance>(
        ICoreInstanceFactory<TInstance> factory, NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true) => factory != null
            ? (ICoreInstancePool<TInstance>)CreateInstancePool(factory, maxCapacity, prepare, canRecycle, cleanup,
                isThreadSafe, false)
            : throw new ArgumentNullException(nameof(factory));

    /// <summary>Creates a new instance of the <see cref="CoreInstancePoolUseFactory{TInstance}"/>-class.</summary>
    /// <typeparam name="TInstance">Type of instance managed by the instance-pool.</typeparam>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolDisposable{TInstance}"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="factory"/> is <see langword="null"/>.</exception>
    public ICoreInstancePoolDisposable<TInstance> CreateInstancePoolDisposable<TInstance>(
        ICoreInstanceFactory<TInstance> factory, NCObject? _ = null,
        int maxCapacity = 0, Action<TInstance>? prepare = null, Func<TInstance, bool>? canRecycle = null,
        Action<TInstance>? cleanup = null, bool isThreadSafe = true) => factory != null
            ? (ICoreInstancePoolDisposable<TInstance>)CreateInstancePool(factory, maxCapacity, prepare, canRecycle,
                cleanup, isThreadSafe, true)
            : throw new ArgumentNullException(nameof(factory));

    #endregion CreateInstancePool<TInstance>

    #region CreateInstancePool(Type, ..).

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">
    ///   Type of instance managed by the instance-pool.<br />
    ///   The class must have a parameterless constructor.
    /// </param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfInstance"/> is <see langword="null"/>.</exception>
    public ICoreInstancePool CreateInstancePool(Type typeOfInstance, NCObject? _ = null,
        int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null, Delegate? cleanup = null,
        bool isThreadSafe = true) => typeOfInstance != null
            ? (ICoreInstancePool)CreateInstancePool(typeOfInstance, maxCapacity, prepare, canRecycle, cleanup,
                isThreadSafe, false)
            : throw new ArgumentNullException(nameof(typeOfInstance));

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">
    ///   Type of instance managed by the instance-pool.<br />
    ///   The class must have a parameterless constructor.
    /// </param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfInstance"/> is <see langword="null"/>.</exception>
    public ICoreInstancePoolDisposable CreateInstancePoolDisposable(Type typeOfInstance, NCObject? _ = null,
        int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null, Delegate? cleanup = null,
        bool isThreadSafe = true) => typeOfInstance != null
            ? (ICoreInstancePoolDisposable)CreateInstancePool(typeOfInstance, maxCapacity, prepare, canRecycle,
                cleanup, isThreadSafe, true)
            : throw new ArgumentNullException(nameof(typeOfInstance));

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="typeOfInstance"/> and/or <paramref name="createInstanceCallback"/> is
    ///   <see langword="null"/>.
    /// </exception>
    public ICoreInstancePool CreateInstancePool(Type typeOfInstance, Delegate createInstanceCallback,
        NCObject? _ = null, int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null,
        Delegate? cleanup = null, bool isThreadSafe = true)
        => typeOfInstance != null
            ? createInstanceCallback != null
                ? (ICoreInstancePool)CreateInstancePool(typeOfInstance, createInstanceCallback, maxCapacity, prepare,
                    canRecycle, cleanup, isThreadSafe, false)
                : throw new ArgumentNullException(nameof(createInstanceCallback))
            : throw new ArgumentNullException(nameof(typeOfInstance));

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="createInstanceCallback">The callback for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="typeOfInstance"/> and/or <paramref name="createInstanceCallback"/> is
    ///   <see langword="null"/>.
    /// </exception>
    public ICoreInstancePoolDisposable CreateInstancePoolDisposable(Type typeOfInstance, Delegate createInstanceCallback,
        NCObject? _ = null, int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null,
        Delegate? cleanup = null, bool isThreadSafe = true)
        => typeOfInstance != null
            ? createInstanceCallback != null
                ? (ICoreInstancePoolDisposable)CreateInstancePool(typeOfInstance, createInstanceCallback, maxCapacity,
                    prepare, canRecycle, cleanup, isThreadSafe, true)
                : throw new ArgumentNullException(nameof(createInstanceCallback))
            : throw new ArgumentNullException(nameof(typeOfInstance));

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="typeOfInstance"/> and/or <paramref name="factory"/> is <see langword="null"/>.
    /// </exception>
    public ICoreInstancePool CreateInstancePool(Type typeOfInstance, ICoreInstanceFactory factory,
        NCObject? _ = null, int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null,
        Delegate? cleanup = null, bool isThreadSafe = true)
        => typeOfInstance != null
            ? factory != null
                ? (ICoreInstancePool)CreateInstancePool(typeOfInstance, factory, maxCapacity, prepare, canRecycle,
                    cleanup, isThreadSafe, false)
                : throw new ArgumentNullException(nameof(factory))
            : throw new ArgumentNullException(nameof(typeOfInstance));

    /// <summary>Creates a new dynamically-typed pool instance.</summary>
    /// <param name="typeOfInstance">Type of instance managed by the instance-pool.</param>
    /// <param name="factory">The factory for creating instances of type <typeparamref name="TInstance"/>.</param>
    /// <param name="_">Not used.<br />Can be <see langword="null"/>.</param>
    /// <param name="maxCapacity">
    ///   Optional.
    ///   Maximum capacity of the instance-pool. Excess of instances in a recyclable state are cleaned up.<br />
    ///   Default: <c>0</c> (unlimited).
    /// </param>
    /// <param name="prepare">
    ///   Optional.
    ///   The callback for preparing instances originating in the instance-pool.<br />
    ///   Default: <see langword="null"/> (no preparation of instances).
    /// </param>
    /// <param name="canRecycle">
    ///   Optional.
    ///   The callback for recycling instances back to the instance-pool.<br />
    ///   Default: <see langword="null"/> (always recycle instances).
    /// </param>
    /// <param name="cleanup">
    ///   Optional.
    ///   The callback for cleaning up unused instances.<br />
    ///   Default: <see langword="null"/> (no cleanup of instances).
    /// </param>
    /// <param name="isThreadSafe">Optional. Indication if the instance-pool is thread-safe.</param>
    /// <returns>The <see cref="ICoreInstancePoolBase"/> instance.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="typeOfInstance"/> and/or <paramref name="factory"/> is <see langword="null"/>.
    /// </exception>
    public ICoreInstancePoolDisposable CreateInstancePoolDisposable(Type typeOfInstance, ICoreInstanceFactory factory,
        NCObject? _ = null, int maxCapacity = 0, Delegate? prepare = null, Delegate? canRecycle = null,
        Delegate? cleanup = null, bool isThreadSafe = true)
        => typeOfInstance != null
            ? factory != null
                ? (ICoreInstancePoolDisposable)CreateInstancePool(typeOfInstance, factory, maxCapacity, prepare,
                    canRecycle, cleanup, isThreadSafe, true)
                : throw new ArgumentNullException(nameof(factory))
            : throw new ArgumentNullException(nameof(typeOfInstance));

    #endregion CreateInstancePool(Type, ..)
    
    /// <summary>
    /// Non-generic base that lets code holding only a runtime Type call the generic
    /// CreateInstancePool overloads. Each closed subclass re-types the untyped Delegate arguments
    /// to TInstance.
    /// </summary>
    private abstract class InstancePoolFactoryNewInstance
    {
        internal abstract ICoreInstancePoolBase CreateInstancePool(int maxCapacity, Delegate? prepare,
            Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe,
            bool tryDispose);
    }

    /// <summary>
    /// The class and new() constraints are enforced when MakeGenericType closes this type. A type
    /// argument that is a struct or has no public parameterless constructor therefore fails inside
    /// GetOrAdd with ArgumentException, before any pool exists. The DynamicallyAccessedMembers
    /// annotation tells the trimmer to keep TInstance's members.
    /// </summary>
    private sealed class InstancePoolFactoryNewInstance<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        TInstance> : InstancePoolFactoryNewInstance
        where TInstance : class, new()
    {
        /// <summary>
        /// Either returns a pool or throws the cast error. The ex value is non-null whenever
        /// TryCastCallbacks returns false, so the throw never sees null.
        /// </summary>
        internal override ICoreInstancePoolBase CreateInstancePool(
            int maxCapacity, Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe,
            bool tryDispose)
            => TryCastCallbacks<TInstance>(prepare, canRecycle, cleanup, out var ex, out var prepareCast,
                out var canRecycleCast, out var cleanupCast)
                ? CoreInstancePoolFactory.CreateInstancePool(maxCapacity, prepareCast, canRecycleCast, cleanupCast,
                    isThreadSafe, tryDispose)
                : throw ex;
    }

    /// <summary>
    /// Non-generic entry for the callback-built pools. It receives the creation callback as a plain
    /// Delegate, so its signature can only be checked once the closed subclass knows TInstance.
    /// </summary>
    private abstract class InstancePoolFactoryUseCallback
    {
        internal abstract ICoreInstancePoolBase CreateInstancePool(
            Delegate createInstanceCallback, int maxCapacity, Delegate? prepare,
            Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose);
    }

    /// <summary>
    /// Unlike the other two adapters, this one has no class constraint, so a value type can be
    /// closed here and passed on to the generic callback overload.
    /// </summary>
    private sealed class InstancePoolFactoryUseCallback<TInstance> : InstancePoolFactoryUseCallback
    {
        /// <summary>
        /// The creation callback is checked before the optional callbacks, so a wrong Func type is
        /// reported even if prepare, canRecycle or cleanup are also wrong. The public entry already
        /// rejects null, so GetType on the callback here does not meet a null.
        /// </summary>
        internal override ICoreInstancePoolBase CreateInstancePool(
            Delegate createInstanceCallback, int maxCapacity, Delegate? prepare,
            Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose)
            => createInstanceCallback is not Func<TInstance> createInstanceCallbackT
                ? throw new CoreTypeNotSupportedException(createInstanceCallback.GetType(),
                    typeof(Func<TInstance>))
                : TryCastCallbacks<TInstance>(prepare, canRecycle, cleanup, out var ex, out var prepareCast,
                    out var canRecycleCast, out var cleanupCast)
                    ? CoreInstancePoolFactory.CreateInstancePool(createInstanceCallbackT, maxCapacity, prepareCast,
                        canRecycleCast, cleanupCast, isThreadSafe, tryDispose)
                    : throw ex;
    }

    /// <summary>
    /// Non-generic entry for factory-built pools. It takes the non-generic ICoreInstanceFactory and
    /// narrows it to the typed factory in the closed subclass.
    /// </summary>
    private abstract class InstancePoolFactoryUseFactory
    {
        internal abstract ICoreInstancePoolBase CreateInstancePool(ICoreInstanceFactory factory,
            int maxCapacity, Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe,
            bool tryDispose);
    }

    /// <summary>
    /// The class constraint makes MakeGenericType reject value types for factory-built pools with
    /// ArgumentException, even though the generic public overload for factories has no such
    /// constraint.
    /// </summary>
    private sealed class InstancePoolFactoryUseFactory<TInstance> : InstancePoolFactoryUseFactory
        where TInstance : class
    {
        /// <summary>
        /// The factory must implement ICoreInstanceFactory for exactly this TInstance. A factory
        /// typed for some other instance type fails with CoreTypeNotSupportedException before the
        /// callbacks are checked.
        /// </summary>
        internal override ICoreInstancePoolBase CreateInstancePool(ICoreInstanceFactory factory, int maxCapacity,
            Delegate? prepare, Delegate? canRecycle, Delegate? cleanup, bool isThreadSafe, bool tryDispose)
            => factory is not ICoreInstanceFactory<TInstance> factoryT
                ? throw new CoreTypeNotSupportedException(factory.GetType(), typeof(ICoreInstanceFactory<TInstance>))
                : TryCastCallbacks<TInstance>(prepare, canRecycle, cleanup, out var ex, out var prepareCast,
                    out var canRecycleCast, out var cleanupCast)
                    ? CoreInstancePoolFactory.CreateInstancePool(factoryT, maxCapacity, prepareCast, canRecycleCast,
                        cleanupCast, isThreadSafe, tryDispose)
                    : throw ex;
    }
}
