/*
 * Pushes a sequence of items; the keyed variant takes a TKey before the items.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICorePush<in TItem> {
        void Push(IEnumerable<TItem> items);
    }

    public interface ICorePush<in TKey, in TItem> {
        void Push(TKey key, IEnumerable<TItem> items);
    }
}
