/*
 * Enqueues a sequence of items at once, with a keyed variant that places the whole sequence under
 * one key.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreEnqueue<in TItem> {
   void Enqueue( IEnumerable<TItem> items );
}

public interface ICoreEnqueue<in TKey, in TItem>  {
   void Enqueue( TKey key, IEnumerable<TItem> items );
}
