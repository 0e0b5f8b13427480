/*
 * Declares a Trim that takes a minimumCapacity as an int.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTrimSpecificCapacity {
        void Trim(int minimumCapacity);
    }
}
