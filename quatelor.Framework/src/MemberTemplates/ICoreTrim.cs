/*
 * Declares a parameterless Trim with no return value.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTrim {
        void Trim();
    }
}
