/*
 * Declares a LastIndexOf limited to count elements, starting from startIndex.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLastIndexOfRange<in TItem> {
        int LastIndexOf(TItem item, int startIndex, int count);
    }
}
