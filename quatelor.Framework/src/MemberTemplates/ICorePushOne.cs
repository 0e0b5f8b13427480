/*
 * Pushes one item, either alone or together with a TKey.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICorePushOne<in TItem> {
        void Push(TItem item);
    }

    public interface ICorePushOne<in TKey, in TItem> {
        void Push(TKey key, TItem item);
    }
}
