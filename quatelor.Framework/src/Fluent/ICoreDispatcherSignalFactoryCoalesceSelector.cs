/*
 * Fluent step choosing signal coalescing: opting out returns a successor step, while choosing a
 * mode returns the caller-defined next step.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.Fluent
{
    public interface ICoreDispatcherSignalFactoryCoalesceSelector<out TDispatcherSignal, out TNextStep>
    {
        ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> DoNotCoalesceSignals { get; }
        TNextStep CoalesceSignals(eCoreDispatcherCoalesceMode coalesceMode);
    }
}
