/*
 * Keeps a name-to-processor map that follows the instance provider's ContainerVersion. Every read
 * takes the read lock and checks that the cached version still matches the provider's. On a
 * mismatch it releases the read lock, calls Update under the write lock to rebuild the map, the
 * name list and the default processor, and then loops to read again. The version is stored only
 * after a rebuild has finished, so readers never use a half-built map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Provider of type <see cref="ICoreHashProcessor"/>.
    /// </summary>
    public sealed class CoreHashProcessorProvider : ICoreHashProcessorProvider
    {
        #region Fields

        private readonly ICoreInstanceProvider<ICoreHashProcessor> _instanceProvider;
        /// <summary>
        /// NoRecursion means a thread holding the read lock cannot take the write lock. This is why
        /// each reader exits the read lock before it calls Update.
        /// </summary>
        private readonly ReaderWriterLockSlim _lockObject;
        /// <summary>
        /// The ContainerVersion that the cached data was last built from.
        /// </summary>
        private int _containerVersion;
        /// <summary>
        /// Ignores case, so "sha256" and "SHA256" find the same processor.
        /// </summary>
        private readonly IDictionary<string, ICoreHashProcessor> _hashProcessorByName;
        private IReadOnlyList<string>? _hashAlgorithmNames;
        private ICoreHashProcessor? _defaultHashProcessor;

        #endregion
        #region Properties

        /// <inheritdoc/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IReadOnlyList<string> HashAlgorithms
        {
            get
            {
                // The loop repeats until the version check passes. Update only rebuilds, so the
                // value is read again under the read lock.
                while (true)
                {
                    _lockObject.EnterReadLock();

                    try
                    {
                        if (_containerVersion == _instanceProvider.ContainerVersion && _hashAlgorithmNames is not null)
                        {
                            return _hashAlgorithmNames;
                        }
                    }
                    finally
                    {
                        _lockObject.ExitReadLock();
                    }

                    Update();
                }
            }
        }

        /// <inheritdoc/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ICoreHashProcessor DefaultHashProcessor
        {
            get
            {
                while (true)
                {
                    _lockObject.EnterReadLock();

                    try
                    {
                        if (_containerVersion == _instanceProvider.ContainerVersion)
                        {
                            // A version that matches but has no default means the provider had no
                            // default instance. This is reported as an exception, not as null.
                            return _defaultHashProcessor ?? throw new CoreInvalidOperationException(this, new CoreKeyNotFoundException(typeof(ICoreHashProcessor)));
                        }
                    }
                    finally
                    {
                        _lockObject.ExitReadLock();
                    }

                    Update();
                }
            }
        }

        #endregion
        #region Constructor-Descructor

        public CoreHashProcessorProvider(ICoreInstanceProvider<ICoreHashProcessor> instanceProvider)
        {
            if (instanceProvider is null)
            {
                throw new ArgumentNullException(nameof(instanceProvider));
            }

            _instanceProvider = instanceProvider;

            _lockObject = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            // Starting one below the provider's version makes the first access run Update.
            _containerVersion = instanceProvider.ContainerVersion - 1;
            _hashProcessorByName = new Dictionary<string, ICoreHashProcessor>(StringComparer.OrdinalIgnoreCase);
            _hashAlgorithmNames = null;
            _defaultHashProcessor = null;
        }

        ~CoreHashProcessorProvider()
        {
            try
            {
                // Errors are swallowed because an exception thrown by a finalizer ends the
                // process.
                _lockObject.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region Methods

        private void Update()
        {
            _lockObject.EnterWriteLock();

            try
            {
                int oldContainerVersion;
                int containerVersion = _instanceProvider.ContainerVersion;

                // A check repeated under the write lock: another thread may already have rebuilt
                // the data while this one waited.
                if (_containerVersion == containerVersion && _hashAlgorithmNames is not null)
                {
                    return;
                }

                // Rebuilds until the provider's version stays the same over a whole pass, so a
                // change made during enumeration causes one more pass.
                do
                {
                    oldContainerVersion = containerVersion;
                    _hashProcessorByName.Clear();

                    foreach (var hashProcessor in _instanceProvider.GetInstances())
                    {
                        string hashAlgorithmName = hashProcessor.HashAlgorithmName;
                        // TryAdd keeps the first processor for a name. A later one with the same
                        // name, even in a different case, is ignored.
                        _hashProcessorByName.TryAdd(hashAlgorithmName, hashProcessor);
                    }

                    _defaultHashProcessor = _instanceProvider.TryGetDefaultInstance(out var defaultInstance)
                        ? defaultInstance
                        : null;
                    containerVersion = _instanceProvider.ContainerVersion;
                }
                while (oldContainerVersion != containerVersion);

                _hashAlgorithmNames = _hashProcessorByName.Keys.AsReadOnly();
                // Storing the version last keeps readers waiting on Update until the names and the
                // default processor have both been set.
                _containerVersion = containerVersion;
            }
            finally
            {
                _lockObject.ExitWriteLock();
            }
        }

        /// <inheritdoc/>
        public bool IsValid(string? hashAlgorithm)
        {
            if (hashAlgorithm is null)
            {
                // Null counts as invalid instead of throwing, unlike the lookup methods below.
                return false;
            }

            while (true)
            {
                _lockObject.EnterReadLock();

                try
                {
                    if (_containerVersion == _instanceProvider.ContainerVersion)
                    {
                        return _hashProcessorByName.ContainsKey(hashAlgorithm);
                    }
                }
                finally
                {
                    _lockObject.ExitReadLock();
                }

                Update();
            }
        }

        /// <inheritdoc/>
        public ICoreHashProcessor GetHashProcessor(string hashAlgorithm)
        {
            if (hashAlgorithm is null)
            {
                throw new ArgumentNullException(nameof(hashAlgorithm));
            }

            while (true)
            {
                _lockObject.EnterReadLock();

                try
                {
                    if (_containerVersion == _instanceProvider.ContainerVersion)
                    {
                        // The Dictionary indexer throws KeyNotFoundException when the name is
                        // unknown; use TryGetHashProcessor to avoid that.
                        return _hashProcessorByName[hashAlgorithm];
                    }
                }
                finally
                {
                    _lockObject.ExitReadLock();
                }

                Update();
            }
        }

        /// <inheritdoc/>
        public bool TryGetHashProcessor(string hashAlgorithm, [MaybeNullWhen(false)] out ICoreHashProcessor hashProcessor)
        {
            if (hashAlgorithm is null)
            {
                throw new ArgumentNullException(nameof(hashAlgorithm));
            }

            while (true)
            {
                _lockObject.EnterReadLock();

                try
                {
                    if (_containerVersion == _instanceProvider.ContainerVersion)
                    {
                        return _hashProcessorByName.TryGetValue(hashAlgorithm, out hashProcessor);
                    }
                }
                finally
                {
                    _lockObject.ExitReadLock();
                }

                Update();
            }
        }

        #endregion
    }
}
