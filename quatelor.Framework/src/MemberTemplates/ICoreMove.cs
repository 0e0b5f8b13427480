/*
 * Declares moving a single element from oldIndex to newIndex.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreMove {
        void Move(int oldIndex, int newIndex);
    }
}
