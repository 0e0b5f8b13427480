/*
 * Declares moving count elements from oldIndex to newIndex.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreMoveRange {
        void MoveRange(int oldIndex, int newIndex, int count);
    }
}
