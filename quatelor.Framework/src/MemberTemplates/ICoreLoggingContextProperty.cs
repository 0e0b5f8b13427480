/*
 * Exposes the ICoreLoggingContext in use through a get-only LoggingContext property.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingContextProperty {
        ICoreLoggingContext LoggingContext { get; }
    }
}
