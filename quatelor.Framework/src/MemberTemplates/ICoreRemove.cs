/*
 * Declares removing one item, with the outcome reported as a bool.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemove<in TItem> {
        bool Remove(TItem item);
    }
}
