/*
 * Exposes a read-only integer ContainerVersion for callers to read from a container.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreContainerVersionProperty {
    int ContainerVersion { get; }
}
