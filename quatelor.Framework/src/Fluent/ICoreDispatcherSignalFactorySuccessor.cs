/*
 * Ends a signal chain, and the out modifier lets a successor of a derived signal stand in for its
 * base.
 */
namespace quatelor.Framework.Fluent;

public interface ICoreDispatcherSignalFactorySuccessor<out TDispatcherSignal>
{
    TDispatcherSignal Create();
}
