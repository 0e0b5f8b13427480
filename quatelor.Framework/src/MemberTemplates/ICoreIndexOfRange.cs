/*
 * Declares an IndexOf that searches count elements starting at startIndex.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIndexOfRange<in TItem> {
        int IndexOf(TItem item, int startIndex, int count);
    }
}
