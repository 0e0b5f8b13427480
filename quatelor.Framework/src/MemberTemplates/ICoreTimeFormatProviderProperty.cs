/*
 * Exposes an ICoreTimeFormatProvider through a get-only property.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreTimeFormatProviderProperty {
        ICoreTimeFormatProvider TimeFormatProvider { get; }
    }
}
