/*
 * Declares dequeue in two styles: a bool-returning try form whose out values may be null when it
 * returns false, and a form that returns the item directly. The keyed variant also yields the key.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreDequeue<TItem> {
    bool Dequeue( [MaybeNullWhen( false )] out TItem item );

    TItem Dequeue();
}

public interface ICoreDequeue<TKey, TItem> {
    bool Dequeue( [MaybeNullWhen( false )] out TItem item
                , [MaybeNullWhen( false )] out TKey key);

    TItem Dequeue( out TKey key );
}
