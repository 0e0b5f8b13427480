/*
 * CollectionChanged carries CoreNotifyCollectionChangedEventArgs<TItem> and is declared nullable,
 * so it may have no handlers.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreNotifyCollectionChanged<TItem> {
        event EventHandler<CoreNotifyCollectionChangedEventArgs<TItem>>? CollectionChanged;
    }
}
