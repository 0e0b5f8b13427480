/*
 * Single-item enqueue, in plain and keyed forms; both type parameters are contravariant.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreEnqueueOne<in TItem> {
   void Enqueue( TItem item );
}

public interface ICoreEnqueueOne<in TKey, in TItem> {
   void Enqueue( TKey key, TItem item );
}
