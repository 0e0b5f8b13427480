/*
 * Picks whether signals are coalesced. Both members lead to the same successor, whose Create
 * builds the signal.
 */
namespace quatelor.Framework.Fluent;

public interface ICoreDispatcherSignalFactoryNoCoalesceSelector<out TDispatcherSignal>
{
    ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> DoNotCoalesceSignals { get; }
    ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> CoalesceSignals();
}
