/*
 * Peek takes a TItem buffer, an offset and a count, and returns an int.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICorePeek<in TItem> {
        int Peek(TItem[] buffer, int offset, int count);
    }
}
