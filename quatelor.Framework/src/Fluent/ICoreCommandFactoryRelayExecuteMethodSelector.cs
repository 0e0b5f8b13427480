using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Execute step for a command whose parameter is passed by the caller: a synchronous or an
    /// asynchronous execute method gives a stateless command.
    /// </summary>
    public interface ICoreCommandFactoryRelayExecuteMethodSelector<out TParameter>
        : ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatelessCommand>
        , ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatelessCommand>
    {
    }
}
