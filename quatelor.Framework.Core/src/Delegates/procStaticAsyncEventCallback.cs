/*
 * Async event handler without a target instance, taking sender, arguments and a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Delegates;
internal delegate ValueTask procStaticAsyncEventCallback<in TEventArgs>(object sender, TEventArgs e, CancellationToken cancellationToken);
