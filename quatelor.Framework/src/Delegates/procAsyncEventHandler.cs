/*
 * Async event handler delegates returning ValueTask, with an optional CancellationToken, in an
 * EventArgs form and a typed form.
 */
namespace quatelor.Framework.Delegates
{
    using System.Threading;
    using System.Threading.Tasks;

    public delegate ValueTask procAsyncEventHandler(object sender, System.EventArgs e, CancellationToken cancellationToken = default);

    public delegate ValueTask procAsyncEventHandler<in TEventArgs>(object sender, TEventArgs e,
        CancellationToken cancellationToken = default);
}
