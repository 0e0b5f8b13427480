/*
 * Asynchronous range insert that takes an IAsyncEnumerable of items, an index and a
 * CancellationToken, and returns a ValueTask.
 */
using System.Collections.Generic;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreInsertRangeAsync<in TItem> {
        ValueTask InsertRangeAsync(int index, IAsyncEnumerable<TItem> items, CancellationToken cancellationToken);
    }
}
