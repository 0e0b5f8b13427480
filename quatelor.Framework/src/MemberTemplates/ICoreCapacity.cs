/*
 * Contract for types that report an integer Capacity, read-only through this interface.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreCapacity {
    int Capacity { get; }
}
