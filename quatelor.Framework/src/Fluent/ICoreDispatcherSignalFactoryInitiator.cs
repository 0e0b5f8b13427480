/*
 * Starts dispatcher signal chains: the property gives an untyped selector, and the generic method
 * gives one bound to a class TInstance.
 */
namespace quatelor.Framework.Fluent;

public interface ICoreDispatcherSignalFactoryInitiator
{
    ICoreDispatcherSignalFactoryDispatcherSelector CreateDispatcherSignal { get; }
    ICoreDispatcherSignalFactoryDispatcherSelector<TInstance> CreateDispatcherSignalFactory<TInstance>() where TInstance : class;
}
