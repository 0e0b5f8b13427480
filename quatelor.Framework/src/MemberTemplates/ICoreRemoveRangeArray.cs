/*
 * Declares removing count elements starting at index, with no return value.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveRangeArray {
        void RemoveRange(int index, int count);
    }
}
