/*
 * Exposes an ICoreSystemTimeProvider through a get-only property.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSystemTimeProviderProperty {
        ICoreSystemTimeProvider SystemTimeProvider { get; }
    }
}
