/*
 * Delegates that supply a command parameter, either synchronously or asynchronously with
 * cancellation.
 */
namespace quatelor.Framework.Delegates
{
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// TParameter cannot be marked out here, since Task&lt;TResult&gt; is a class and so cannot be
    /// covariant.
    /// </summary>
    public delegate Task<TParameter> procCommandParameterOverrideAsync<TParameter>(CancellationToken cancellationToken);

    public delegate TParameter procCommandParameterOverride<out TParameter>();
}
