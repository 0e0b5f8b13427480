/*
 * Returns an ICoreIOCRegistry through a parameterless CreateOverlayRegistry call.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreIOCCreateOverlayRegistryMethod {
    ICoreIOCRegistry CreateOverlayRegistry();
}
