/*
 * Push-only view of a lifetime-objects container that rejects null before forwarding each item, so
 * holders of the relay cannot pop or dispose the stored objects.
 */
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components;

internal sealed class CoreBootstrapperLifetimeObjectsRelay : ICorePushOne<IDisposable>
{
    private readonly CoreBootstrapperLifetimeObjectsContainer _container;

    internal CoreBootstrapperLifetimeObjectsRelay(CoreBootstrapperLifetimeObjectsContainer container)
    {
        _container = container;
    }

    public void Push(IDisposable item)
    {
        _ = item ?? throw new ArgumentNullException(nameof(item));

        _container.Push(item);
    }
}
