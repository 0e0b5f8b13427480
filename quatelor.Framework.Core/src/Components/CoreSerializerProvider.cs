using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;

using global::quatelor.Framework.Exceptions;
using global::quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Represents a provider that can create serializer instances.
/// </summary>
public sealed class CoreSerializerProvider : ICoreSerializerProvider
{
    /// <summary>
    /// Source of the formats. Its ContainerVersion is compared with _formatInstanceProviderVersion
    /// to tell whether the cached format data is stale.
    /// </summary>
    private readonly ICoreInstanceProvider<ICoreSerializerFormat> _formatInstanceProvider;
    /// <summary>
    /// Guards _formatByName, _formats, _formatNames and _formatInstanceProviderVersion. No
    /// recursion is allowed, so a thread holding its read lock must release it before calling
    /// Update, which takes the write lock.
    /// </summary>
    private readonly ReaderWriterLockSlim _formatLock;
    /// <summary>
    /// Container version that the cached format data was built from. Every reader compares it with
    /// the provider's current version and rebuilds through Update when they differ.
    /// </summary>
    private int _formatInstanceProviderVersion;
    private readonly IDictionary<string, ICoreSerializerFormat> _formatByName;
    /// <summary>
    /// Null until the first Update. After that it is replaced as a whole, never changed in place,
    /// so a list already handed to a caller stays unchanged.
    /// </summary>
    private IReadOnlyList<ICoreSerializerFormat>? _formats;
    private IReadOnlyList<string>? _formatNames;

    /// <summary>
    /// Guards the two serializer dictionaries. Every method that also takes _mappingLock takes this
    /// one first, which keeps the lock order the same everywhere.
    /// </summary>
    private readonly ReaderWriterLockSlim _serializerLock;
    private readonly Dictionary<SerializerFormatKey, ICoreSerializer> _serializerByFormat;
    private readonly Dictionary<SerializerFormatNameKey, ICoreSerializer> _serializerByFormatName;
    /// <summary>
    /// Cache of content-type lookups, null results included. It is cleared whenever a mapping, a
    /// serializer or the format set changes, so it never outlives the data it was computed from.
    /// </summary>
    private readonly ConcurrentDictionary<(Type, CoreContentType), ICoreSerializer> _serializerByContentType;
    /// <summary>
    /// Cache of file-extension lookups with the same rules as _serializerByContentType, null
    /// results included.
    /// </summary>
    private readonly ConcurrentDictionary<(Type, CoreFileExtension), ICoreSerializer> _serializerByFileExtension;

    /// <summary>
    /// Guards both mapping dictionaries. It is always taken after _serializerLock and, in Update,
    /// before _formatLock.
    /// </summary>
    private readonly ReaderWriterLockSlim _mappingLock;
    /// <summary>
    /// The format instance is null when a content type was mapped by name. The lookup then goes
    /// through _serializerByFormatName instead of _serializerByFormat.
    /// </summary>
    private readonly Dictionary<CoreContentType, (string FormatName, ICoreSerializerFormat? Format)> _formatNameByMapContentType;
    /// <summary>
    /// As for content types, with an optional encoding that overrides the serializer's own encoding
    /// for this extension.
    /// </summary>
    private readonly Dictionary<CoreFileExtension, (string FormatName, ICoreSerializerFormat? Format, Encoding? Encoding)> _formatNameByMapFileExtension;

    /// <summary>
    /// Gets a read-only list of all available serializer formats.
    /// </summary>
    /// <inheritdoc cref="ObjectDisposedException" path="/exception[@cref='ObjectDisposedException']"/>
    public IReadOnlyList<ICoreSerializerFormat> Formats
    {
        // Checks the cache under a read lock. When it is stale, the read lock is released, Update
        // runs, and the check is repeated until a current list is seen.
        get
        {
            IReadOnlyList<ICoreSerializerFormat> result;

            while (true)
            {
                _formatLock.EnterReadLock();

                try
                {
                    // Both conditions are needed. _formats is null before the first Update, even
                    // if the version happens to match.
                    if (_formatInstanceProviderVersion == _formatInstanceProvider.ContainerVersion && _formats is not null)
                    {
                        result = _formats;
                        break;
                    }
                }
                finally
                {
                    _formatLock.ExitReadLock();
                }

                // The read lock is already released by the finally block here. Taking the write
                // lock inside Update while still holding the read lock would throw under
                // NoRecursion.
                Update();
            }

            return result;
        }
    }

    /// <summary>
    /// Gets a read-only list of all serializer format names.
    /// </summary>
    /// <inheritdoc cref="ObjectDisposedException" path="/exception[@cref='ObjectDisposedException']"/>
    public IReadOnlyList<string> FormatNames
    {
        // Same stale-check loop as Formats, reading the name list instead.
        get
        {
            IReadOnlyList<string> result;

            while (true)
            {
                _formatLock.EnterReadLock();

                try
                {
                    if (_formatInstanceProviderVersion == _formatInstanceProvider.ContainerVersion && _formatNames is not null)
                    {
                        result = _formatNames;
                        break;
                    }
                }
                finally
                {
                    _formatLock.ExitReadLock();
                }

                Update();
            }

            return result;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreSerializerProvider"/> class using the specified getter providing serializer format instances.
    /// </summary>
    /// <param name="formatInstanceProvider">The getter providing the serializer format instances.</param>
    /// <exception cref="ArgumentNullException"><paramref name="formatInstanceProvider"/> is null.</exception>
    public CoreSerializerProvider(ICoreInstanceProvider<ICoreSerializerFormat> formatInstanceProvider)
    {
        // The provider is dereferenced just below, so the null check has to come first.
        if (formatInstanceProvider is null)
            throw new ArgumentNullException(nameof(formatInstanceProvider));

        _formatInstanceProvider = formatInstanceProvider;

        _formatLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        // Starting one below the current version makes the very first read see a mismatch and
        // build the format cache. For example, a container at version 5 stores 4 here.
        _formatInstanceProviderVersion = formatInstanceProvider.ContainerVersion - 1;
        _formatByName = new Dictionary<string, ICoreSerializerFormat>();
        _formats = null;
        _formatNames = null;

        _serializerLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        // Keys match only by reference to the same format instance and the same model type. See
        // SerializerFormatComparer.
        _serializerByFormat = new Dictionary<SerializerFormatKey, ICoreSerializer>(SerializerFormatComparer.DefaultInstance);
        // Keys match by ordinal format name and model type. Two format instances with the same
        // name therefore share one entry here.
        _serializerByFormatName = new Dictionary<SerializerFormatNameKey, ICoreSerializer>(SerializerFormatNameComparer.DefaultInstance);
        _serializerByContentType = new ConcurrentDictionary<(Type, CoreContentType), ICoreSerializer>();
        _serializerByFileExtension = new ConcurrentDictionary<(Type, CoreFileExtension), ICoreSerializer>();

        _mappingLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        _formatNameByMapContentType = new Dictionary<CoreContentType, (string FormatName, ICoreSerializerFormat? Format)>();
        _formatNameByMapFileExtension = new Dictionary<CoreFileExtension, (string FormatName, ICoreSerializerFormat? Format, Encoding? Encoding)>();
    }

    /// <summary>
    /// Releases all resources used by the current instance of the <see cref="CoreSerializerProvider"/> class.
    /// </summary>
    ~CoreSerializerProvider()
    {
        // The locks are disposed from the finalizer. Any exception is swallowed so that
        // finalization never throws.
        try
        {
            _formatLock.Dispose();
            _serializerLock.Dispose();
            _mappingLock.Dispose();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Rebuilds the format cache from the provider. All three write locks are held, so no lookup
    /// can run against a half-built cache, and the derived content-type and file-extension caches
    /// can be cleared safely at the same time.
    /// </summary>
    private void Update()
    {
        // Lock order is serializer, then mapping, then format. Map and the lookup paths use the
        // same order, which avoids deadlock.
        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                _formatLock.EnterWriteLock();

                try
                {
                    int expectedVersion;
                    var version = _formatInstanceProvider.ContainerVersion;

                    // Another thread may have finished an Update between this caller releasing its
                    // read lock and getting the write lock. In that case there is nothing to
                    // rebuild.
                    if (_formatInstanceProviderVersion == version && _formats is not null)
                        return;

                    // The format set is read again whenever the container version changes while it
                    // is being enumerated. The loop ends only when a full pass starts and ends on
                    // the same version.
                    do
                    {
                        expectedVersion = version;
                        _formatByName.Clear();
                        // Cached lookups may point at serializers chosen for the old format set,
                        // so they are dropped together with it.
                        _serializerByContentType.Clear();
                        _serializerByFileExtension.Clear();

                        foreach (var item in _formatInstanceProvider.GetInstances())
                        {
                            // When two formats share a name, the first one enumerated wins and
                            // later ones are ignored silently.
                            _ = _formatByName.TryAdd(item.FormatName, item);
                        }

                        version = _formatInstanceProvider.ContainerVersion;
                    }
                    while (expectedVersion != version);

                    // Both lists are filled from one pass over the same dictionary, so Formats[i]
                    // and FormatNames[i] always describe the same format.
                    var count = _formatByName.Count;
                    var formats = new List<ICoreSerializerFormat>(count);
                    var names = new List<string>(count);

                    foreach (var item in _formatByName)
                    {
                        formats.Add(item.Value);
                        names.Add(item.Key);
                    }

                    _formats = formats.AsReadOnly();
                    _formatNames = names.AsReadOnly();
                    // The version is written last. A reader that sees it therefore also sees the
                    // new lists.
                    _formatInstanceProviderVersion = version;
                }
                finally
                {
                    _formatLock.ExitWriteLock();
                }
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Determines whether the specified serializer format name is valid.
    /// </summary>
    /// <param name="formatName">The serializer format name.</param>
    public bool IsValid(string formatName)
    {
        // A null name is reported as invalid rather than thrown, unlike GetFormat and
        // TryGetFormat.
        if (formatName is null)
            return false;

        bool result;

        while (true)
        {
            _formatLock.EnterReadLock();

            try
            {
                // Only the version is checked here, not _formats. Update sets _formatByName and
                // the version in the same pass, so a matching version means the dictionary is
                // current.
                if (_formatInstanceProviderVersion == _formatInstanceProvider.ContainerVersion)
                {
                    result = _formatByName.ContainsKey(formatName);
                    break;
                }
            }
            finally
            {
                _formatLock.ExitReadLock();
            }

            Update();
        }

        return result;
    }

    /// <summary>
    /// Gets the serializer format with the specified name.
    /// </summary>
    /// <param name="formatName">The serializer format name.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">Specified key was not found.</exception>
    public ICoreSerializerFormat GetFormat(string formatName)
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        ICoreSerializerFormat result;

        while (true)
        {
            _formatLock.EnterReadLock();

            try
            {
                // The indexer throws KeyNotFoundException for an unknown name. The catch below
                // rethrows it as CoreKeyNotFoundException, and the finally block still releases
                // the read lock.
                if (_formatInstanceProviderVersion == _formatInstanceProvider.ContainerVersion)
                {
                    result = _formatByName[formatName];
                    break;
                }
            }
            catch (KeyNotFoundException e)
            {
                throw new CoreKeyNotFoundException(formatName, e);
            }
            finally
            {
                _formatLock.ExitReadLock();
            }

            Update();
        }

        return result;
    }

    /// <summary>
    /// Tries to get the serializer format with the specified name.
    /// </summary>
    /// <param name="formatName">The serializer format name.</param>
    /// <param name="format">If this method returns <c>true</c>: <paramref name="format"/> is set to the serializer format.</param>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    public bool TryGetFormat(string formatName, [NotNullWhen(true)] out ICoreSerializerFormat? format)
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        bool result;

        while (true)
        {
            _formatLock.EnterReadLock();

            try
            {
                // Same stale-check loop as IsValid. format is assigned only inside this branch,
                // and the loop leaves only through it, so format is always set when the method
                // returns.
                if (_formatInstanceProviderVersion == _formatInstanceProvider.ContainerVersion)
                {
                    result = _formatByName.TryGetValue(formatName, out format);
                    break;
                }
            }
            finally
            {
                _formatLock.ExitReadLock();
            }

            Update();
        }

        return result;
    }

    /// <summary>
    /// Maps the specified content type to a serializer format.
    /// </summary>
    /// <param name="contentType">The content type.</param>
    /// <param name="formatName">The serializer format name.</param>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="CoreArgumentOutOfRangeException"><paramref name="contentType"/> is empty.</exception>
    /// <exception cref="CoreUniqueKeyConstraintException">The specified content type has already been mapped.</exception>
    public void Map(CoreContentType contentType, string formatName)
    {
        // An empty content type can never be found by a lookup, so it is rejected before any lock
        // is taken.
        if (contentType.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(contentType), contentType);

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        // The serializer write lock is held so that no lookup is running a cache factory while the
        // cache is cleared. Otherwise a factory could store a result computed from the mapping
        // table as it was before this change.
        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // Dictionary.Add throws when the content type is already mapped. The cache below
                // is then left untouched.
                _formatNameByMapContentType.Add(contentType, (formatName, null));
                // A lookup for this content type may already be cached as null. It has to be
                // recomputed under the new mapping.
                _serializerByContentType.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Maps the specified content type to a serializer format.
    /// </summary>
    /// <inheritdoc cref="Map(CoreContentType, string)" path="/param[@name='contentType'] | exception"/>
    /// <param name="format">The serializer format.</param>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public void Map(CoreContentType contentType, ICoreSerializerFormat format)
    {
        if (contentType.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(contentType), contentType);

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // Stores the format instance as well as its name, so lookups through this mapping
                // match serializers registered for this exact instance.
                _formatNameByMapContentType.Add(contentType, (format.FormatName, format));
                _serializerByContentType.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Maps the specified file extension to a serializer format.
    /// </summary>
    /// <param name="fileExtension">The file extension.</param>
    /// <param name="formatName">The serializer format name.</param>
    /// <param name="encoding">The serializer encoding (optional) that prevails over the encoding defined by the serializer format.</param>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="CoreArgumentOutOfRangeException"><paramref name="fileExtension"/> is empty.</exception>
    /// <exception cref="CoreUniqueKeyConstraintException">The specified file extension has already been mapped.</exception>
    public void Map(CoreFileExtension fileExtension, string formatName, Encoding? encoding = default)
    {
        if (fileExtension.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(fileExtension), fileExtension);

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // The encoding is stored with the mapping and applied by
                // GetSerializerByFileExtension when it differs from the serializer's own encoding.
                _formatNameByMapFileExtension.Add(fileExtension, (formatName, null, encoding));
                _serializerByFileExtension.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Maps the specified file extension to a serializer format.
    /// </summary>
    /// <inheritdoc cref="Map(CoreFileExtension, string, Encoding?)" path="/param[@name='fileExtension'] | param[@name='encoding'] | exception"/>
    /// <param name="format">The serializer format.</param>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public void Map(CoreFileExtension fileExtension, ICoreSerializerFormat format, Encoding? encoding = default)
    {
        if (fileExtension.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(fileExtension), fileExtension);

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // Same as the name overload, but lookups match serializers registered for this
                // exact format instance.
                _formatNameByMapFileExtension.Add(fileExtension, (format.FormatName, format, encoding));
                _serializerByFileExtension.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Tries to map the specified content type to a serializer format.
    /// </summary>
    /// <remarks>
    /// If this method fails, use <see cref="Map(CoreContentType, string)"/> to overwrite the mapping or to get an exception that describes the error.
    /// </remarks>
    /// <inheritdoc cref="Map(CoreContentType, string)" path="/param[@name='contentType'] | param[@name='formatName']"/>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="CoreArgumentOutOfRangeException"><paramref name="contentType"/> is empty.</exception>
    public bool TryMap(CoreContentType contentType, string formatName)
    {
        if (contentType.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(contentType), contentType);

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        bool result;

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // On a duplicate, returns false without clearing the cache. The finally blocks
                // still release both locks.
                if (!(result = _formatNameByMapContentType.TryAdd(contentType, (formatName, null))))
                    return result;

                _serializerByContentType.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }

        return result;
    }

    /// <summary>
    /// Tries to map the specified content type to a serializer format.
    /// </summary>
    /// <inheritdoc cref="TryMap(CoreContentType, string)" path="/remarks"/>
    /// <inheritdoc cref="Map(CoreContentType, ICoreSerializerFormat)" path="/param[@name='contentType'] | param[@name='format'] | exception"/>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    public bool TryMap(CoreContentType contentType, ICoreSerializerFormat format)
    {
        if (contentType.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(contentType), contentType);

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        bool result;

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // On a duplicate, returns false with the existing mapping and cache kept as they
                // were.
                if (!(result = _formatNameByMapContentType.TryAdd(contentType, (format.FormatName, format))))
                    return result;

                _serializerByContentType.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }

        return result;
    }

    /// <summary>
    /// Tries to map the specified file extension to a serializer format.
    /// </summary>
    /// <inheritdoc cref="TryMap(CoreContentType, string)" path="/remarks"/>
    /// <inheritdoc cref="Map(CoreFileExtension, string, Encoding?)" path="/param[@name='fileExtension'] | param[@name='formatName'] | param[@name='encoding'] | exception"/>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    public bool TryMap(CoreFileExtension fileExtension, string formatName, Encoding? encoding = default)
    {
        if (fileExtension.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(fileExtension), fileExtension);

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        bool result;

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // On a duplicate, returns false. The existing mapping keeps its own encoding, and
                // the given encoding is discarded.
                if (!(result = _formatNameByMapFileExtension.TryAdd(fileExtension, (formatName, null, encoding))))
                    return result;

                _serializerByFileExtension.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }

        return result;
    }

    /// <summary>
    /// Tries to map the specified file extension to a serializer format.
    /// </summary>
    /// <inheritdoc cref="TryMap(CoreContentType, string)" path="/remarks"/>
    /// <inheritdoc cref="Map(CoreFileExtension, ICoreSerializerFormat, Encoding?)" path="/param[@name='fileExtension'] | param[@name='format'] | param[@name='encoding'] | exception"/>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    public bool TryMap(CoreFileExtension fileExtension, ICoreSerializerFormat format, Encoding? encoding = default)
    {
        if (fileExtension.IsEmpty)
            throw new CoreArgumentOutOfRangeException(nameof(fileExtension), fileExtension);

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        bool result;

        _serializerLock.EnterWriteLock();

        try
        {
            _mappingLock.EnterWriteLock();

            try
            {
                // On a duplicate, returns false without touching the file-extension cache.
                if (!(result = _formatNameByMapFileExtension.TryAdd(fileExtension, (format.FormatName, format, encoding))))
                    return result;

                _serializerByFileExtension.Clear();
            }
            finally
            {
                _mappingLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitWriteLock();
        }

        return result;
    }

    /// <summary>
    /// Adds the specified serializer.
    /// </summary>
    /// <param name="serializer">The serializer.</param>
    public void AddSerializer(ICoreSerializer serializer)
    {
        // The serializer's Format, FormatName and TypeOfModel are read before any lock is taken.
        // Keys are built from those values as they are at this moment.
        if (serializer is null)
            throw new ArgumentNullException(nameof(serializer));

        var format = serializer.Format;
        var formatName = format.FormatName;
        var typeOfModel = serializer.TypeOfModel;
        var formatKey = new SerializerFormatKey(typeOfModel, format);
        var formatNameKey = new SerializerFormatNameKey(typeOfModel, formatName);

        // Only one thread can hold the upgradeable read lock at a time. The duplicate check and
        // the later inserts therefore cannot interleave with another AddSerializer, while plain
        // readers still run until the write lock is taken.
        _serializerLock.EnterUpgradeableReadLock();

        try
        {
            // The serializer is rejected if either key is taken. For example, a second format
            // instance with an existing name collides on the name key even though its reference
            // key is new.
            if (_serializerByFormat.ContainsKey(formatKey) || _serializerByFormatName.ContainsKey(formatNameKey))
                throw new CoreUniqueKeyConstraintException(this);

            _serializerLock.EnterWriteLock();

            try
            {
                // The inserts happen in a fixed order, and each catch block below undoes the steps
                // before it. Both dictionaries always gain the serializer together or not at all.
                _serializerByFormat.Add(formatKey, serializer);

                try
                {
                    _serializerByFormatName.Add(formatNameKey, serializer);

                    try
                    {
                        // Cached lookups, including cached null results, may now resolve
                        // differently, so both caches are cleared.
                        _serializerByContentType.Clear();
                        _serializerByFileExtension.Clear();
                    }
                    catch
                    {
                        _serializerByFormatName.Remove(formatNameKey);
                        throw;
                    }
                }
                catch
                {
                    _serializerByFormat.Remove(formatKey);
                    throw;
                }
            }
            finally
            {
                _serializerLock.ExitWriteLock();
            }
        }
        finally
        {
            _serializerLock.ExitUpgradeableReadLock();
        }
    }

    /// <summary>
    /// Creates a serializer for a model class using the specified serializer format name and type of model.
    /// </summary>
    /// <inheritdoc cref="AddSerializer(ICoreSerializer)" path="/remarks"/>
    /// <param name="formatName">The serializer format name.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="configure"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">The serializer format name was not found.</exception>
    /// <exception cref="CoreUniqueKeyConstraintException">The type of model has already been mapped with the same format.</exception>
    /// <exception cref="CoreInvalidOperationException">Depends on the type of serializer and its format.</exception>
    public ICoreSerializer AddSerializer(string formatName, Func<ICoreSerializerOptions, ICoreSerializerOptions> configure)
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        if (configure is null)
            throw new ArgumentNullException(nameof(configure));

        // GetFormat throws CoreKeyNotFoundException for an unknown name before any serializer is
        // created.
        var serializer = GetFormat(formatName).CreateSerializer(configure);

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="AddSerializer(string, Func{ICoreSerializerOptions, ICoreSerializerOptions})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    public ICoreSerializer<TModel> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(string formatName, Func<ICoreSerializerOptions<TModel>, ICoreSerializerOptions<TModel>> configure) where TModel : class
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        if (configure is null)
            throw new ArgumentNullException(nameof(configure));

        var serializer = GetFormat(formatName).CreateSerializer(configure);

        AddSerializer(serializer);

        return serializer;
    }

    /// <summary>
    /// Creates a serializer for the specified type of model using the specified serializer format name and type of model.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <inheritdoc cref="AddSerializer(string, Func{ICoreSerializerOptions, ICoreSerializerOptions})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    /// <param name="createSerializerCallback">A callback to create a serializer for the specified type of model and serializer format. The <paramref name="createSerializerCallback"/> must manage the potential recursion or instance limitation of the serializer format.</param>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="createSerializerCallback"/> is null.</exception>
    public ICoreSerializer AddSerializer([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel, string formatName, Func<Type, ICoreSerializerFormat, ICoreSerializer> createSerializerCallback)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (createSerializerCallback is null)
            throw new ArgumentNullException(nameof(createSerializerCallback));

        // A null formatName is not checked here. GetFormat throws ArgumentNullException for it
        // before the callback runs.
        var serializer = createSerializerCallback.Invoke(typeOfModel, GetFormat(formatName));

        AddSerializer(serializer);

        return serializer;
    }

    /// <inheritdoc cref="AddSerializer(Type, string, Func{Type, ICoreSerializerFormat, ICoreSerializer})"/>
    public ICoreSerializer AddSerializer([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel, string formatName)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        // A null formatName is rejected by GetFormat. A null typeOfModel is rejected above, before
        // the format is looked up.
        var serializer = GetFormat(formatName).CreateSerializer(typeOfModel);

        AddSerializer(serializer);

        return serializer;
    }

    /// <inheritdoc cref="AddSerializer(Type, string, Func{Type, ICoreSerializerFormat, ICoreSerializer})"/>
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer AddSerializer([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel, string formatName, params object?[]? parameters)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        var serializer = GetFormat(formatName).CreateSerializer(typeOfModel, parameters);

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <param name="serializer">The serializer.</param>
    /// <inheritdoc cref="AddSerializer(ICoreSerializer)" path="/remarks | exception"/>
    public void AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(ICoreSerializer<TModel> serializer) where TModel : class
    {
        // The cast selects the non-generic overload. Without it, this call would resolve to this
        // method again.
        AddSerializer((ICoreSerializer) serializer);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="AddSerializer(string, Func{ICoreSerializerOptions, ICoreSerializerOptions})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    /// <param name="createSerializerCallback">A callback to create a serializer for the specified type of model and serializer format. The <paramref name="createSerializerCallback"/> must manage the potential recursion or instance limitation of the serializer format.</param>
    /// <exception cref="ArgumentNullException"><paramref name="createSerializerCallback"/> is null.</exception>
    public ICoreSerializer<TModel> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(string formatName, Func<ICoreSerializerFormat, ICoreSerializer<TModel>> createSerializerCallback) where TModel : class
    {
        if (createSerializerCallback is null)
            throw new ArgumentNullException(nameof(createSerializerCallback));

        // The callback receives the resolved format. Whatever it returns goes through the same
        // duplicate check as every other overload.
        var serializer = createSerializerCallback.Invoke(GetFormat(formatName));

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="AddSerializer{TModel}(string, Func{ICoreSerializerOptions{TModel}, ICoreSerializerOptions{TModel}})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    public ICoreSerializer<TModel> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(string formatName) where TModel : class
    {
        var serializer = GetFormat(formatName).CreateSerializer<TModel>();

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="AddSerializer{TModel}(string)" path="/param[@name='formatName'] | returns | remarks | exception"/>
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer<TModel> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(string formatName, params object?[]? parameters) where TModel : class
    {
        var serializer = GetFormat(formatName).CreateSerializer<TModel>(parameters);

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModelInterface">The type of model interface.</typeparam>
    /// <typeparam name="TModelClass">The type of model class that implements the <typeparamref name="TModelInterface"/> type.</typeparam>
    /// <inheritdoc cref="AddSerializer(string, Func{ICoreSerializerOptions, ICoreSerializerOptions})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    public ICoreSerializer<TModelInterface> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(string formatName, Func<ICoreSerializerOptions<TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>> configure) where TModelInterface : class where TModelClass : class, TModelInterface
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        if (configure is null)
            throw new ArgumentNullException(nameof(configure));

        var serializer = GetFormat(formatName).CreateSerializer<TModelInterface, TModelClass>(configure);

        AddSerializer(serializer);

        return serializer;
    }

    /// <typeparam name="TModelInterface">The type of model interface.</typeparam>
    /// <typeparam name="TModelClass">The type of model class that implements the <typeparamref name="TModelInterface"/> type.</typeparam>
    /// <inheritdoc cref="AddSerializer(string, Func{ICoreSerializerOptions, ICoreSerializerOptions})" path="/param[@name='formatName'] | returns | remarks | exception"/>
    public ICoreSerializer<TModelInterface> AddSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(string formatName) where TModelInterface : class where TModelClass : class, TModelInterface
    {
        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        var serializer = GetFormat(formatName).CreateSerializer<TModelInterface, TModelClass>();

        AddSerializer(serializer);

        return serializer;
    }

    /// <summary>
    /// Determines whether a serializer exists for the specified type of model and serializer format.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="format">The serializer format.</param>
    /// <returns><c>true</c> if a serializer exists; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public bool HasSerializer(Type typeOfModel, ICoreSerializerFormat format)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        // Matches only a serializer registered with this exact format instance. A different
        // instance with the same name does not match.
        var formatKey = new SerializerFormatKey(typeOfModel, format);

        _serializerLock.EnterReadLock();

        try
        {
            return _serializerByFormat.ContainsKey(formatKey);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Determines whether a serializer exists for the specified type of model and serializer format name.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="formatName">The serializer format name.</param>
    /// <returns><c>true</c> if a serializer exists; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    public bool HasSerializer(Type typeOfModel, string formatName)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        // Matches by ordinal format name, whatever format instance the serializer was registered
        // with.
        var formatNameKey = new SerializerFormatNameKey(typeOfModel, formatName);

        _serializerLock.EnterReadLock();

        try
        {
            return _serializerByFormatName.ContainsKey(formatNameKey);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Determines whether a serializer exists for the specified type of model and content type.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="contentType">The content type.</param>
    /// <returns><c>true</c> if a serializer exists; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    public bool HasSerializer(Type typeOfModel, CoreContentType contentType)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        // The read lock is held so that the cache factory sees stable serializer dictionaries. Map
        // and AddSerializer need the write lock before they can clear the cache.
        _serializerLock.EnterReadLock();

        try
        {
            // A first call for a given pair computes the result and caches it, even when the
            // result is null.
            return TryGetSerializerByContentType(typeOfModel, contentType, out _);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Determines whether a serializer exists for the specified type of model and file extension.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="fileExtension">The file extension.</param>
    /// <returns><c>true</c> if a serializer exists; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    public bool HasSerializer(Type typeOfModel, CoreFileExtension fileExtension)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        _serializerLock.EnterReadLock();

        try
        {
            return TryGetSerializerByFileExtension(typeOfModel, fileExtension, out _);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="HasSerializer(Type, ICoreSerializerFormat)" path="/param[@name='format'] | returns"/>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public bool HasSerializer<TModel>(ICoreSerializerFormat format) where TModel : class
    {
        return HasSerializer(typeof(TModel), format);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="HasSerializer(Type, string)" path="/param[@name='formatName'] | returns"/>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    public bool HasSerializer<TModel>(string formatName) where TModel : class
    {
        return HasSerializer(typeof(TModel), formatName);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="HasSerializer(Type, CoreContentType)" path="/param[@name='contentType'] | returns"/>
    public bool HasSerializer<TModel>(CoreContentType contentType) where TModel : class
    {
        return HasSerializer(typeof(TModel), contentType);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="HasSerializer(Type, CoreFileExtension)" path="/param[@name='fileExtension'] | returns"/>
    public bool HasSerializer<TModel>(CoreFileExtension fileExtension) where TModel : class
    {
        return HasSerializer(typeof(TModel), fileExtension);
    }

    /// <summary>
    /// Gets the serializer for the specified type of model and serializer format.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="format">The serializer format.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">Specified key was not found. Use an overload of <see cref="AddSerializer(Type, string)"/> to add a serializer.</exception>
    public ICoreSerializer GetSerializer(Type typeOfModel, ICoreSerializerFormat format)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        var formatKey = new SerializerFormatKey(typeOfModel, format);

        _serializerLock.EnterReadLock();

        try
        {
            // The indexer's KeyNotFoundException is rethrown as CoreKeyNotFoundException, carrying
            // the model type and format.
            return _serializerByFormat[formatKey];
        }
        catch (KeyNotFoundException e)
        {
            throw new CoreKeyNotFoundException((typeOfModel, format), e);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Gets the serializer for the specified type of model and serializer format name.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="formatName">The serializer format name.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">Specified key was not found. Use an overload of <see cref="AddSerializer(Type, string, Func{Type, ICoreSerializerFormat, ICoreSerializer})"/> to add a serializer.</exception>
    public ICoreSerializer GetSerializer(Type typeOfModel, string formatName)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        var formatNameKey = new SerializerFormatNameKey(typeOfModel, formatName);

        _serializerLock.EnterReadLock();

        try
        {
            return _serializerByFormatName[formatNameKey];
        }
        catch (KeyNotFoundException e)
        {
            throw new CoreKeyNotFoundException((typeOfModel, formatName), e);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Gets the serializer for the specified type of model and content type.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="contentType">The content type.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">Specified key was not found.</exception>
    public ICoreSerializer GetSerializer(Type typeOfModel, CoreContentType contentType)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        _serializerLock.EnterReadLock();

        try
        {
            // The exception is thrown after the lock is released, because the finally block runs
            // before the throw below.
            if (TryGetSerializerByContentType(typeOfModel, contentType, out var result))
                return result;
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }

        throw new CoreKeyNotFoundException((typeOfModel, contentType));
    }

    /// <summary>
    /// Gets the serializer for the specified type of model and file extension.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="fileExtension">The file extension.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="CoreKeyNotFoundException">Specified key was not found.</exception>
    public ICoreSerializer GetSerializer(Type typeOfModel, CoreFileExtension fileExtension)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        _serializerLock.EnterReadLock();

        try
        {
            if (TryGetSerializerByFileExtension(typeOfModel, fileExtension, out var result))
                return result;
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }

        throw new CoreKeyNotFoundException((typeOfModel, fileExtension));
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="GetSerializer(Type, ICoreSerializerFormat)" path="/param[@name='format'] | returns | exception"/>
    public ICoreSerializer<TModel> GetSerializer<TModel>(ICoreSerializerFormat format) where TModel : class
    {
        // The cast throws InvalidCastException if the stored serializer does not implement
        // ICoreSerializer<TModel>.
        return (ICoreSerializer<TModel>) GetSerializer(typeof(TModel), format);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="GetSerializer(Type, string)" path="/param[@name='formatName'] | returns | exception"/>
    public ICoreSerializer<TModel> GetSerializer<TModel>(string formatName) where TModel : class
    {
        return (ICoreSerializer<TModel>)GetSerializer(typeof(TModel), formatName);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="GetSerializer(Type, CoreContentType)" path="/param[@name='contentType'] | returns | exception"/>
    public ICoreSerializer<TModel> GetSerializer<TModel>(CoreContentType contentType) where TModel : class
    {
        return (ICoreSerializer<TModel>)GetSerializer(typeof(TModel), contentType);
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="GetSerializer(Type, CoreFileExtension)" path="/param[@name='fileExtension'] | returns | exception"/>
    public ICoreSerializer<TModel> GetSerializer<TModel>(CoreFileExtension fileExtension) where TModel : class
    {
        return (ICoreSerializer<TModel>)GetSerializer(typeof(TModel), fileExtension);
    }

    /// <summary>
    /// Tries to get the serializer for the specified type of model and serializer format.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="format">The serializer format.</param>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public bool TryGetSerializer(Type typeOfModel, ICoreSerializerFormat format, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (format is null)
            throw new ArgumentNullException(nameof(format));

        var formatKey = new SerializerFormatKey(typeOfModel, format);

        _serializerLock.EnterReadLock();

        try
        {
            return _serializerByFormat.TryGetValue(formatKey, out serializer);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Tries to get the serializer for the specified type of model and serializer format name.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="formatName">The serializer format name.</param>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    public bool TryGetSerializer(Type typeOfModel, string formatName, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        if (formatName is null)
            throw new ArgumentNullException(nameof(formatName));

        var formatNameKey = new SerializerFormatNameKey(typeOfModel, formatName);

        _serializerLock.EnterReadLock();

        try
        {
            return _serializerByFormatName.TryGetValue(formatNameKey, out serializer);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Tries to get the serializer for the specified type of model and content type.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="contentType">The content type.</param>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    public bool TryGetSerializer(Type typeOfModel, CoreContentType contentType, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        _serializerLock.EnterReadLock();

        try
        {
            return TryGetSerializerByContentType(typeOfModel, contentType, out serializer);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Tries to get the serializer for the specified type of model and file extension.
    /// </summary>
    /// <param name="typeOfModel">The type of model.</param>
    /// <param name="fileExtension">The file extension.</param>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    /// <returns><c>true</c> on success; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="typeOfModel"/> is null.</exception>
    public bool TryGetSerializer(Type typeOfModel, CoreFileExtension fileExtension, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        if (typeOfModel is null)
            throw new ArgumentNullException(nameof(typeOfModel));

        _serializerLock.EnterReadLock();

        try
        {
            return TryGetSerializerByFileExtension(typeOfModel, fileExtension, out serializer);
        }
        finally
        {
            _serializerLock.ExitReadLock();
        }
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="TryGetSerializer(Type, ICoreSerializerFormat, out ICoreSerializer)" path="/param[@name='format'] | param[@name='serializer'] | returns"/>
    /// <exception cref="ArgumentNullException"><paramref name="format"/> is null.</exception>
    public bool TryGetSerializer<TModel>(ICoreSerializerFormat format, [NotNullWhen(true)] out ICoreSerializer<TModel>? serializer) where TModel : class
    {
        if (!TryGetSerializer(typeof(TModel), format, out var result))
        {
            serializer = null;
            return false;
        }

        // The cast throws InvalidCastException when the stored serializer is not an
        // ICoreSerializer<TModel>.
        serializer = (ICoreSerializer<TModel>) result;
        return true;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="TryGetSerializer(Type, string, out ICoreSerializer)" path="/param[@name='formatName'] | param[@name='serializer'] | returns"/>
    /// <exception cref="ArgumentNullException"><paramref name="formatName"/> is null.</exception>
    public bool TryGetSerializer<TModel>(string formatName, [NotNullWhen(true)] out ICoreSerializer<TModel>? serializer) where TModel : class
    {
        if (!TryGetSerializer(typeof(TModel), formatName, out var result))
        {
            serializer = null;
            return false;
        }

        serializer = (ICoreSerializer<TModel>) result;
        return true;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="TryGetSerializer(Type, CoreContentType, out ICoreSerializer)" path="/param[@name='contentType'] | returns"/>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    public bool TryGetSerializer<TModel>(CoreContentType contentType, [NotNullWhen(true)] out ICoreSerializer<TModel>? serializer) where TModel : class
    {
        if (!TryGetSerializer(typeof(TModel), contentType, out var result))
        {
            serializer = null;
            return false;
        }

        serializer = (ICoreSerializer<TModel>) result;
        return true;
    }

    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <inheritdoc cref="TryGetSerializer(Type, CoreFileExtension, out ICoreSerializer)" path="/param[@name='fileExtension'] | returns"/>
    /// <param name="serializer">If this method returns <c>true</c>: <paramref name="serializer"/> is set to the serializer.</param>
    public bool TryGetSerializer<TModel>(CoreFileExtension fileExtension, [NotNullWhen(true)] out ICoreSerializer<TModel>? serializer) where TModel : class
    {
        if (!TryGetSerializer(typeof(TModel), fileExtension, out var result))
        {
            serializer = null;
            return false;
        }

        serializer = (ICoreSerializer<TModel>) result;
        return true;
    }

    /// <summary>
    /// Callers must hold the serializer read lock. The factory reads the plain dictionaries, which
    /// are only safe to read while writers are shut out.
    /// </summary>
    private bool TryGetSerializerByContentType(Type typeOfModel, CoreContentType contentType, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        // GetOrAdd may run the factory more than once under contention, but only one result is
        // stored. A null result is stored too, which caches the miss until the next clear.
        serializer = _serializerByContentType.GetOrAdd((typeOfModel, contentType), GetSerializerByContentType);
        return serializer is not null;
    }

    /// <summary>
    /// Resolves a content type to a serializer. An exact mapping is tried first, then the same type
    /// without an encoding. A requested encoding that differs from the serializer's own is then
    /// applied.
    /// </summary>
    private ICoreSerializer? GetSerializerByContentType((Type TypeOfModel, CoreContentType ContentType) key)
    {
        var (typeOfModel, contentType) = key;

        if (!TryGetFormatName(contentType, out var formatName, out var format))
            return null;

        ICoreSerializer result;

        // A mapping made with a format instance matches by reference. A mapping made by name
        // matches any serializer registered under that name.
        if (format is not null)
        {
            if (!_serializerByFormat.TryGetValue(new SerializerFormatKey(typeOfModel, format), out result!))
                return null;
        }
        else if (!_serializerByFormatName.TryGetValue(new SerializerFormatNameKey(typeOfModel, formatName), out result!))
        {
            return null;
        }

        // The comparison is an ordinal match against the encoding's WebName, so names that differ
        // only in case count as different and lead to UseEncoding.
        if (contentType.Encoding is not null && !StringComparer.Ordinal.Equals(result.Encoding.WebName, contentType.Encoding))
        {
            // Encoding.GetEncoding throws for a name it does not recognise. That exception reaches
            // the caller of GetOrAdd and nothing is cached.
            var encoding = Encoding.GetEncoding(contentType.Encoding);
            // The serializer with the new encoding is what gets cached for this pair. The
            // registered serializer is left unchanged.
            result = result.UseEncoding(encoding);
        }

        return result;
    }

    private bool TryGetSerializerByFileExtension(Type typeOfModel, CoreFileExtension fileExtension, [NotNullWhen(true)] out ICoreSerializer? serializer)
    {
        serializer = _serializerByFileExtension.GetOrAdd((typeOfModel, fileExtension), GetSerializerByFileExtension);
        return serializer is not null;
    }

    /// <summary>
    /// Same as GetSerializerByContentType, except the encoding comes from the mapping rather than
    /// from the lookup key.
    /// </summary>
    private ICoreSerializer? GetSerializerByFileExtension((Type TypeOfModel, CoreFileExtension FileExtension) key)
    {
        var (typeOfModel, fileExtension) = key;

        if (!TryGetFormatName(fileExtension, out var formatName, out var format, out var encoding))
            return null;

        ICoreSerializer result;

        if (format is not null)
        {
            if (!_serializerByFormat.TryGetValue(new SerializerFormatKey(typeOfModel, format), out result!))
                return null;
        }
        else if (!_serializerByFormatName.TryGetValue(new SerializerFormatNameKey(typeOfModel, formatName), out result!))
        {
            return null;
        }

        // Uses Encoding's own equality. The override is applied only when the mapping sets an
        // encoding that differs from the serializer's.
        if (encoding is not null && result.Encoding != encoding)
        {
            result = result.UseEncoding(encoding);
        }

        return result;
    }

    /// <summary>
    /// Callers already hold the serializer lock, so taking the mapping lock here follows the
    /// serializer-then-mapping order.
    /// </summary>
    private bool TryGetFormatName(CoreContentType contentType, [NotNullWhen(true)] out string? formatName, out ICoreSerializerFormat? format)
    {
        _mappingLock.EnterReadLock();

        try
        {
            if (_formatNameByMapContentType.TryGetValue(contentType, out var x))
            {
                formatName = x.FormatName;
                format = x.Format;
                return true;
            }

            // Falls back to the content type without its encoding. A mapping of the bare type then
            // serves every encoding variant, and the encoding is applied afterwards by the caller.
            if (contentType.Encoding is not null)
            {
                contentType = new CoreContentType(contentType.ContentType);

                if (_formatNameByMapContentType.TryGetValue(contentType, out x))
                {
                    formatName = x.FormatName;
                    format = x.Format;
                    return true;
                }
            }

            formatName = null;
            format = null;
            return false;
        }
        finally
        {
            _mappingLock.ExitReadLock();
        }
    }

    /// <summary>
    /// There is no fallback for extensions. Only an exact match counts.
    /// </summary>
    private bool TryGetFormatName(CoreFileExtension fileExtension, [NotNullWhen(true)] out string? formatName, out ICoreSerializerFormat? format, out Encoding? encoding)
    {
        _mappingLock.EnterReadLock();

        try
        {
            if (_formatNameByMapFileExtension.TryGetValue(fileExtension, out var x))
            {
                formatName = x.FormatName;
                format = x.Format;
                encoding = x.Encoding;
                return true;
            }

            formatName = null;
            format = null;
            encoding = null;
            return false;
        }
        finally
        {
            _mappingLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Equality needs the same format instance, while the hash uses the format name. Distinct
    /// instances that share a name fall into the same bucket but never compare equal.
    /// </summary>
    private sealed class SerializerFormatComparer : IEqualityComparer<SerializerFormatKey>
    {
        internal static SerializerFormatComparer DefaultInstance { get; } = new SerializerFormatComparer();

        private SerializerFormatComparer()
        {
        }

        public bool Equals(SerializerFormatKey x, SerializerFormatKey y)
        {
            return ReferenceEquals(x.Format, y.Format) && x.TypeOfModel == y.TypeOfModel;
        }

        public int GetHashCode(SerializerFormatKey obj)
        {
            // The name captured in the key is used, not the format's current FormatName, so the
            // hash of a stored key stays stable.
            return obj.TypeOfModel.GetHashCode() ^ obj.FormatName.GetHashCode(StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Captures FormatName at construction, which gives SerializerFormatComparer a fixed hash
    /// input.
    /// </summary>
    private readonly struct SerializerFormatKey
    {
        internal ICoreSerializerFormat Format { get; }

        internal string FormatName { get; }

        internal Type TypeOfModel { get; }

        internal SerializerFormatKey(Type typeOfModel, ICoreSerializerFormat format)
        {
            FormatName = (Format = format).FormatName;
            TypeOfModel = typeOfModel;
        }
    }

    private sealed class SerializerFormatNameComparer : IEqualityComparer<SerializerFormatNameKey>
    {
        internal static SerializerFormatNameComparer DefaultInstance { get; } = new SerializerFormatNameComparer();

        private SerializerFormatNameComparer()
        {
        }

        public bool Equals(SerializerFormatNameKey x, SerializerFormatNameKey y)
        {
            // String == is ordinal, which matches the ordinal hash below.
            return x.FormatName == y.FormatName && x.TypeOfModel == y.TypeOfModel;
        }

        public int GetHashCode(SerializerFormatNameKey obj)
        {
            return obj.TypeOfModel.GetHashCode() ^ obj.FormatName.GetHashCode(StringComparison.Ordinal);
        }
    }

    private readonly struct SerializerFormatNameKey
    {
        internal string FormatName { get; }

        internal Type TypeOfModel { get; }

        internal SerializerFormatNameKey(Type typeOfModel, string formatName)
        {
            FormatName = formatName;
            TypeOfModel = typeOfModel;
        }
    }
}
