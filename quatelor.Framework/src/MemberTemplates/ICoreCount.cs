/*
 * Contract exposing a read-only integer Count.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreCount {
    int Count { get; }
}
