/*
 * Asynchronous enqueue of a streamed item sequence, cancellable by token and awaited as a
 * ValueTask. The keyed variant takes one key for all items of the sequence, and every type
 * parameter is contravariant.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreEnqueueAsync<in TItem> {
    ValueTask EnqueueAsync( IAsyncEnumerable<TItem> items, CancellationToken cancellationToken );
}

public interface ICoreEnqueueAsync<in TKey, in TItem> {
    ValueTask EnqueueAsync( TKey key, IAsyncEnumerable<TItem> items, CancellationToken cancellationToken );
}
