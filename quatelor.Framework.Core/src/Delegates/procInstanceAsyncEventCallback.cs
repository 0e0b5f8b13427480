/*
 * Async event handler called on a target instance, taking sender, arguments and a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Delegates;
internal delegate ValueTask procInstanceAsyncEventCallback<in TTarget,in TEventArgs>(TTarget target,object sender, TEventArgs e, CancellationToken cancellationToken)
  where TTarget : class;
