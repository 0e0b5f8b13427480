/*
 * Asynchronous form of AddRange: items arrive as an IAsyncEnumerable, the call can be cancelled
 * through the token, and completion is awaited as a ValueTask.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreAddRangeAsync<in TItem> {
    ValueTask AddRangeAsync(IAsyncEnumerable<TItem> items, CancellationToken cancellationToken);
}
