/*
 * Asynchronous range removal over an IAsyncEnumerable, which takes a CancellationToken and returns
 * ValueTask<int>.
 */
using System.Collections.Generic;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveRangeAsync<in TItem> {
        ValueTask<int> RemoveRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken);
    }
}
