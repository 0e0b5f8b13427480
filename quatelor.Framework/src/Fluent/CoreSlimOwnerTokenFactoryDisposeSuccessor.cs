/*
 * Defers creation of a non-generic owner token that disposes resources. A constructor records one
 * reference, array or sequence of sync or async disposables, and Create later asks the adapter for
 * the matching dispose token. Nothing reaches the adapter until Create runs, and sequences are
 * converted only at that point.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public readonly struct CoreSlimOwnerTokenFactoryDisposeSuccessor : ICoreOwnerTokenFactorySuccessor<CoreSlimOwnerToken>, ICoreOwnerTokenFactorySuccessor
{
    /// <summary>
    /// Of these seven slots, each public constructor fills at most the one that matches its
    /// argument type, and the rest stay null.
    /// </summary>
    private readonly ICoreSlimOwnerTokenFactoryAdapter? _adapter;
    private readonly IDisposable? _syncReference;
    private readonly IAsyncDisposable? _asyncReference;
    private readonly IDisposable[]? _syncReferencesArray;
    private readonly IAsyncDisposable[]? _asyncReferencesArray;
    private readonly IEnumerable<IDisposable>? _syncReferencesSequence;
    private readonly IEnumerable<IAsyncDisposable>? _asyncReferencesSequence;

    /// <summary>
    /// Guards a default(struct) value, whose adapter is null; Create on such a value throws the
    /// member-access exception.
    /// </summary>
    private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IDisposable reference) : this(adapter, null, reference, null, null, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IAsyncDisposable reference) : this(adapter, null, null, reference, null, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IDisposable[] references) : this(adapter, null, null, null, references, null, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IAsyncDisposable[] references) : this(adapter, null, null, null, null, references, null, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IEnumerable<IDisposable> references) : this(adapter, null, null, null, null, null, references, null)
    {
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, IEnumerable<IAsyncDisposable> references) : this(adapter, null, null, null, null, null, null, references)
    {
    }

    /// <summary>
    /// Shared target of the public constructors, which pass null in every position except their
    /// own, marker included. Only the adapter is validated, so a null reference argument leaves
    /// every slot null.
    /// </summary>
    private CoreSlimOwnerTokenFactoryDisposeSuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, NCObject? marker = null, IDisposable? syncReference = null, IAsyncDisposable? asyncReference = null, IDisposable[]? syncReferencesArray = null, IAsyncDisposable[]? asyncReferencesArray = null, IEnumerable<IDisposable>? syncReferencesSequence = null, IEnumerable<IAsyncDisposable>? asyncReferencesSequence = null)
    {
        if (adapter == null)
            throw new ArgumentNullException(nameof(adapter));
        _adapter = adapter;
        _syncReference = syncReference;
        _asyncReference = asyncReference;
        _syncReferencesArray = syncReferencesArray;
        _asyncReferencesArray = asyncReferencesArray;
        _syncReferencesSequence = syncReferencesSequence;
        _asyncReferencesSequence = asyncReferencesSequence;
    }

    /// <summary>
    /// Checks the slots in a fixed order and uses the first non-null one; because at most one is
    /// set, this follows the constructor's choice. Example: built with a null IDisposable, every
    /// check fails and the adapter's dummy token is returned.
    /// </summary>
    public CoreSlimOwnerToken Create()
    {
        if (_syncReference != null)
            return Adapter.CreateDisposeToken(_syncReference);
        if (_asyncReference != null)
            return Adapter.CreateAsyncDisposeToken(_asyncReference);
        if (_syncReferencesArray != null)
            return Adapter.CreateDisposeToken(_syncReferencesArray);
        if (_asyncReferencesArray != null)
            return Adapter.CreateAsyncDisposeToken(_asyncReferencesArray);
        // Sequences are wrapped with AsReadOnly here, when the token is created, not when they are
        // stored.
        if (_syncReferencesSequence != null)
            return Adapter.CreateDisposeToken(_syncReferencesSequence.AsReadOnly());
        if (_asyncReferencesSequence != null)
            return Adapter.CreateAsyncDisposeToken(_asyncReferencesSequence.AsReadOnly());
        else
            return Adapter.CreateDummyToken();
    }

    /// <summary>
    /// Lets callers that hold only the non-generic successor interface get the same token as
    /// ICoreOwnerToken.
    /// </summary>
    ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create()
    {
        return Create();
    }
}
