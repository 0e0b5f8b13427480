/*
 * Collects disposable objects on a thread-safe stack and disposes all of them when the container
 * itself is disposed. PushRelay is the push-only entry point handed to other code.
 */
using System.Collections.Concurrent;

namespace quatelor.Framework.Components;

internal sealed class CoreBootstrapperLifetimeObjectsContainer : CoreDisposable
{
    private readonly ConcurrentStack<IDisposable> _lifetimeObjects;

    internal CoreBootstrapperLifetimeObjectsRelay PushRelay { get; }

    internal CoreBootstrapperLifetimeObjectsContainer()
    {
        PushRelay = new CoreBootstrapperLifetimeObjectsRelay(this);

        _lifetimeObjects = new ConcurrentStack<IDisposable>();
    }

    protected override void SecureDispose()
    {
        // Popping empties the stack in last-pushed, first-disposed order, and a failing Dispose is
        // swallowed so the remaining objects are still disposed.
        while (_lifetimeObjects.TryPop(out IDisposable? lifetimeObject))
        {
            try
            {
                lifetimeObject.Dispose();
            }
            catch
            {
                ;
            }
        }
    }

    internal void Push(IDisposable lifetimeObject)
    {
        _lifetimeObjects.Push(lifetimeObject);
    }
}
