/*
 * Contract for types that can be emptied through a parameterless Clear.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreClear {
    void Clear();
}
