/*
 * Asynchronous push of an IAsyncEnumerable of items with a CancellationToken, returning a
 * ValueTask; a second variant takes a TKey first.
 */
using System.Collections.Generic;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePushAsync<in TItem> {
        ValueTask PushAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken);
    }

    public interface ICorePushAsync<in TKey, in TItem> {
        ValueTask PushAsync(TKey key, IAsyncEnumerable<TItem> items, CancellationToken cancellationToken);
    }
}
