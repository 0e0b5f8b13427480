/*
 * Contract for a synchronous, parameterless Flush.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreFlush {
    void Flush();
}
