/*
 * Exposes an ICoreTimeProvider through a get-only property.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTimeProviderProperty {
        ICoreTimeProvider TimeProvider { get; }
    }
}
