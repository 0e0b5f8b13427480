/*
 * Wraps an ICoreSerializerProvider so that each pair of model type and content type maps to one
 * cached HTTP content serializer, which is built the first time that pair is looked up. A lookup
 * first checks the cache under a read lock. On a miss it takes the write lock and checks again. It
 * then asks the underlying provider for a core serializer, fills a missing encoding from that
 * serializer, and builds a typed CoreHttpContentSerializer<TModel> through a per-type constructor
 * object cached in a static dictionary. The token factory and both pools are held only to pass
 * into each serializer built.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace quatelor.Framework.Components;

/// <summary>
/// Implementation of <see cref="ICoreHttpContentSerializerProvider" />.
/// </summary>
public sealed class CoreHttpContentSerializerProvider : ICoreHttpContentSerializerProvider
{
    #region Public Constructors

    /// <summary>
    /// Creates a new instance of <see cref="CoreHttpContentSerializerProvider" />.
    /// </summary>
    /// <param name="serializerProvider">Serializer provider</param>
    /// <param name="tokenFactory">Token factory</param>
    /// <param name="helperStreamInstancePool">Helper stream instance pool</param>
    /// <param name="streamSegmentInstancePool">Stream segment instance pool</param>
    /// <exception cref="ArgumentNullException"><paramref name="serializerProvider" /> and/or <paramref name="tokenFactory" /> and/or <paramref name="helperStreamInstancePool" /> and/or <paramref name="streamSegmentInstancePool" /> are <see langword="null" />.</exception>
    public CoreHttpContentSerializerProvider(ICoreSerializerProvider serializerProvider, ICoreOwnerTokenFactory tokenFactory, ICoreHelperStreamInstancePool helperStreamInstancePool, ICoreStreamSegmentInstancePool streamSegmentInstancePool)
    {
        // Each dependency is checked before any field is set, and the first null found is the
        // parameter named in the exception.
        if (serializerProvider == null)
            throw new ArgumentNullException(nameof(serializerProvider));

        if (tokenFactory == null)
            throw new ArgumentNullException(nameof(tokenFactory));

        if (helperStreamInstancePool == null)
            throw new ArgumentNullException(nameof(helperStreamInstancePool));

        if (streamSegmentInstancePool == null)
            throw new ArgumentNullException(nameof(streamSegmentInstancePool));

        _serializerProvider = serializerProvider;
        _tokenFactory = tokenFactory;
        _helperStreamInstancePool = helperStreamInstancePool;
        _streamSegmentInstancePool = streamSegmentInstancePool;
        // NoRecursion means a thread holding the read lock cannot enter the write lock, which is
        // why TryGetSerializer releases its read lock before it asks for the write lock.
        _serializerLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        // Starts empty and is filled only by TryGetSerializer, one entry per requested key.
        _serializerByKey = [];
    }

    /// <summary>
    /// The finalizer releases the lock's resources and swallows any exception, since an exception
    /// escaping a finalizer would end the process.
    /// </summary>
    ~CoreHttpContentSerializerProvider()
    {
        try
        {
            _serializerLock.Dispose();
        }
        catch
        {
        }
    }

    #endregion Public Constructors

    #region Implicit ICoreHttpContentSerializerProvider Members

    /// <inheritdoc />
    public bool HasSerializer(Type typeOfModel, CoreContentType contentType)
        => _serializerProvider.HasSerializer(typeOfModel, contentType);

    /// <inheritdoc />
    public bool HasSerializer<TModel>(CoreContentType contentType) where TModel : class
        => _serializerProvider.HasSerializer<TModel>(contentType);

    /// <inheritdoc />
    public ICoreHttpContentSerializer GetSerializer(Type typeOfModel, CoreContentType contentType)
    {
        // A null typeOfModel surfaces as ArgumentNullException from TryGetSerializer, while a pair
        // with no serializer surfaces as CoreKeyNotFoundException carrying the tuple key.
        if (!this.TryGetSerializer(typeOfModel, contentType, out ICoreHttpContentSerializer? serializer))
            throw new CoreKeyNotFoundException((typeOfModel, contentType));

        return serializer;
    }

    /// <inheritdoc />
    public ICoreHttpContentSerializer<TModel> GetSerializer<TModel>(CoreContentType contentType) where TModel : class
        => (ICoreHttpContentSerializer<TModel>)this.GetSerializer(typeof(TModel), contentType);

    /// <inheritdoc />
    public bool TryGetSerializer(Type typeOfModel, CoreContentType contentType, [MaybeNullWhen(false)] out ICoreHttpContentSerializer serializer)
    {
        // Checked before any lock is taken, so a null argument never touches the lock.
        if (typeOfModel == null)
            throw new ArgumentNullException(nameof(typeOfModel));

        // The fast path lets many threads read cached serializers at the same time, and only
        // misses pay for the exclusive lock.
        _serializerLock.EnterReadLock();

        try
        {
            if (_serializerByKey.TryGetValue((typeOfModel, contentType), out CoreHttpContentSerializer? serializerValue))
            {
                serializer = serializerValue;

                return true;
            }
        }
        finally
        {
            // The read lock must be released here, because entering the write lock while still
            // holding it would throw under NoRecursion.
            _serializerLock.ExitReadLock();
        }

        _serializerLock.EnterWriteLock();

        try
        {
            // Another thread may have filled this key between the two locks, so the check is
            // repeated before anything is built.
            if (!_serializerByKey.TryGetValue((typeOfModel, contentType), out CoreHttpContentSerializer? serializerValue))
            {
                // A miss in the underlying provider is not cached, so every later lookup of that
                // pair queries the provider again under the write lock.
                if (!_serializerProvider.TryGetSerializer(typeOfModel, contentType, out ICoreSerializer? coreSerializer))
                {
                    serializer = null;

                    return false;
                }

                // Fills a missing encoding from the core serializer. For example, content type
                // "application/json" with a null Encoding, and a serializer whose Encoding.WebName
                // is "utf-8", becomes "application/json" with "utf-8". An empty content type stays
                // empty, and an encoding that was already given is kept.
                CoreContentType valueContentType = contentType.IsEmpty ? CoreContentType.Empty : new(contentType.ContentType, contentType.Encoding ?? coreSerializer.Encoding.WebName);

                // When normalization changed the key, an instance already cached under the
                // normalized key is reused, so a request with no encoding shares the serializer of
                // the matching explicit request. Otherwise a new serializer is built, and it
                // always receives the normalized content type.
                if ((contentType == valueContentType) || (!_serializerByKey.TryGetValue((typeOfModel, valueContentType), out serializerValue)))
                    serializerValue = SerializerConstructor.GetSerializerConstructor(typeOfModel).CreateSerializer(this, coreSerializer, valueContentType);

                // Stored only under the key that was requested, not under the normalized one.
                _serializerByKey[(typeOfModel, contentType)] = serializerValue;
            }

            serializer = serializerValue;

            return true;
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <inheritdoc />
    public bool TryGetSerializer<TModel>(CoreContentType contentType, [MaybeNullWhen(false)] out ICoreHttpContentSerializer<TModel> serializer) where TModel : class
    {
        // The generic overload goes through the same cache, so it shares instances with
        // non-generic callers. The cast relies on the entry for typeof(TModel) having been built
        // by SerializerConstructor<TModel>.
        if (!this.TryGetSerializer(typeof(TModel), contentType, out ICoreHttpContentSerializer? serializerValue))
        {
            serializer = null;

            return false;
        }

        serializer = (ICoreHttpContentSerializer<TModel>)serializerValue;

        return true;
    }

    #endregion Implicit ICoreHttpContentSerializerProvider Members

    #region Private Fields

    private readonly ICoreSerializerProvider _serializerProvider;
    private readonly ICoreOwnerTokenFactory _tokenFactory;
    private readonly ICoreHelperStreamInstancePool _helperStreamInstancePool;
    private readonly ICoreStreamSegmentInstancePool _streamSegmentInstancePool;
    private readonly ReaderWriterLockSlim _serializerLock;
    /// <summary>
    /// Keyed by the requested pair, so two content types that normalize alike can still hold
    /// separate entries.
    /// </summary>
    private readonly Dictionary<(Type typeOfModel, CoreContentType contentType), CoreHttpContentSerializer> _serializerByKey;

    #endregion Private Fields

    #region Private Types

    /// <summary>
    /// Bridges from a runtime Type to generic code. One subclass instance is made per model type by
    /// reflection and then reused, so TryGetSerializer can build a typed serializer without
    /// reflection on each call.
    /// </summary>
    private abstract class SerializerConstructor
    {
        #region Private Static Fields

        /// <summary>
        /// Static and concurrent because it is shared by every provider instance, and each
        /// provider's write lock guards only its own cache.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, SerializerConstructor> SerializerConstructorByTypeOfModel = [];

        #endregion Private Static Fields

        #region Internal Methods

        internal abstract CoreHttpContentSerializer CreateSerializer(CoreHttpContentSerializerProvider owner, ICoreSerializer serializer, CoreContentType contentType);

        #endregion Internal Methods

        #region Internal Static Methods

        /// <summary>
        /// Under contention, GetOrAdd may run the factory more than once for the same type, but
        /// only one result is stored and returned.
        /// </summary>
        internal static SerializerConstructor GetSerializerConstructor(Type typeOfModel)
            => SerializerConstructorByTypeOfModel.GetOrAdd(typeOfModel, CreateSerializerConstructor);

        #endregion Internal Static Methods

        #region Private Static Methods

        /// <summary>
        /// MakeGenericType throws if typeOfModel cannot satisfy the class constraint on
        /// SerializerConstructor&lt;TModel&gt;.
        /// </summary>
        private static SerializerConstructor CreateSerializerConstructor(Type typeOfModel)
            => (SerializerConstructor)CoreActivatorExtensions.CreateInstance(typeof(SerializerConstructor<>).MakeGenericType(typeOfModel));

        #endregion Private Static Methods
    }

    private sealed class SerializerConstructor<TModel> : SerializerConstructor where TModel : class
    {
        #region Internal Methods

        /// <summary>
        /// The owner's dependencies are read at call time, so one statically cached constructor can
        /// serve every provider. The cast requires the core serializer to be typed for TModel.
        /// </summary>
        internal override CoreHttpContentSerializer CreateSerializer(CoreHttpContentSerializerProvider owner, ICoreSerializer serializer, CoreContentType contentType)
            => new CoreHttpContentSerializer<TModel>(owner._tokenFactory, owner._helperStreamInstancePool, owner._streamSegmentInstancePool, (ICoreSerializer<TModel>)serializer, contentType);

        #endregion Internal Methods
    }

    #endregion Private Types
}
