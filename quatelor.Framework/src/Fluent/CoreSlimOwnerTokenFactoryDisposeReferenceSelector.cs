/*
 * Fluent step that takes an adapter and an instance and lets the caller name what should be
 * disposed: one reference, an array or a sequence, of sync or async disposables. Each method
 * builds a generic dispose successor that carries the same adapter, instance and references, and
 * that successor creates the owner token later.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public readonly struct CoreSlimOwnerTokenFactoryDisposeReferenceSelector<TInstance> : ICoreSlimOwnerTokenFactoryDisposeReferenceSelector<CoreSlimOwnerToken<TInstance>, CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>>
{
    private readonly ICoreSlimOwnerTokenFactoryAdapter? _adapter;

    private readonly TInstance _instance;

    /// <summary>
    /// A default(struct) value skips the constructor and leaves the adapter null. Any method call
    /// then throws the framework's member-access exception instead of a null dereference.
    /// </summary>
    private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

    public CoreSlimOwnerTokenFactoryDisposeReferenceSelector(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance)
    {
        if (adapter == null)
            throw new ArgumentNullException(nameof(adapter));
        _adapter = adapter;
        _instance = instance;
    }

    /// <summary>
    /// The static type of the argument picks the successor's constructor overload, and so decides
    /// which adapter method its Create will call.
    /// </summary>
    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> Dispose(IDisposable reference)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, reference);
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> Dispose(params IDisposable[] references)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, references);
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> Dispose(IEnumerable<IDisposable> references)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, references);
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> DisposeAsync(IAsyncDisposable reference)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, reference);
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> DisposeAsync(params IAsyncDisposable[] references)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, references);
    }

    public CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance> DisposeAsync(IEnumerable<IAsyncDisposable> references)
    {
        return new CoreSlimOwnerTokenFactoryDisposeSuccessor<TInstance>(Adapter, _instance, references);
    }
}
