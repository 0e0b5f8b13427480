using quatelor.Framework.Fluent;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Builds dispatcher signals: a signal queues its action on a dispatcher and can merge calls
    /// that pile up before the dispatcher runs them.
    /// </summary>
    public interface ICoreDispatcherSignalFactory : ICoreDispatcherSignalFactoryInitiator
    {
    }
}
