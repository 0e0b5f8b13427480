/*
 * Command execute delegates, sync or Task-returning, with or without a contravariant TParameter;
 * the async forms take no CancellationToken.
 */
namespace quatelor.Framework.Delegates
{
    using System.Threading.Tasks;

    public delegate void procCommandExecute();
    public delegate Task procCommandExecuteAsync();

    public delegate void procCommandExecute<in TParameter>(TParameter parameter);
    public delegate Task procCommandExecuteAsync<in TParameter>(TParameter parameter);
}
