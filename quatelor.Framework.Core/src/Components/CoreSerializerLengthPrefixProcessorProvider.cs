/*
 * Caches the length prefix processors supplied by an instance provider, keyed by their
 * Representation, and rebuilds that cache whenever the provider's ContainerVersion differs from
 * the version stored at the last rebuild. Every public accessor follows the same loop: it takes
 * the read lock and answers from the cache if the versions match and the lists exist. Otherwise it
 * releases the lock, calls Update to rebuild under the write lock, and tries again. The dictionary
 * and both read-only lists are replaced or mutated only inside Update, so readers holding the read
 * lock see a consistent set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Class representing a length prefix processor provider.
/// </summary>
public sealed class CoreSerializerLengthPrefixProcessorProvider : ICoreSerializerLengthPrefixProcessorProvider
{
    /// <summary>
    ///     Provider to get a length prefix processor instance from.
    /// </summary>
    private readonly ICoreInstanceProvider<ICoreSerializerLengthPrefixProcessor> _processorInstanceProvider;
        
    /// <summary>
    ///     Lock supporting thread-safe operations.
    /// </summary>
    private readonly ReaderWriterLockSlim _processorLock;
        
    /// <summary>
    ///     Version of the provider to detect external modification.
    /// </summary>
    private int _processorInstanceProviderVersion;
        
    /// <summary>
    ///     Dictionary of the supported length prefix processors.
    /// </summary>
    private readonly IDictionary<CoreSerializerRepresentation, ICoreSerializerLengthPrefixProcessor> _processorByRepresentation;
        
    /// <summary>
    ///     Collection of the supported length prefix processors.
    /// </summary>
    private IReadOnlyList<ICoreSerializerLengthPrefixProcessor> _processors;
        
    /// <summary>
    ///     Collection of the supported representations.
    /// </summary>
    private IReadOnlyList<CoreSerializerRepresentation> _representations;
        
    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessorProvider.this[CoreSerializerRepresentation]"/>
    [IndexerName("Processor")]
    public ICoreSerializerLengthPrefixProcessor this[CoreSerializerRepresentation representation]
    {
        get
        {
            // Loops because another thread may change the container again between Update and the
            // next read-lock check; each pass rechecks the version.
            while (true)
            {
                _processorLock.EnterReadLock();
                try
                {
                    // A null _processors means no rebuild has completed yet, so it is checked
                    // alongside the version.
                    if (_processorInstanceProviderVersion == _processorInstanceProvider.ContainerVersion && _processors != null)
                    {
                        return _processorByRepresentation[representation];
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    // The finally below still releases the read lock before this wrapped exception
                    // leaves the indexer.
                    throw new CoreKeyNotFoundException(representation, ex);
                }
                finally
                {
                    _processorLock.ExitReadLock();
                }

                // Update runs after the finally has released the read lock; with NoRecursion,
                // entering the write lock while holding the read lock would throw.
                Update();
            }
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessorProvider.Representations"/>
    public IReadOnlyList<CoreSerializerRepresentation> Representations
    {
        get
        {
            while (true)
            {
                _processorLock.EnterReadLock();
                try
                {
                    // Same version-and-null check as the indexer, here guarding the cached
                    // representation list.
                    if (_processorInstanceProviderVersion == _processorInstanceProvider.ContainerVersion && _representations != null)
                    {
                        return _representations;
                    }
                }
                finally
                {
                    _processorLock.ExitReadLock();
                }
                
                Update();
            }
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessorProvider.Processors"/>
    public IReadOnlyList<ICoreSerializerLengthPrefixProcessor> Processors
    {
        get
        {
            while (true)
            {
                _processorLock.EnterReadLock();
                try
                {
                    if (_processorInstanceProviderVersion == _processorInstanceProvider.ContainerVersion && _processors != null)
                    {
                        return _processors;
                    }
                }
                finally
                {
                    _processorLock.ExitReadLock();
                }

                Update();
            }
        }
    }

    /// <inheritdoc cref="CoreSerializerLengthPrefixProcessorProvider" />
    /// <exception cref="ArgumentNullException">
    ///     The parameter <paramref name="processorInstanceProvider"/> is null.
    /// </exception>
    public CoreSerializerLengthPrefixProcessorProvider(ICoreInstanceProvider<ICoreSerializerLengthPrefixProcessor> processorInstanceProvider)
    {
        _processorInstanceProvider = processorInstanceProvider ?? throw new ArgumentNullException(nameof(processorInstanceProvider));

        // NoRecursion means no thread may re-enter the lock it holds, which is why every accessor
        // exits the read lock before calling Update.
        _processorLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        // Starting one below the current version forces the first access to rebuild, together with
        // the null lists below.
        _processorInstanceProviderVersion = _processorInstanceProvider.ContainerVersion - 1;
        _processorByRepresentation = new Dictionary<CoreSerializerRepresentation, ICoreSerializerLengthPrefixProcessor>();
        _processors = null;
        _representations = null;
    }
        
    /// <summary>
    ///     Destructor
    /// </summary>
    ~CoreSerializerLengthPrefixProcessorProvider()
    {
        try
        {
            // Any exception from disposing the lock is swallowed, so the finalizer never throws.
            _processorLock.Dispose();
        }
        catch
        {
            // Nothing to do.
        }
    }
    
    /// <summary>
    ///     Updates the provider.
    /// </summary>
    private void Update()
    {
        _processorLock.EnterWriteLock();
        try
        {
            int processorVersionFirst;
            int processorVersionSecond = _processorInstanceProvider.ContainerVersion;

            // Several threads may queue for the write lock after seeing a stale version; the first
            // one rebuilds, and the rest return here without repeating the work.
            if (_processorInstanceProviderVersion == processorVersionSecond && _processors != null)
            {
                return;
            }

            // Repeats the rebuild until the version read before enumeration equals the one read
            // after it. For example, if the version moves from 5 to 6 mid-enumeration, first is 5
            // and second is 6, so the dictionary is cleared and filled again.
            do
            {
                processorVersionFirst = processorVersionSecond;

                _processorByRepresentation.Clear();

                foreach (var processor in _processorInstanceProvider.GetInstances())
                {
                    var representation = processor.Representation;
                    // TryAdd keeps the first processor seen for a representation; later processors
                    // with the same representation are ignored rather than throwing.
                    _processorByRepresentation.TryAdd(representation, processor);
                }
                    
                // Read after enumeration so that a change made during GetInstances is detected by
                // the loop condition.
                processorVersionSecond = _processorInstanceProvider.ContainerVersion;
                
            } while (processorVersionFirst != processorVersionSecond); // loop, until all processors have been added.

            var countOfSupportedRepresentations = _processorByRepresentation.Count;

            var processors = new List<ICoreSerializerLengthPrefixProcessor>(countOfSupportedRepresentations);
            var representations = new List<CoreSerializerRepresentation>(countOfSupportedRepresentations);
            
            // Both lists are filled from the same dictionary enumeration, so processors[i] and
            // representations[i] always belong to the same pair.
            foreach (var keyValuePair in _processorByRepresentation)
            {
                processors.Add(keyValuePair.Value);
                representations.Add(keyValuePair.Key);
            }
            
            // New list instances are created on each rebuild, so lists handed out earlier are not
            // altered by later updates.
            _processors = processors.AsReadOnly();
            _representations = representations.AsReadOnly();

            // The version is stored last, so accessors only accept the cache once both lists have
            // been assigned.
            _processorInstanceProviderVersion = processorVersionSecond;
        }
        finally
        {
            _processorLock.ExitWriteLock();
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessorProvider.IsValid" />
    public bool IsValid(CoreSerializerRepresentation representation)
    {
        while (true)
        {
            _processorLock.EnterReadLock();
            try
            {
                if (_processorInstanceProviderVersion == _processorInstanceProvider.ContainerVersion && _processors != null)
                {
                    // Reports only whether the cached dictionary holds the key; an unknown
                    // representation returns false instead of throwing.
                    return _processorByRepresentation.ContainsKey(representation);
                }
            }
            finally
            {
                _processorLock.ExitReadLock();
            }

            Update();
        }
    }

    /// <inheritdoc cref="ICoreSerializerLengthPrefixProcessorProvider.TryGetProcessor" />
    public bool TryGetProcessor(CoreSerializerRepresentation representation, [MaybeNullWhen(false)] out ICoreSerializerLengthPrefixProcessor processor)
    {
        while (true)
        {
            _processorLock.EnterReadLock();
            try
            {
                if (_processorInstanceProviderVersion == _processorInstanceProvider.ContainerVersion && _processors != null)
                {
                    // Returns false with a null processor for an unknown representation, unlike
                    // the indexer, which throws CoreKeyNotFoundException.
                    return _processorByRepresentation.TryGetValue(representation, out processor);
                }
            }
            finally
            {
                _processorLock.ExitReadLock();
            }

            Update();
        }
    }
}
