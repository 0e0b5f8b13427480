/*
 * Declares inserting a single TItem at a given index.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreInsert<in TItem> {
        void Insert(int index, TItem item);
    }
}
