/*
 * Peek takes a buffer of (item, key) tuples, an offset and a count, and returns an int.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICorePeek<TKey, TItem> {
        int Peek((TItem item, TKey key)[] buffer, int offset, int count);
    }
}
