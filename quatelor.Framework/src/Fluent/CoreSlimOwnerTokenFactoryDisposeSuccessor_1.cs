/*
 * Carries an instance along with the disposables, and Create asks the adapter for an
 * instance-typed owner token that disposes them. The dispose reference selector builds it with one
 * constructor per argument shape. It holds everything unchanged until Create is called, and can be
 * called again to produce another token from the same values.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public readonly struct CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
{
    private readonly ICoreSlimOwnerTokenFactoryAdapter? _adapter;
    /// <summary>
    /// Passed to every adapter call, the dummy case included; it is not checked for null, so any
    /// value of TInstance is accepted.
    /// </summary>
    private readonly TInstance _instance;
    private readonly IDisposable? _syncReference;
    private readonly IAsyncDisposable? _asyncReference;
    private readonly IDisposable[]? _syncReferencesArray;
    private readonly IAsyncDisposable[]? _asyncReferencesArray;
    private readonly IEnumerable<IDisposable>? _syncReferencesSequence;
    private readonly IEnumerable<IAsyncDisposable>? _asyncReferencesSequence;

    /// <summary>
    /// A default(struct) value has a null adapter, so Create on it throws the framework's
    /// member-access exception instead of dereferencing null.
    /// </summary>
    private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IDisposable reference) : this(adapter, instance, null, reference, null, null, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IAsyncDisposable reference) : this(adapter, instance, null, null, reference, null, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IDisposable[] references) : this(adapter, instance, null, null, null, references, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IAsyncDisposable[] references) : this(adapter, instance, null, null, null, null, references, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IEnumerable<IDisposable> references) : this(adapter, instance, null, null, null, null, null, references, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, IEnumerable<IAsyncDisposable> references) : this(adapter, instance, null, null, null, null, null, null, references)
    {
    }

    /// <summary>
    /// The public constructors pass positional nulls that place their argument in its single slot
    /// and leave marker and the other slots null. Only the adapter must be non-null.
    /// </summary>
    private CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, NCObject? marker = null, IDisposable? syncReference = null, IAsyncDisposable? asyncReference = null, IDisposable[]? syncReferencesArray = null, IAsyncDisposable[]? asyncReferencesArray = null, IEnumerable<IDisposable>? syncReferencesSequence = null, IEnumerable<IAsyncDisposable>? asyncReferencesSequence = null)
    {
        if (adapter == null)
            throw new ArgumentNullException(nameof(adapter));
        _adapter = adapter;
        _instance = instance;
        _syncReference = syncReference;
        _asyncReference = asyncReference;
        _syncReferencesArray = syncReferencesArray;
        _asyncReferencesArray = asyncReferencesArray;
        _syncReferencesSequence = syncReferencesSequence;
        _asyncReferencesSequence = asyncReferencesSequence;
    }

    /// <summary>
    /// The first non-null slot wins, in this order: single sync, single async, sync array, async
    /// array, sync sequence, async sequence. The instance goes along with each call.
    /// </summary>
    public CoreSlimOwnerToken<TInstance> Create()
    {
        if (_syncReference != null)
            return Adapter.CreateDisposeToken(_instance, _syncReference);
        if (_asyncReference != null)
            return Adapter.CreateAsyncDisposeToken(_instance, _asyncReference);
        if (_syncReferencesArray != null)
            return Adapter.CreateDisposeToken(_instance, _syncReferencesArray);
        if (_asyncReferencesArray != null)
            return Adapter.CreateAsyncDisposeToken(_instance, _asyncReferencesArray);
        // The sequence is wrapped with AsReadOnly at this point, so enumeration choices belong to
        // the adapter and not to this struct.
        if (_syncReferencesSequence != null)
            return Adapter.CreateDisposeToken(_instance, _syncReferencesSequence.AsReadOnly());
        // With no reference stored, for example after the selector's Dispose is called with a null
        // IDisposable, every check fails and the call falls through to the adapter's dummy token
        // for the instance.
        if (_asyncReferencesSequence != null)
            return Adapter.CreateAsyncDisposeToken(_instance, _asyncReferencesSequence.AsReadOnly());
        else
            return Adapter.CreateDummyToken(_instance);
    }

    /// <summary>
    /// Explicit non-generic form, so callers that hold only ICoreOwnerTokenFactorySuccessor receive
    /// the same token.
    /// </summary>
    ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create()
    {
        return Create();
    }
}
