/*
 * Declares a per-instance signal factory whose contravariant TInstance and covariant
 * TDispatcherSignal let a factory for a base instance type stand in where one for a derived type
 * is expected.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    public interface ICoreDispatcherSignalFactory<in TInstance, out TDispatcherSignal> where TInstance : class
                                                                                       where TDispatcherSignal : class, ICoreDispatcherSignalBase
    {
        TDispatcherSignal CreateDispatcherSignal(TInstance instance);
    }
}
